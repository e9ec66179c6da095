/*
 * After each prestige event, waits one second and shows the contraption sprite. After one more
 * second, it spawns a text effect reading "+" and the item's level, destroys it after five seconds
 * and awards that many ender pearls. Start subscribes to PrestigeController.PrestigeEvent and
 * OnDestroy unsubscribes.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class LegendaryContraptionOfTheEndScript : MonoBehaviour 
{
    public GameObject ChildEffectGameObject;
    public Sprite LegendaryContraptionSprite;

    private void Start() 
    {
        PrestigeController.PrestigeEvent += prestigeEvent;
    }

    private void OnDestroy() 
    {
        PrestigeController.PrestigeEvent -= prestigeEvent;
    }

    private void prestigeEvent() 
    {
        StartCoroutine(delayPrestigeEvent());
    }

    private IEnumerator delayPrestigeEvent() 
    {
        yield return new WaitForSeconds(1f);
        ResourceManager.imagePulse.ShowIndicatorSprite(LegendaryContraptionSprite);
        yield return new WaitForSeconds(1f);
        GameObject gameObjectSpawned = Instantiate(ChildEffectGameObject);
        TextMeshProUGUI textScript = gameObjectSpawned.GetComponentInChildren<TextMeshProUGUI>();
        // Example: at level 3 the text reads "+3" and EnderPearls.Award receives 3.
        textScript.text = "+" + MythicalBlockController.MythicalItemDefinitions[MythicalPPSItemType.LegendaryContraptionOfTheEnd].playerData.Level;
        Destroy(gameObjectSpawned, 5f);
        EnderPearls.Award(MythicalBlockController.MythicalItemDefinitions[MythicalPPSItemType.LegendaryContraptionOfTheEnd].playerData.Level);
    }
}
