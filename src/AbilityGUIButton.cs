using System;

/// <summary>
/// A button of the old ability bar (AbilityGUIController); it draws from its own rects and textures,
/// so the entry holds nothing.
/// </summary>
[Serializable]
public class AbilityGUIButton
{
}
