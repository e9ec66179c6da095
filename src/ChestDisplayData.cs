using System;
using UnityEngine;

/// <summary>
/// The art shown for one chest size; ChestController keys its display list by size.
/// </summary>
[Serializable]
public class ChestDisplayData
{
	public ChestSize size;
	public Sprite sprite;
}
