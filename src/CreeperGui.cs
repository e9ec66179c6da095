/*
 * Runs a tap minigame in which creepers of shrinking size slide in one at a time from a random
 * side of the screen. Each must be tapped three times before its show time runs out. Creep holds
 * one creeper's tween rect, health and animation flags. DoWindow draws the active creeper and
 * passes taps to creeperClick, while tweens and coroutines started through gameLogic drive
 * movement and timing. finishCreep ends both the death and the retreat tween: a kill advances
 * activeLevel or, after the last creeper, triggers explosion hits on the block level, and a
 * retreat ends the game as a failure. Both outcomes lead to cleanUp.
 */
using UnityEngine;
using System.Collections;

public class CreeperGUI {
	
	class Creep {
		public int level;
		public LTRect location;
		public Vector2 start;
		public Vector2 destination;
		public float showTime;
		public Texture2D creepTexture;

		public bool clickable;
		public bool animatedIn;
		public bool animatingOut;
		public bool hurt;
		/// <summary>
		/// Taps needed to kill this creeper; creeperClick decrements it.
		/// </summary>
		public int health = 3;
		
		public Creep(int lev, LTRect loc, Vector2 dest, Texture2D texture) {
			level = lev;
			location = loc;
			start = new Vector2(loc.rect.x, loc.rect.y);
			destination = dest;
			creepTexture = texture;
			
			// Higher levels stay on screen for less time: level 0 gets 3 s, level 4 gets 3 - 0.75
			// = 2.25 s, and level 7 gets about 1.69 s.
			showTime = 3f - (((float)level/8f)* 1.5f);
		}
	}
	
	int cLevels;
	int cWalls;
	/// <summary>
	/// Index of the creeper currently shown; only finishCreep advances it, after a kill.
	/// </summary>
	int activeLevel = 0;
	Creep[] Creepers;

	bool firstCreeper;
	LTRect instructionsTextRect;
	GUIStyle instructionsTextStyle;

	
	Texture2D creepImgLeft;
	Texture2D creepImgRight;
	
	// SOUNDS //
	AudioClip swoosh;
	AudioClip fuse_long;
	AudioClip fuse_short;
	AudioClip death;
	AudioClip explosion;
	AudioClip[] hitaudio;

	public CreeperGUI(Rect windowRect) {
		
		// In the Winter season the textures and the fuse, death and explosion sounds load the
		// variant with the _xmas suffix; swoosh and the hit sounds do not.
		string holiday = string.Empty;
		if(GameData.ACTIVE_SEASON == SpecialEvent.Winter)
			holiday = "_xmas";
		
		creepImgLeft = (Texture2D)Resources.Load("Textures/GUI/creep_angle_left"+holiday);
		creepImgRight = (Texture2D)Resources.Load("Textures/GUI/creep_angle_right"+holiday);
		
		fuse_long = Resources.Load("Audio/creeper/fuse"+holiday) as AudioClip;
		fuse_short = Resources.Load("Audio/creeper/fuse_short"+holiday) as AudioClip;
		death = Resources.Load("Audio/creeper/death"+holiday) as AudioClip;
		explosion = Resources.Load("Audio/creeper/explode"+holiday) as AudioClip;
		swoosh = Resources.Load("Audio/creeper/swoosh") as AudioClip;
		
		hitaudio = new AudioClip[4];
		hitaudio[0] = Resources.Load("Audio/creeper/say1") as AudioClip;
		hitaudio[1] = Resources.Load("Audio/creeper/say2") as AudioClip;
		hitaudio[2] = Resources.Load("Audio/creeper/say3") as AudioClip;
		hitaudio[3] = Resources.Load("Audio/creeper/say4") as AudioClip;
		
		// The biome sets how many creepers must be killed and how many hits the final explosion
		// deals; any unlisted biome uses the Plain values.
		switch(BiomeController.CurrentBiome.biomeLocation) {
		case Biomes.Plain:
			cLevels = 3;
			cWalls = 18;
			break;
		case Biomes.Desert:
			cLevels = 4;
			cWalls = 22;
			break;
		case Biomes.Snow:
			cLevels = 5;
			cWalls = 26;
			break;
		case Biomes.Cave:
			cLevels = 6;
			cWalls = 30;
			break;
		case Biomes.Nether:
			cLevels = 8;
			cWalls = 35;
			break;
		default:
			cLevels = 3;
			cWalls = 18;
			break;
		}

		Creepers = new Creep[cLevels];

		for(int i = 0; i < cLevels ; i++) {
			// Each level is 3% of screen width narrower than the one before, 30% for the first and
			// 9% for the eighth, with height 2.14 times the width.
			float width = Screen.width*.3f - i*(Screen.width*.03f);
			float height = width * 2.14f;
			float levelheight = Random.Range(Screen.height * .16f, Screen.height * .55f);

			// Each creeper starts just past the left or right screen edge and slides in until it
			// touches that edge, also dropping to 1.1 times its starting height.
			double s = ResourceManager.rand.NextDouble();
			if(s < .5) {//left
				Creepers[i] = new Creep(i, new LTRect((width*-1f)*1.02f, levelheight, width, height), new Vector2(0, levelheight * 1.1f), creepImgLeft);}
			else {//right
				Creepers[i] = new Creep(i, new LTRect(Screen.width*1.02f, levelheight, width, height), new Vector2(Screen.width - width, levelheight * 1.1f), creepImgRight);}
		}


		// Until a creeper has exploded once, every creeper stays three times as long and
		// instruction text is shown. The text rect starts transparent and DoWindow fades it in.
		if(GameData.creepersExploded < 1) {
			firstCreeper = true;
			foreach(Creep C in Creepers)
				C.showTime *=3;

			instructionsTextRect = new LTRect(Screen.width *.2f,
			                                  Screen.height *.2f,
			                                  Screen.width *.6f,
			                                  Screen.height *.1f, 0f);

			instructionsTextStyle = new GUIStyle();
			instructionsTextStyle.font = (Font)Resources.Load("Fonts/minecraft", typeof(Font));
			// Font size scales with screen width: 42 at 640 px wide.
			instructionsTextStyle.fontSize = (int)((((float)Screen.width)/640f) * 42f);
			instructionsTextStyle.normal.textColor = Color.white;
			instructionsTextStyle.alignment = TextAnchor.MiddleCenter;
			instructionsTextStyle.clipping = TextClipping.Overflow;
		}
	}
	
