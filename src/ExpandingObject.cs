using UnityEngine;

/// <summary>
/// The hot potato of the Potato ability: while the ability is in use every tap adds TapPower and
/// swells it; when the ability's time is up it bursts on the block for the tap damage times the
/// power gathered, then the ability completes and the effect is removed.
/// </summary>
public class ExpandingObject : MonoBehaviour
{
    public float TapPower = 1f;
    public float growPerPower = 0.05f;

    private float m_power = 1f;
    private Vector3 m_startScale;

    void Start()
    {
        m_startScale = transform.localScale;
    }

    void Update()
    {
        ExpandingExplosionAbility potato = AbilityController.AbilityCollection[AbilityType.Potato] as ExpandingExplosionAbility;
        if (potato.CurrentAbilityState != Ability.AbilityState.InUse)
        {
            Burst(potato);
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            m_power += TapPower;
            transform.localScale = m_startScale * (1f + (m_power - 1f) * growPerPower);
        }
    }

    void Burst(ExpandingExplosionAbility potato)
    {
        if (BlockLevelManager.Instance != null)
        {
            Damage.UpdateCurrentStats();
            BlockLevelManager.Instance.BlockLevelHit(Damage.CurrentBlockDamage * m_power);
        }
        potato.CompleteAbility();
        Destroy(transform.root.gameObject);
    }
}
