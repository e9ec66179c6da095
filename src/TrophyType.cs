/*
 * Declares serializable per-level trophy data and an enumeration of trophy kinds.
 */
using System;
using UnityEngine;

[Serializable]
public struct TrophyLevelData
{
	public int WinRequirement;

	public string LevelLocalizePrefix;

	public Sprite TrophyIcon;
}
public enum TrophyType
{
	BunnyBoss,
	MeatloafBoss,
	WitchBoss,
	RiptideBoss,
	GorgBoss,
	QPIDBoss,
	BoleMoleBoss,
	DoggoBoss,
	PaperBoss
}
