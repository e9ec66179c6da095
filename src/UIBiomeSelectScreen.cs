/*
 * Shows the biome picker. It keeps a static biome-to-sprite map that other code can read through
 * GetButtonSpriteForBiome, and it fills that map from the inspector data on the first activation.
 * On first activation it also clones the template button until there is one per display entry,
 * then numbers and activates the buttons each time the screen opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBiomeSelectScreen : UISubcanvas
{
    [System.Serializable]
    public struct BiomeButtonDisplayData
    {
        public Biomes biome;
        
        public Sprite buttonSprite;
    }

    /// <summary>
    /// The map is static, so it is filled once per run, and GetButtonSpriteForBiome returns null
    /// until some instance has activated.
    /// </summary>
    private static Dictionary<Biomes, Sprite> s_biomeButtonSpriteDict = new Dictionary<Biomes, Sprite>();
    private static bool s_dictPopulated = false;

    public Transform buttonParent;
    public UIBiomeButton[] buttons;
    public BiomeButtonDisplayData[] buttonDisplayData;

    public Sprite tundraWinterThemedImage;
    private static Sprite s_tundraWinterThemedImage;

    private bool m_buttonInit;

    public static Sprite GetButtonSpriteForBiome(Biomes b)
    {
        if (!s_dictPopulated)
            return null;
        
        if (s_biomeButtonSpriteDict != null && s_biomeButtonSpriteDict.ContainsKey(b))
        {
            // During the Winter or NewYear season, Snow returns the winter-themed sprite in place
            // of its mapped one.
            if (b == Biomes.Snow)
            {
                if (GameData.ACTIVE_SEASON == SpecialEvent.Winter || GameData.ACTIVE_SEASON == SpecialEvent.NewYear)
                {
                    return s_tundraWinterThemedImage;
                }
            }
            
            return s_biomeButtonSpriteDict[b];
        }

        return null;
    }

    protected override void Activate()
    {
        // This is refreshed on every activation, so the static copy follows the instance that
        // opened most recently.
        s_tundraWinterThemedImage = tundraWinterThemedImage;

        if (!s_dictPopulated)
        {
            for (int i = 0; i < buttonDisplayData.Length; i++)
            {
                // When a biome appears twice in the display data, the first entry's sprite is
                // kept.
                if (!s_biomeButtonSpriteDict.ContainsKey(buttonDisplayData[i].biome))
                {
                    s_biomeButtonSpriteDict.Add(buttonDisplayData[i].biome, buttonDisplayData[i].buttonSprite);
                }
            }
            s_dictPopulated = true;
        }

        if (!m_buttonInit)
        {
            // buttons[0] serves as the template. The array is rebuilt to hold one button per
            // display entry, and m_buttonInit stops cloning on later activations.
            UIBiomeButton[] biomeButtons = new UIBiomeButton[buttonDisplayData.Length];
            biomeButtons[0] = buttons[0];
            for (int i = 1; i < biomeButtons.Length; i++)
            {
                Transform biomeButtonTransform = Instantiate(buttons[0], buttonParent).transform;
                biomeButtons[i] = biomeButtonTransform.GetComponent<UIBiomeButton>();
            }
            buttons = biomeButtons;
            m_buttonInit = true;
        }

        base.Activate();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons map to biomes by position in the enum, not by the biome field in
            // buttonDisplayData.
            buttons[i].biomeIndex = (Biomes)i;
            buttons[i].Activate();
        }

        // When the tutorial step is in the scene, it is told that the biome menu opened.
        FTETutorial_8 fte8 = GameObject.FindObjectOfType<FTETutorial_8>();
        if (fte8)
            fte8.OnOpenedBiomeMenu();
    }

    protected override void Deactivate()
    {
        base.Deactivate();

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].Deactivate();
        }
    }
}
