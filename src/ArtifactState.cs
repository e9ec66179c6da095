/// <summary>
/// Whether an artifact is equipped; saved as an int. INACTIVE is zero because a new artifact is
/// created without setting it and must not start equipped.
/// </summary>
public enum ArtifactState
{
  INACTIVE,
  ACTIVE
}
