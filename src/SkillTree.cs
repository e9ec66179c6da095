/// <summary>
/// Skill-tree branches.
/// </summary>
public enum SkillTree
{
  Player,
  Chest,
  Idle
}
