/*
 * Holds the mobs currently on screen and drives them from Unity's OnGUI: on each pass, unfinished
 * mobs are drawn through baseDrawView and finished ones are cleaned up and removed. ShowAnyMob
 * picks which mob to spawn from season, biome and chance when the game is in a state that allows
 * one; ShowAnyMobIgnoreBiome picks uniformly among all five options.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MobController : MonoBehaviour {
	
	private List<MobGUI> mobGUIList = new List<MobGUI>();
	private List<MobGUI> clearList = new List<MobGUI>();
	
	/// <summary>
	/// Completed mobs are gathered in clearList and removed after the loop, so the list is not
	/// changed while it is being indexed.
	/// </summary>
	void OnGUI(){
		for(int i = 0; i < mobGUIList.Count; i++){
			if(mobGUIList[i].mobComplete){
				mobGUIList[i].baseCleanup();
				clearList.Add(mobGUIList[i]);
			}else{
				mobGUIList[i].baseDrawView();
			}
		}
		
		if(clearList.Count > 0){
			for(int i = 0; i < clearList.Count; i++){
				mobGUIList.Remove(clearList[i]);
			}
			clearList.Clear();
		}
	}
	
	/// <summary>
	/// Includes mobs already marked complete until the next OnGUI removes them.
	/// </summary>
	public bool MobIsActive(){
		return mobGUIList.Count > 0;
	}

	public void ShowMob(MobGUI mView, bool force = false){
		mobGUIList.Add(mView);
	}
	
	/// <summary>
	/// Only flags the mobs; cleanup and removal happen on the next OnGUI pass.
	/// </summary>
	public void ClearMobs(){
		if (MobIsActive()) {
			for(int i = 0; i < mobGUIList.Count; i++){
				mobGUIList[i].mobComplete = true;
			}
		}
	}

	public void ShowAnyMob(bool force = false){
		// && binds tighter than ||, so force alone skips every state check.
		if (ResourceManager.mainGUI.isDefaultGUI() 
			&& GameData.currentChestSize == Struts.ChestSizes.Small 
			&& !PickaxePowerController.IsActive 
			&& !GameData.IsTutorialEnabled(TutorialType.General) 
			&& !ResourceManager.PopupViewController.PopupActive() 
			&& !BossControllerNew.BossActive 
			&& !UIFestiveEggController.EggsShown
			|| force) {
			// During Easter, once more than two creepers have exploded, eggMobChance decides
			// whether a bunny creep appears instead.
			if (GameData.ACTIVE_SEASON == SpecialEvent.Easter && GameData.creepersExploded > 2) {
				if (ResourceManager.rand.NextDouble() <= GameBalance.gameBalance.eggMobChance) {
					
					CreepMob newCreep = new CreepMob();
					newCreep.SetAsBunny();
					ResourceManager.MobController.ShowMob(newCreep);
					return;
				}
			}
			// Mesa and Moon show their flyby 75% of the time and otherwise fall through to a
			// creep; Ocean always shows a flyby, Starfish or Guardian with equal odds; other
			// biomes get a creep.
			switch (BiomeController.CurrentBiome.biomeLocation) {
			case Biomes.Mesa:
				if (ResourceManager.rand.NextDouble() > 0.25) {
					ResourceManager.MobController.ShowMob(new FlybyMob(FlybyMob.FlybyType.TumbleWeed));
					return;
				}
				break;
			case Biomes.Ocean:
				if (ResourceManager.rand.NextDouble() > 0.5) {
					ResourceManager.MobController.ShowMob(new FlybyMob(FlybyMob.FlybyType.Starfish));
				}else{
					ResourceManager.MobController.ShowMob(new FlybyMob(FlybyMob.FlybyType.Guardian));
				}
				return;
			case Biomes.Moon:
				if (ResourceManager.rand.NextDouble() > 0.25) {
					ResourceManager.MobController.ShowMob(new FlybyMob(FlybyMob.FlybyType.Asteroid));
					return;
				}
				break;
			}
			ResourceManager.MobController.ShowMob(new CreepMob());
			
		}
	}

	public void ShowAnyMobIgnoreBiome(){
		List<Action> randomList = new List<Action>{
			() => { ResourceManager.MobController.ShowMob(new FlybyMob(FlybyMob.FlybyType.TumbleWeed)); },
			() => { ResourceManager.MobController.ShowMob(new FlybyMob(FlybyMob.FlybyType.Starfish)); },
			() => { ResourceManager.MobController.ShowMob(new FlybyMob(FlybyMob.FlybyType.Guardian)); },
			() => { ResourceManager.MobController.ShowMob(new FlybyMob(FlybyMob.FlybyType.Asteroid)); },
			() => { ResourceManager.MobController.ShowMob(new CreepMob()); }
		};
		
		randomList[UnityEngine.Random.Range(0, randomList.Count)]();
	}
}
