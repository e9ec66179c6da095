/*
 * On start, enables the Ocelot crit particle effect and destroys its own object after 15 seconds.
 */
using UnityEngine;

public class OcelotActivated : MonoBehaviour
{
 public const float OcelotCritDuration = 15.0f;
    public CritParticleEffectScript critparticlEffectScript;

    private void Start()
    {
        critparticlEffectScript.EnableOcelot();
       Destroy(gameObject, OcelotCritDuration);
    }
}
