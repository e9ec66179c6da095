using UnityEngine;

/// <summary>
/// The developer test GUI the debug menu keeps a reference to.
/// </summary>
public class GUITest : MonoBehaviour
{
}
