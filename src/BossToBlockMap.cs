using System;

/// <summary>
/// The block a boss stands for: BossControllerNew.mappings tells which blocks belong to the bosses
/// in the rotation.
/// </summary>
[Serializable]
public class BossToBlockMap
{
    public BlockIndex block;
    public BossType boss;
}
