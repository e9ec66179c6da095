/*
 * Drives a glow on the pickaxe renderers' shared materials through the _MKGlowTexColor and
 * _MKGlowTexStrength shader properties. Upgrade and switch events refresh the glow color and
 * whether the active pickaxe glows. While it does, Update copies GlowAlphaLerp from the main GUI
 * into the strength every frame.
 */
using UnityEngine;

public class PickaxeGlowScript : MonoBehaviour {


	[SerializeField]
	Renderer[] baseRenderers;

	Texture glowTexture;
	Color colorGlow;
	bool glowEnabled;

	string textureColorName = "_MKGlowTexColor";
	string textureStrengthName = "_MKGlowTexStrength";
	
	void Start () {

		// Strength starts at 0, so no glow shows until Update writes it.
		SetTextureFloatStrength(0);
		SetTextureColorGlow (colorGlow);
		PickaxeController.PickaxeUpgraded += CheckTextureUpdate;
		PickaxeController.PickaxeSwitched += CheckTextureUpdate;
		CheckTextureUpdate ();
	}

	void OnDestroy()
	{
		PickaxeController.PickaxeUpgraded -= CheckTextureUpdate;
		PickaxeController.PickaxeSwitched -= CheckTextureUpdate;
	}

	private void SetTextureColorGlow(Color color)
	{
		for(int i = 0; i < baseRenderers.Length; i++)
			baseRenderers [i].sharedMaterial.SetColor (textureColorName, colorGlow);
	}

	private void SetTextureFloatStrength(float strengthValue)
	{
		for(int i = 0; i < baseRenderers.Length; i++)
			baseRenderers [i].sharedMaterial.SetFloat (textureStrengthName, strengthValue);
	}

	private void CheckTextureUpdate()
	{
		colorGlow = PickaxeController.GetGlowColor (PickaxeController.ActivePickaxe);
		SetTextureColorGlow(colorGlow);
		// When glow turns off, Update stops writing and the last strength set stays.
		glowEnabled = PickaxeController.HasGlow (PickaxeController.ActivePickaxe);
	}


	void Update () {

		if (glowEnabled) {
			SetTextureFloatStrength (ResourceManager.mainGUI.GlowAlphaLerp);
		}
		//New transparency of glow is = ResourceManager.MainGUIScript.GlowAlphaLerp

	}
}
