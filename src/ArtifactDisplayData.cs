using System;
using UnityEngine;

/// <summary>
/// One look an artifact can roll: its icon and the name term (under "ARTIFACT/").
/// </summary>
[Serializable]
public class ArtifactDisplayData
{
    public Sprite icon;
    public string localizeNameKey;
}
