/*
 * Holds the presentation resources for one block: break type, dig and break sounds, break
 * materials and mesh, wall materials, a blacklist material and sparkle colors. The two getters
 * each pick one clip uniformly at random.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "PickCrafter/BlockResource")]
public class BlockScriptableObject : ScriptableObject
{

    public BlockIndex BlockType;
    public BlockBreakType BlockBreakType;
    public List<AudioClip>BlockDigAudio;
    public List<AudioClip>BlockBreakAudio;
    public List<Material>BlockBreakMaterial;
    public Mesh BlockBreakMesh;
    public List<Material>BlockWallMaterial;
    public Material BlackListBlockMaterial;

    public Color[] SparkleColors;
    


    /// <summary>
    /// Returns null for an empty list. The integer overload of Random.Range excludes its upper
    /// bound, so the index stays in 0..Count-1.
    /// </summary>
    public AudioClip GetRandomDigAudio()
    {
        if (BlockDigAudio.Count == 0)
        {
            return null;
        }
        
        return BlockDigAudio[UnityEngine.Random.Range(0, BlockDigAudio.Count)];
    }

    public AudioClip GetRandomBreakAudio()
    {
        if (BlockBreakAudio.Count == 0)
        {
            return null;
        }
        
        return BlockBreakAudio[UnityEngine.Random.Range(0, BlockBreakAudio.Count)];
    }
}
