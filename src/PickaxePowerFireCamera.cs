/// <summary>
/// Drives the camera fire shake from the pickaxe power state. When the power becomes Active, the
/// shake turns on after delayStartSeconds. Any other state turns it off at once. Destroying the
/// component also turns the shake off and drops its event subscription.
/// </summary>
public class PickaxePowerFireCamera : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private float delayStartSeconds;

    private void Start()
    {
        PickaxePowerController.PickaxePowerEvent += new System.Action<PickaxePowerController.PowerState>(this.CheckPowerEvent);
    }

    private void OnDestroy()
    {
        ResourceManager.camAnimation.pickaxePowerFireShake(false);
        // Removing a freshly built delegate works because delegates compare by target and method,
        // not by instance.
        PickaxePowerController.PickaxePowerEvent -= new System.Action<PickaxePowerController.PowerState>(this.CheckPowerEvent);
    }

    private void CheckPowerEvent(PickaxePowerController.PowerState powerState)
    {
        if (powerState == PickaxePowerController.PowerState.Active)
        {
            base.StartCoroutine(this.delayPowerEvent());
        }
        else
        {
            ResourceManager.camAnimation.pickaxePowerFireShake(false);
        }
    }
    
    private System.Collections.IEnumerator delayPowerEvent()
    {
        yield return new UnityEngine.WaitForSeconds(this.delayStartSeconds);
        ResourceManager.camAnimation.pickaxePowerFireShake(true);
    }
}
