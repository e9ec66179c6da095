/*
 * Registers the biome, mob and chest prefabs and fills the discovery wheel, the biome-select tab,
 * the chest screen and the daily reward screen. BuildChests stores the shared chest animation in
 * ChestOpenPrefab. Build hands that prefab to ChestController after BuildPrefabs has run. Tab and
 * ScreenRoot read the shells made by BuildScreenShells, so these builders must run after it.
 */
using System;
using System.Linq;
using I2.Loc;
using StandIn;
using TMPro;
using UnityEngine;

// Biomes, mobs and the discovery wheel; chests, the daily reward (the scene's prefabs and screens).
public static partial class MainScene
{
	/// <summary>
	/// Null until BuildChests runs; Build reads it in ChestController's setup, which comes after
	/// BuildPrefabs.
	/// </summary>
	static GameObject ChestOpenPrefab;

	static partial void BuildBiomes()
	{
		// One transition effect per biome, with the path built from the enum name.
		foreach (Biomes biome in Enum.GetValues(typeof(Biomes)))
			Prefab("Biomes/" + biome + "/TransitionEffect", typeof(BiomeEffectTransitionChild));

		// Only these three mob types get a prefab, each tagged "Mob".
		foreach (MobType mob in new[] { MobType.Discovery, MobType.Asteroid, MobType.Leaf })
			Prefab("Prefabs/Mobs/" + mob, typeof(Collider), typeof(MobGameObject)).tag = "Mob";

		Engine.AddComponent<UIDiscoveryPopup>(Screen("UIDiscoveryPopup"), p =>
		{
			// Each slice is its own Instantiate copy of the loaded asset, so the two "Common"
			// slices are separate objects.
			p.slices = new[] { "Common", "Wood", "Common", "Epic" }.Select(n => UnityEngine.Object.Instantiate(Resources.Load<PieSliceAwardCategory>("ScriptableObjects/PieSlices/" + n))).ToArray();
			p.sliceItems = new[] { Child<UIPieSliceRewardItem>(p.wheel, "slice") };
		});

		Engine.AddComponent<UIBiomeSelectScreen>(Tab("BiomeScreen", 0), s =>
		{
			UIBiomeButton button = Child<UIBiomeButton>(s.buttonParent, "biomeButton");
			button.lockRoot.AddComponent<TextMeshProUGUI>().text = "Locked";
			button.currentRoot.AddComponent<TextMeshProUGUI>().text = "Current";
			s.buttons = new[] { button };
			// Loads Textures/Biome/biome0 up to one less than the biome count; sprite i is paired
			// with (Biomes)i, so biome values must run 0, 1, 2… in order.
			Sprite[] sprites = Sprites("Biome/biome", Enum.GetValues(typeof(Biomes)).Length);
			s.buttonDisplayData = sprites.Select((sprite, i) => new UIBiomeSelectScreen.BiomeButtonDisplayData { biome = (Biomes)i, buttonSprite = sprite }).ToArray();
		});
	}

	static partial void BuildChests()
	{
		// One opening animation for every chest size, as each size's folder has it.
		ChestOpenPrefab = Prefab("Chests/ChestAnimation");
		Engine.AddComponent<ChestAnimationNew>(ChestOpenPrefab, a =>
		{
			UIChestRewardItem item = Child<UIChestRewardItem>(a, "rewardItem");
			item.nameTextLoc = item.nameText.gameObject.AddComponent<Localize>();
			item.nameTextLocParams = item.nameText.gameObject.AddComponent<LocalizationParamsManager>();
			a.rewardItems = new[] { item };
		});
		// Every chest size's path maps to the same object, so a change to ChestOpenPrefab reaches
		// all sizes.
		foreach (ChestSize size in Enum.GetValues(typeof(ChestSize)))
			Engine.RegisterPrefab("Chests/" + size + "/ChestAnimation", ChestOpenPrefab);

		// The chest screen: the four discovered-chest slots and the free chest.
		GameObject chestScreen = ScreenRoot("ChestScreen");
		for (int i = 0; i < ChestController.MAX_CHEST_SLOTS + ChestController.FREE_CHEST_SLOTS; i++)
		{
			// The lambda captures its own copy of i. Example with 4 regular slots and 1 free slot:
			// i 0–3 give ChestSlot0–3 with slotIndex 0–3, and i 4 gives FreeChestSlot with
			// isFreeSlot true and slotIndex 0.
			int index = i;
			Engine.AddComponent<UIChestSlot>(Child(chestScreen.transform, i < ChestController.MAX_CHEST_SLOTS ? "ChestSlot" + i : "FreeChestSlot"), s =>
			{
				s.isFreeSlot = index >= ChestController.MAX_CHEST_SLOTS;
				s.slotIndex = s.isFreeSlot ? index - ChestController.MAX_CHEST_SLOTS : index;
			});
		}

		Engine.AddComponent<UIDailyRewards>(Screen("DailyReward"), d =>
			d.dayItems = Enumerable.Range(1, 8).Select(i => Child<UIDailyRewardsItem>(d, "Day" + i)).ToArray());
	}
}
