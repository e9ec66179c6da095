/*
 * Keeps every rain effect in ResourceManager.rainEffects on while the graphics quality setting is
 * above zero and off at zero, re-checking on each GameData.QualityChange event. Start subscribes
 * and applies the current setting once; OnDestroy disables the effects and unsubscribes.
 */
using UnityEngine;

public class AlienPickaxeEffectScript : MonoBehaviour {



	void Start ()
	{
        GameData.QualityChange += (CheckQualitySettings);
        CheckQualitySettings();
	}

    private void OnDestroy()
    {
        // Only the first entry is tested; if it is enabled, every entry is disabled.
        if(ResourceManager.rainEffects[0] != null && ResourceManager.rainEffects[0].enabled == true)
        {
            for(int i = 0; i < ResourceManager.rainEffects.Length; i++)
            {
                ResourceManager.rainEffects[i].enabled = false;
            }
        }
        GameData.QualityChange -= (CheckQualitySettings);
    }

    /// <summary>
    /// everytime the quality of the game is changed, this code will be refreshed
    /// </summary>
    private void CheckQualitySettings()
    {

        // Any setting above zero counts as on, so 1 and 2 both enable every effect, while zero or
        // below disables them.
        if (GameData.gfxQualitySetting > 0)
        {
            for (int i = 0; i < ResourceManager.rainEffects.Length; i++)
            {               
                ResourceManager.rainEffects[i].enabled = true;
            }
        } 
        else
        {
            for (int i = 0; i < ResourceManager.rainEffects.Length; i++)
            {
                ResourceManager.rainEffects[i].enabled = false;
            }
        }
    }
}
