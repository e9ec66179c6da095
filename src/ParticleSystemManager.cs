using UnityEngine;

/// <summary>
/// The scene's shared particle effects.
/// </summary>
public class ParticleSystemManager : MonoBehaviour
{
    public ParticleSystem creepExplosion;

    public void OnCreepExplosion()
    {
        if (creepExplosion != null)
        {
            creepExplosion.Play();
        }
    }
}
