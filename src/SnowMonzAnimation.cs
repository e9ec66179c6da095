using System.Collections;
using UnityEngine;

/// <summary>
/// The snowmon scene the snowmon builder spawns: its head, middle and base wear the three blocks
/// picked; it plays for duration seconds and then removes itself.
/// </summary>
public class SnowMonzAnimation : MonoBehaviour
{
    public SpriteRenderer headRenderer;
    public SpriteRenderer midRenderer;
    public SpriteRenderer baseRenderer;
    public float duration = 8f;

    public BlockIndex HeadBlock { get; private set; }
    public BlockIndex MidBlock { get; private set; }
    public BlockIndex BaseBlock { get; private set; }

    public void SetBlocks(BlockIndex head, BlockIndex mid, BlockIndex bottom)
    {
        HeadBlock = head;
        MidBlock = mid;
        BaseBlock = bottom;
        headRenderer.sprite = BlockLevelManager.BlockDataDict[head].Icon;
        midRenderer.sprite = BlockLevelManager.BlockDataDict[mid].Icon;
        baseRenderer.sprite = BlockLevelManager.BlockDataDict[bottom].Icon;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }
}