	public void DoWindow(int windowID) {
		// Called on every GUI pass. startAnimations acts only once per creeper because of its
		// animatedIn flag, so advancing activeLevel is enough to bring in the next one.
		startAnimations(Creepers[activeLevel]);
		drawCreep(Creepers[activeLevel]);


		// Taps count only while the creeper is clickable and main GUI interaction is enabled;
		// finishCreep clears clickable when the creeper leaves.
		if(GUI.Button(Creepers[activeLevel].location.rect, GUIContent.none, GUIStyle.none) 
		   && Creepers[activeLevel].clickable
		   && ResourceManager.mainGUI.GUIinteractionEnabled) {
			
			creeperClick(Creepers[activeLevel]);
		}
		
		// Creepers still running an exit tween are drawn here as well.
		foreach(Creep C in Creepers) {
			
			if(C.animatingOut) {
				drawCreep(C);}
		}

		if(firstCreeper) {
			// Starts the fade-in while alpha is still zero.
			if(instructionsTextRect.alpha == 0f) {
				LeanTween.alpha(instructionsTextRect, 1f, .2f).setEase(LeanTweenType.easeOutCirc);
			}
			GUI.Label(instructionsTextRect.rect, "Quick!\n\nTap the Creep!", instructionsTextStyle);
		}
	}
	
