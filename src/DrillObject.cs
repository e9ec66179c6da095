using UnityEngine;

/// <summary>
/// The drill the Drill ability spawns: while the ability is in use it hits the block every
/// hitInterval seconds for DamageForDrill, then removes itself.
/// </summary>
public class DrillObject : MonoBehaviour
{
    public double DamageForDrill;
    public float hitInterval = 0.25f;

    private float m_timer;

    void Update()
    {
        if (AbilityController.AbilityCollection[AbilityType.Drill].CurrentAbilityState != Ability.AbilityState.InUse)
        {
            Destroy(gameObject);
            return;
        }

        m_timer += Time.deltaTime;
        while (m_timer >= hitInterval && BlockLevelManager.Instance != null)
        {
            m_timer -= hitInterval;
            BlockLevelManager.Instance.BlockLevelHit(DamageForDrill, false);
        }
    }
}
