using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Lets code press a button: TriggerInvoke raises the same event the button's click does.
/// </summary>
public class UITriggerButton : MonoBehaviour
{
    public EventTrigger.TriggerEvent OnTrigger;

    public void TriggerInvoke()
    {
        BaseEventData baseData = new BaseEventData(EventSystem.current);
        baseData.selectedObject = gameObject;
        OnTrigger.Invoke(baseData);
    }
}
