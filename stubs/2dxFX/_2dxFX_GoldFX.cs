// Stand-in for the 2DxFX shader pack (global namespace): the gold effect component. Only its
// `enabled` switch is used; there is no rendering.
using UnityEngine;

public class _2dxFX_GoldFX : MonoBehaviour { }
