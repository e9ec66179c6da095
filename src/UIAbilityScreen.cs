using UnityEngine;

/// <summary>
/// The HUD's ability bar: one UIAbilityButton per equipped slot. A scene object, so the bar and
/// its singleton outlive the screens shown over it.
/// </summary>
public class UIAbilityScreen : MonoBehaviour
{
    public static UIAbilityScreen Instance { get; private set; }

    /// <summary>Set by the scene; when left empty, the UIAbilityButtons under this object.</summary>
    public UIAbilityButton[] abilitybuttons;

    void Awake()
    {
        Instance = this;
        if (abilitybuttons == null || abilitybuttons.Length == 0)
        {
            abilitybuttons = GetComponentsInChildren<UIAbilityButton>(true);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