	private void drawCreep(Creep C) {
		// A hurt creeper is tinted red, and GUI.color is restored afterwards so later draws are
		// not tinted.
		if(C.hurt) {
			Color temp = GUI.color;
			GUI.color = Color.red;
			
			GUI.DrawTexture(C.location.rect, C.creepTexture);
			
			GUI.color = temp;
		}
		else {
			GUI.DrawTexture(C.location.rect, C.creepTexture);}
	}
	private void creeperClick(Creep c) {
		
		// Starting from health 3, the first two taps only shake and flash the creeper; the third
		// starts its death.
		c.health--;
		
		if(c.health > 0) {
			// Random.Range with integer bounds excludes the upper bound, so this picks one of the
			// four hit clips.
			ResourceManager.AudioManager.audioPlay(hitaudio[Random.Range(0, 4)], 1);
			
			c.hurt = true;
			creeperShake(c.location);
			ResourceManager.gameLogic.StartCoroutineProxy(delayedResetColor(c));
		}
		else {
			ResourceManager.AudioManager.audioPlay(death, 1);
			
			// Skips starting a second exit when a retreat or death tween is already running for
			// this creeper; delayedRetract checks the same flag.
			if(!c.animatingOut) {
				c.animatingOut = true;
				
				LeanTween.alpha(c.location, 0f, .3f);
				// Fades the creeper out and drops it by 20% of screen height, and finishCreep
				// receives the creeper as its parameter when the move ends.
				LeanTween.move(c.location,
				               new Vector2(c.location.x,
				            c.location.y+Screen.height*.2f),
				               .4f).setEase(LeanTweenType.easeInQuad).setOnCompleteParam(c).setOnComplete(finishCreep);
			}
		}
	}
	private void creeperShake(LTRect tRect) {
		// The x is captured before any tween runs so the last tween returns exactly there: left 5%
		// of the width, then right 5% past the start, then back, over 0.2 s in total.
		float tOpen = tRect.rect.x;
		LeanTween.move(tRect, new Vector2(tOpen - (tRect.rect.width * .05f),tRect.rect.y),.05f);
		LeanTween.move(tRect, new Vector2(tOpen + (tRect.rect.width * .05f),tRect.rect.y),.1f).setDelay(.05f);
		LeanTween.move(tRect, new Vector2(tOpen,tRect.rect.y),.05f).setDelay(.15f);
	}
	IEnumerator delayedResetColor(Creep C) {
		// The red tint lasts 0.1 s.
		yield return new WaitForSeconds(.1f);
		
		C.hurt = false;
	}
	
	
	private void startAnimations(Creep c) {
		if(!c.animatedIn) {
			// Vibrates only when the player has enabled creeper vibration.
			if(GameData.vibrateCreepEnabled)
				Handheld.Vibrate();
			
			//reveal
			c.animatedIn = true;
			c.clickable = true;

			// Only the first creeper gets the long fuse sound.
			if(c.level == 0) {
				ResourceManager.AudioManager.audioPlay(fuse_long, 1);}
			else {
				ResourceManager.AudioManager.audioPlay(fuse_short, 1);}
			
			// showTime runs from this call, so it includes the 0.25 s delay and the 0.5 s
			// slide-in.
			LeanTween.move(c.location, c.destination, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(.25f);
			
			//hide
			ResourceManager.gameLogic.StartCoroutineProxy(delayedRetract(c));
		}
	}
	IEnumerator delayedRetract(Creep c) {
		
		yield return new WaitForSeconds(c.showTime);
		
		// A creeper that is already dying or dead is left to its death tween. Otherwise it slides
		// back to its off-screen start, and finishCreep then sees health above zero and fails the
		// game.
		if(!c.animatingOut && c.health > 0) {
			ResourceManager.AudioManager.audioPlay(swoosh, 1);
			
			c.animatingOut = true;
			
			LeanTween.move(c.location, c.start, .5f).setEase(LeanTweenType.easeOutQuad).setOnCompleteParam(c).setOnComplete(finishCreep);
		}
	}
	private void finishCreep(object obj) {
		
		// Called at the end of both exit tweens; health tells the two cases apart.
		Creep c = obj as Creep;
		c.clickable = false;
		c.animatingOut = false;
		
		if(c.health < 1) {
			
			// True only for the last creeper, e.g. with 3 levels when activeLevel is 2.
			if((activeLevel + 1) > cLevels - 1) {
				ResourceManager.AudioManager.audioPlay(death, 1);
				ResourceManager.AudioManager.audioPlay(explosion, 1);
				
				switch(GameData.ACTIVE_SEASON) {
				case SpecialEvent.Winter:
					// Winter only: a 20% chance to award magic crumbs if the player does not have
					// them yet.
					if(!GameData.magicCrumbs && ResourceManager.rand.NextDouble() <= .2) {
						AudioManager.Play (ResourceManager.AudioLabel.ChestItemPickaxe);
						ResourceManager.imagePulse.showIndicator((Texture2D)Resources.Load("Textures/Upgrades/magiccrumbs"));
						GameData.magicCrumbs = true;}
					break;
				}
				
				ResourceManager.gameLogic.StartCoroutineProxy(blockExplode());
				
				// This count also decides whether the next game shows the first-time instructions.
				GameData.creepersExploded++;
				
				Achievements.UnlockSpecial(global::Achievements.SpecialEvent.Creeper, GameData.creepersExploded);
				
				AppEventsLogger.LogMobKill(BiomeController.CurrentBiome.biomeLocation, "creep");
			}
			else
				activeLevel++;
		}
		else {
			AudioManager.Play (ResourceManager.AudioLabel.LevelFail);
			
			ResourceManager.gameLogic.StartCoroutineProxy(cleanUp());
		}
	}
	
	IEnumerator blockExplode() {
		
		// Deals cWalls hits of 15000, one every 0.1 s, e.g. 18 hits over about 1.8 s in the Plain
		// biome. Once creeperActive is false, the remaining iterations do nothing and do not wait.
		for(int i = 0; i < cWalls; i++) {
			if(GameData.creeperActive) {
				BlockLevelManager.Instance.BlockLevelHit(15000, true);
				yield return new WaitForSeconds(.1f);}
		}
		ResourceManager.gameLogic.StartCoroutineProxy(cleanUp());
	}
	
	
	IEnumerator cleanUp() {
		
		GameData.creeperActive = false;

		// The mainGUI reference is cleared two frames after the flag, not in the same frame.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		ResourceManager.mainGUI.creepGUI = null;
	}
	
}
