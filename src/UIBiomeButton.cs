using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One biome tile of the biome select screen. An unlocked biome travels there; a locked one opens
/// the unlock popup, as the old biome menu does.
/// </summary>
public class UIBiomeButton : MonoBehaviour
{
	public Biomes biomeIndex;

	public Image icon;
	public TextMeshProUGUI nameText;
	public GameObject lockRoot;
	public GameObject currentRoot;

	public void Activate()
	{
		BiomeController.BiomeChange -= UpdateView;
		BiomeController.BiomeChange += UpdateView;
		UpdateView();
	}

	public void Deactivate()
	{
		BiomeController.BiomeChange -= UpdateView;
	}

	void UpdateView()
	{
		Sprite sprite = UIBiomeSelectScreen.GetButtonSpriteForBiome(biomeIndex);
		if (sprite != null)
			icon.sprite = sprite;
		nameText.text = Localizer.GetLocalString(biomeIndex);
		lockRoot.SetActive(!GameData.biomesUnlocked[(int)biomeIndex]);
		currentRoot.SetActive(BiomeController.CurrentBiome != null && BiomeController.CurrentBiome.biomeLocation == biomeIndex);
	}

	public void OnClick()
	{
		if (GameData.biomesUnlocked[(int)biomeIndex])
		{
			BiomeController.SetBiome(biomeIndex, true);
		}
		else
		{
			ResourceManager.PopupViewController.ShowPopup(new BiomePopup(biomeIndex));
		}
	}
}
