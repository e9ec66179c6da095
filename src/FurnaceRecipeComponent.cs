/*
 * Pairs a block index with an integer count; marked serializable.
 */
using System;

[Serializable]
public struct FurnaceRecipeComponent
{
	public BlockIndex block;
	public int number;
}
