using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the HUD's ability bar: shows the ability equipped in slot abilityIndex (hidden while
/// the slot is locked or empty), darkens it and fills its ring while it is in use or cooling down,
/// and activates it when pressed.
/// </summary>
public class UIAbilityButton : MonoBehaviour
{
    public int abilityIndex;
    public Image icon;
    public Image cooldownFill;
    public GameObject BuffParticleEffect;
    public ParticleSystem BuffUsedEffect;

    void Update()
    {
        UpdateView();
    }

    public void UpdateView()
    {
        Ability ability = abilityIndex < AbilityController.CurrentAbilitySlotsUnlocked ? AbilityController.AbilitiesEquipped[abilityIndex] : null;
        if (ability == null)
        {
            icon.enabled = false;
            cooldownFill.fillAmount = 0f;
            return;
        }

        icon.enabled = true;
        icon.sprite = ability.AbilityIcon;
        switch (ability.CurrentAbilityState)
        {
            case Ability.AbilityState.InUse:
                icon.color = Color.gray;
                cooldownFill.fillAmount = 1f;
                break;
            case Ability.AbilityState.OnCoolDown:
                icon.color = Color.gray;
                cooldownFill.fillAmount = ability.BaseCoolDown > 0f ? ability.CoolDown / ability.BaseCoolDown : 0f;
                break;
            default:
                icon.color = Color.white;
                cooldownFill.fillAmount = 0f;
                break;
        }
    }

    public void OnButtonClick()
    {
        AbilityController.ActivateAbility(abilityIndex);
    }
}
