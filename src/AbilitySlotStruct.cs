using System;

/// <summary>
/// A special (non-purchased) artifact slot and whether it is open; saved in a list.
/// </summary>
[Serializable]
public struct AbilitySlotStruct
{
    public AbilityController.OriginSlot originSlot;
    public bool IsUnlocked;
}
