/*
 * Runs one clickable mob that flies across the screen. The constructor picks art, sounds, health,
 * speed and animation style by type. IntroAnimations starts a tween from one off-screen side to
 * the other. DrawView, called each GUI pass through MobGUI.baseDrawView, advances the frame
 * counters and draws the mob, its hit particles and its dropped blocks. Each click lowers health:
 * while some remains it plays a hit sound and coroutine effects, and at zero it stops the flight
 * tween, fades the mob, grants blocks and spawns drop icons. The mob reports that it is done
 * through mobComplete, which is set either when the flight ends unharmed or when a drop icon
 * finishes moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlybyMob : MobGUI{
	private FlybyType MobType;
	private int health;

	private Color tempColor;
	private Color hurtColor = Color.red;
	private Texture2D mobHurtImg;

	private bool hurtColorOn;
	private bool hurtImgOn;
	/// <summary>
	/// Guardian only: while the red tint is on, the mob is drawn lifted by 6% of its height.
	/// </summary>
	private bool hurtMoveUp;

	/// <summary>
	/// Becomes true when the intro tween starts and false on death, so clicks before the flight or
	/// after the kill do nothing.
	/// </summary>
	private bool mobClickable;
	public bool playFailSound = true;

	private Texture2D mobImg;
	private Texture2D mobParticleImg;
	private AudioClip introSFX;
	private AudioClip deathSFX;
	private AudioClip[] hitAudio;
	/// <summary>
	/// Seconds the flight tween waits after the intro sound starts; only Asteroid sets it, to 1.5.
	/// </summary>
	private float introSFXDelay;

	/// <summary>
	/// Flight duration in seconds handed to the tween rather than a velocity; the death drift uses
	/// double this.
	/// </summary>
	private float speed;
	private LTRect mobRect;
	private Vector2 mobDestination;
	/// <summary>
	/// Id of the flight tween, kept so a kill can cancel it along with its FinishMob callback.
	/// </summary>
	private int? mobTweenID;
	private Vector2 mobPartcileSize;
	private Vector2 dropBlockSize;
	private List<LTRect> mobParticles;
	/// <summary>
	/// Pairs each dropped icon's block type with its animated rect, so DrawView can look up the
	/// texture to draw.
	/// </summary>
	private List<KeyValuePair<BlockIndex, LTRect>> dropBlockList;

	private bool usingSpriteSheet;
	private int spriteSpeed;
	private int currentSpriteIndex;
	/// <summary>
	/// Countdown in DrawView calls until the next sprite-sheet frame.
	/// </summary>
	private int remainingSpriteFrames;
	private Texture2D[] SpriteImgs;

	private bool usingSpin;
	/// <summary>
	/// Only TumbleWeed sets this; it lets IntroAnimations reverse the spin frames for right-to-left
	/// flights.
	/// </summary>
	private bool spinTowardsDestination;
	private int rotationSpeed;
	private int currentRotFrame;
	/// <summary>
	/// Countdown in DrawView calls until the next spin frame.
	/// </summary>
	private int remainingRotFrames;
	private Texture2D[] SpinImgs;
	
	public FlybyMob(FlybyType mobType){
		
		MobType = mobType;
		switch(MobType){
		case FlybyType.TumbleWeed:
			
			mobParticleImg = Resources.Load("Textures/Mobs/tumbleweed_particle") as Texture2D;
			introSFX = Resources.Load("Audio/mobs/tumbleweed/tumbleweed_intro") as AudioClip;
			deathSFX = Resources.Load("Audio/mobs/tumbleweed/tumbleweed_death") as AudioClip;
			hitAudio = new AudioClip[3];
			hitAudio[0] = Resources.Load("Audio/mobs/tumbleweed/tumbleweed_hit_1") as AudioClip;
			hitAudio[1] = Resources.Load("Audio/mobs/tumbleweed/tumbleweed_hit_2") as AudioClip;
			hitAudio[2] = Resources.Load("Audio/mobs/tumbleweed/tumbleweed_hit_3") as AudioClip;

			//-----------

			health = 3;

			// Random.Range with floats can return either end, so this flight lasts 7 to 11
			// seconds.
			speed = UnityEngine.Random.Range(7.0f, 11.0f);

			usingSpin = true;
			spinTowardsDestination = true;
			// Integer Random.Range excludes its max, so the per-frame countdown is 10 to 17.
			rotationSpeed = UnityEngine.Random.Range(10, 18);
			currentRotFrame = 0;
			remainingRotFrames = rotationSpeed;

			SpinImgs= new Texture2D[12];
			for(int i = 0; i < SpinImgs.Length; i++){
				SpinImgs[i] = Resources.Load("Textures/Mobs/tumbleweed_ani" + i) as Texture2D;
			}

			// Spin mobs show frame 0 until the first countdown runs out.
			mobImg = SpinImgs[0];

			// Sizes are fractions of MainGUIArea.width, so mainGUI must already have its area when
			// a mob is built; particle size is a fraction of the mob's own width.
			mobRect = new LTRect(0f, 0f, (mainGUI.MainGUIArea.width*0.3f), (mainGUI.MainGUIArea.width*0.3f));

			mobPartcileSize = new Vector2(mobRect.width*0.3f, mobRect.width*0.3f);
			mobParticles = new List<LTRect>();

			dropBlockSize = new Vector2(mainGUI.MainGUIArea.width*0.1f, mainGUI.MainGUIArea.width*0.1f);
			dropBlockList = new List<KeyValuePair<BlockIndex, LTRect>>();


			break;
		case FlybyType.Starfish:
			
			mobParticleImg = Resources.Load("Textures/Mobs/starfish_particle") as Texture2D;
			introSFX = Resources.Load("Audio/mobs/starfish/starfish_intro") as AudioClip;
			deathSFX = Resources.Load("Audio/mobs/starfish/starfish_death") as AudioClip;
			hitAudio = new AudioClip[4];
			hitAudio[0] = Resources.Load("Audio/Blocks/stone1") as AudioClip;
			hitAudio[1] = Resources.Load("Audio/Blocks/stone2") as AudioClip;
			hitAudio[2] = Resources.Load("Audio/Blocks/stone3") as AudioClip;
			hitAudio[3] = Resources.Load("Audio/Blocks/stone4") as AudioClip;

			//-----------

			health = 1;

			speed = UnityEngine.Random.Range(6.0f, 9.0f);

			usingSpin = true;
			rotationSpeed = UnityEngine.Random.Range(5, 9);
			currentRotFrame = 0;
			remainingRotFrames = rotationSpeed;

			SpinImgs= new Texture2D[4];
			for(int i = 0; i < SpinImgs.Length; i++){
				SpinImgs[i] = Resources.Load("Textures/Mobs/starfish_ani" + i) as Texture2D;
			}
			// A coin flip reverses the frames, so about half of the starfish spin the other way.
			if(ResourceManager.rand.NextDouble() > 0.5){
				Array.Reverse(SpinImgs);
			}

			mobImg = SpinImgs[0];

			mobRect = new LTRect(0f, 0f, (mainGUI.MainGUIArea.width*0.15f), (mainGUI.MainGUIArea.width*0.15f));

			mobPartcileSize = new Vector2(mobRect.width*0.3f, mobRect.width*0.3f);
			mobParticles = new List<LTRect>();

			dropBlockSize = new Vector2(mainGUI.MainGUIArea.width*0.1f, mainGUI.MainGUIArea.width*0.1f);
			dropBlockList = new List<KeyValuePair<BlockIndex, LTRect>>();

			break;
		case FlybyType.Guardian:

			// Guardian has no spin; it draws a base image with an animated sprite overlay on top.
			mobImg = Resources.Load("Textures/Mobs/guardian_base") as Texture2D;
			mobParticleImg = Resources.Load("Textures/Mobs/guardian_particle") as Texture2D;
			mobHurtImg = Resources.Load("Textures/Mobs/guardian_hurt") as Texture2D;
			introSFX = Resources.Load("Audio/mobs/guardian/guardian_intro") as AudioClip;
			deathSFX = Resources.Load("Audio/mobs/guardian/guardian_death") as AudioClip;
			hitAudio = new AudioClip[3];
			hitAudio[0] = Resources.Load("Audio/mobs/guardian/guardian_hit1") as AudioClip;
			hitAudio[1] = Resources.Load("Audio/mobs/guardian/guardian_hit2") as AudioClip;
			hitAudio[2] = Resources.Load("Audio/mobs/guardian/guardian_hit3") as AudioClip;

			//-----------

			health = 12; 

			hurtMoveUp = true;

			speed = UnityEngine.Random.Range(16.0f, 20.0f);

			usingSpriteSheet = true;

			// A long countdown (120 to 199 calls) makes the overlay change slowly compared with
			// the spin mobs.
			spriteSpeed = UnityEngine.Random.Range(120, 200);
			currentSpriteIndex = 0;
			remainingSpriteFrames = spriteSpeed;

			SpriteImgs= new Texture2D[7];
			for(int i = 0; i < SpriteImgs.Length; i++){
				SpriteImgs[i] = Resources.Load("Textures/Mobs/guardian_ani" + i) as Texture2D;
			}

			mobRect = new LTRect(0f, 0f, (mainGUI.MainGUIArea.width*0.35f), (mainGUI.MainGUIArea.width*0.35f));

			mobPartcileSize = new Vector2(mobRect.width*0.15f, mobRect.width*0.15f);
			mobParticles = new List<LTRect>();

			dropBlockSize = new Vector2(mainGUI.MainGUIArea.width*0.1f, mainGUI.MainGUIArea.width*0.1f);
			dropBlockList = new List<KeyValuePair<BlockIndex, LTRect>>();

			break;
		case FlybyType.Asteroid:

			mobParticleImg = Resources.Load("Textures/Mobs/asteroid_particle") as Texture2D;
			introSFX = Resources.Load("Audio/mobs/asteroid/asteroid_intro") as AudioClip;
			introSFXDelay = 1.5f;
			deathSFX = Resources.Load("Audio/mobs/creeper/explode") as AudioClip;
			hitAudio = new AudioClip[4];
			hitAudio[0] = Resources.Load("Audio/Blocks/stone1") as AudioClip;
			hitAudio[1] = Resources.Load("Audio/Blocks/stone2") as AudioClip;
			hitAudio[2] = Resources.Load("Audio/Blocks/stone3") as AudioClip;
			hitAudio[3] = Resources.Load("Audio/Blocks/stone4") as AudioClip;
			
			//-----------
			
			health = 2;
			
			speed = UnityEngine.Random.Range(5.0f, 9.0f);
			
			usingSpin = true;
			rotationSpeed = UnityEngine.Random.Range(8, 14);
			currentRotFrame = 0;
			remainingRotFrames = rotationSpeed;
			
			SpinImgs= new Texture2D[12];
			for(int i = 0; i < SpinImgs.Length; i++){
				SpinImgs[i] = Resources.Load("Textures/Mobs/asteroid_ani" + i) as Texture2D;
			}
			if(ResourceManager.rand.NextDouble() > 0.5){
				Array.Reverse(SpinImgs);
			}
			
			mobImg = SpinImgs[0];
			
			mobRect = new LTRect(0f, 0f, (mainGUI.MainGUIArea.width*0.15f), (mainGUI.MainGUIArea.width*0.15f));
			
			mobPartcileSize = new Vector2(mobRect.width*0.6f, mobRect.width*0.6f);
			mobParticles = new List<LTRect>();
			
			dropBlockSize = new Vector2(mainGUI.MainGUIArea.width*0.1f, mainGUI.MainGUIArea.width*0.1f);
			dropBlockList = new List<KeyValuePair<BlockIndex, LTRect>>();
			
			break;
		default:
			break;
		}	
	}
	
	public override void DrawView(){
		if (GUIextensions.IsLandscape) {
			GUI.depth = 0;
		}
		// An invisible button over the mob rect. GUI.Button is evaluated first, so the click area
		// is handled every pass, but a hit counts only when the mob is clickable and the main GUI
		// is in its default state.
		if(GUI.Button(mobRect.rect, GUIContent.none, GUIStyle.none) && mobClickable && ResourceManager.mainGUI.isDefaultGUI() ){
			MobClick();
		}

		if (usingSpin) {
			// Trace with rotationSpeed 10: ten calls lower the countdown from 10 to 0, the next
			// call takes it to -1, and the one after that advances the frame and resets to 10, so
			// each image shows for 12 calls.
			if (remainingRotFrames < 0) {
				currentRotFrame ++;
				if (currentRotFrame >= SpinImgs.Length) {
					currentRotFrame = 0;
				}
				mobImg = SpinImgs[currentRotFrame];
				remainingRotFrames = rotationSpeed;
			}else{
				remainingRotFrames --;
			}
		}

		// Once the death fade reaches zero alpha the body is skipped, but particles and drops
		// below still draw.
		if(mobRect.alpha > 0f){
			//Main Mob Draw
			Rect DrawRect = mobRect.rect;
			if (hurtColorOn) {
				// The tint is saved so it can be restored at the end; otherwise the red would
				// carry over to everything drawn later in this GUI pass.
				tempColor = GUI.color;
				GUI.color = hurtColor;
			}
			if (hurtColorOn && hurtMoveUp) {
				DrawRect = new Rect(mobRect.rect.x, mobRect.rect.y - (mobRect.height * .06f), mobRect.width, mobRect.height);
			}
			if (hurtImgOn) {
				GUI.DrawTexture(DrawRect, mobHurtImg);
			}else{
				GUI.DrawTexture(DrawRect, mobImg);
			}
			// The sprite frame is drawn over the base image; while the hurt image shows, the
			// overlay is left out so the hurt art stays visible.
			if (usingSpriteSheet) {
				if (remainingSpriteFrames < 0) {
					currentSpriteIndex ++;
					if (currentSpriteIndex >= SpriteImgs.Length) {
						currentSpriteIndex = 0;
					}

					remainingSpriteFrames = spriteSpeed;
				}else{
					remainingSpriteFrames --;
				}
				if (!hurtImgOn) {
					GUI.DrawTexture(DrawRect, SpriteImgs[currentSpriteIndex]);
				}
			}else if(hurtImgOn){
				GUI.DrawTexture(DrawRect, mobHurtImg);
			}
			if (hurtColorOn) {
				GUI.color = tempColor;
			}
		}

		//Particle Draw
		if(mobParticles.Count > 0){
			for(int i = 0; i < mobParticles.Count; i++){
				// Particles stay in the list after fading; only those with alpha above zero are
				// drawn.
				if (mobParticles[i].alpha > 0f) {
					GUI.DrawTexture(mobParticles[i].rect, mobParticleImg);
				}
			}
		}

		//Drop block draw
		if(dropBlockList.Count > 0){
			for(int i = 0; i < dropBlockList.Count; i++){
				if(dropBlockList[i].Value.alpha > 0f){
					// The icon texture is looked up from the block type stored with each rect.
					GUI.DrawTexture(dropBlockList[i].Value.rect, ResourceManager.GetBlockInventoryTexture(dropBlockList[i].Key));
				}
			}
		}
	}

	/// <summary>
	/// Each accepted click costs one health; for example, Guardian's 12 gives 11 hit reactions and
	/// the 12th click kills it.
	/// </summary>
	private void MobClick(){
		health--;
		if(health > 0){
			//Hit Sound
			AudioManager.Play(hitAudio[UnityEngine.Random.Range(0, hitAudio.Length)], 0f);
			ResourceManager.gameLogic.StartCoroutine(HitAnimation());
			ResourceManager.gameLogic.StartCoroutine(NewParticleAnimation());
		}else{
			//KILL
			mobClickable = false;
			if(mobTweenID != null){
				// Canceling the flight tween also drops its FinishMob callback, so a killed mob
				// plays no fail sound; completion comes from the drop icons instead.
				LeanTween.cancel(mobTweenID.Value);
				mobTweenID = null;
			}
			// Resumes toward the same destination over twice the flight time, so the dying mob
			// drifts on while it fades.
			LeanTween.move(mobRect, mobDestination, speed*2).setEase(LeanTweenType.easeOutQuad);
			if(deathSFX != null)
				AudioManager.Play(deathSFX, 0f);
			ResourceManager.gameLogic.StartCoroutine(NewParticleAnimation(true));
			LeanTween.alpha(mobRect, 0f, 0.6f).setDelay(0.05f);
			MobReward();
		}
	}

	private void MobReward(){
		switch(MobType){
		case FlybyType.TumbleWeed:
			GameData.tumbleweedKilled++;

			// qty is 4 to 8. The inventory gets the larger of qty and qty times the doubler
			// multiple (qty 5 with multiple 2 adds 10; with multiple 1 it adds 5), while the drop
			// animation still shows qty icons.
			int qty = UnityEngine.Random.Range(4, 9);
			int doublerQty = SpecialItems.GetBlockDoublerMultiple() * qty;
			GameData.activeBlockInventory[(int)BlockIndex.Tumbleweed] += doublerQty > qty ? doublerQty : qty;
			GameData.totalBlockInventory[(int)BlockIndex.Tumbleweed] += doublerQty > qty ? doublerQty : qty;

			RewardBlockDrops(BlockIndex.Tumbleweed, qty);
			break;
		case FlybyType.Starfish:
			GameData.starfishKilled++;

			qty = UnityEngine.Random.Range(4, 9);
			doublerQty = SpecialItems.GetBlockDoublerMultiple() * qty;
			GameData.activeBlockInventory[(int)BlockIndex.Starfishshard] += doublerQty > qty ? doublerQty : qty;
			GameData.totalBlockInventory[(int)BlockIndex.Starfishshard] += doublerQty > qty ? doublerQty : qty;

			RewardBlockDrops(BlockIndex.Starfishshard, qty);
			break;
		case FlybyType.Guardian:
			GameData.guardianKilled++;

			double pearl = ResourceManager.rand.NextDouble();
			// About one Guardian kill in five also yields 1 or 2 pearls, on top of the Prismarine
			// that every Guardian kill grants.
			if(pearl <= 0.2){
				int pqty = UnityEngine.Random.Range(1, 3);
				int pdoublerQty = SpecialItems.GetBlockDoublerMultiple() * pqty;
				GameData.activeBlockInventory[(int)BlockIndex.Pearl] += pdoublerQty > pqty ? pdoublerQty : pqty;
				GameData.totalBlockInventory[(int)BlockIndex.Pearl] += pdoublerQty > pqty ? pdoublerQty : pqty;

				RewardBlockDrops(BlockIndex.Pearl, pqty);
			}
			qty = UnityEngine.Random.Range(4, 9);
			doublerQty = SpecialItems.GetBlockDoublerMultiple() * qty;
			GameData.activeBlockInventory[(int)BlockIndex.Prismarine] += doublerQty > qty ? doublerQty : qty;
			GameData.totalBlockInventory[(int)BlockIndex.Prismarine] += doublerQty > qty ? doublerQty : qty;

			RewardBlockDrops(BlockIndex.Prismarine, qty);
			break;
		case FlybyType.Asteroid:
			GameData.asteroidKilled++;
			
			qty = UnityEngine.Random.Range(4, 9);
			doublerQty = SpecialItems.GetBlockDoublerMultiple() * qty;
			GameData.activeBlockInventory[(int)BlockIndex.Asteroidshard] += doublerQty > qty ? doublerQty : qty;
			GameData.totalBlockInventory[(int)BlockIndex.Asteroidshard] += doublerQty > qty ? doublerQty : qty;
			
			RewardBlockDrops(BlockIndex.Asteroidshard, qty);
			break;
		default:
			break;
		}

		AppEventsLogger.LogMobKill(BiomeController.CurrentBiome.biomeLocation, MobType.ToString());
	}
	
	public override void IntroAnimations(){
		if(GameData.vibrateCreepEnabled)
			InputController.Vibrate();
		// The mob starts two widths past the left or right edge, at a random height in the top 80%
		// of the screen, and heads for the opposite side, ending between 20% and 70% of the screen
		// height.
		float startingY = UnityEngine.Random.Range(0f, (Screen.height*0.8f));

		float startingX = UnityEngine.Random.Range(0, 2) == 0? (mobRect.width * -2) : Screen.width + (mobRect.width * 2);
		float destinationY = UnityEngine.Random.Range((Screen.height*0.2f), (Screen.height*0.7f));
		// startingX is negative only for a left start, so its sign picks the exit side.
		float destinationX = startingX > 0? (mobRect.width * -2): Screen.width + (mobRect.width * 2);

		mobRect.x = startingX;
		mobRect.y = startingY;

		mobDestination = new Vector2(destinationX, destinationY);

		// The tween completes only if the mob crossed without being killed, which ends the mob
		// through FinishMob.
		mobTweenID = LeanTween.move(mobRect, mobDestination, speed).setEase(LeanTweenType.easeOutQuad).setDelay(introSFXDelay).setOnComplete(FinishMob).uniqueId;
		// Frames run in ascending order for left-to-right flights; a right start reverses them so
		// the spin matches the travel direction.
		if (spinTowardsDestination && usingSpin && startingX > 0 && SpinImgs != null) {
			Array.Reverse(SpinImgs);
		}
		mobClickable = true;
		// The sound plays at once, so with Asteroid's 1.5 s delay the sound leads the movement.
		if(introSFX != null)
			AudioManager.Play(introSFX, 0f);
	}

	/// <summary>
	/// The tint lasts 0.05 s and the hurt image 0.15 s in total; only Guardian loads a hurt image.
	/// Coroutines run on gameLogic because this class is not a MonoBehaviour.
	/// </summary>
	private IEnumerator HitAnimation(){
		hurtColorOn = true;
		if (mobHurtImg != null) {
			hurtImgOn = true;
		}
		yield return new WaitForSeconds(0.05f);
		hurtColorOn = false;
		yield return new WaitForSeconds(0.1f);
		hurtImgOn = false;
	}
	
	/// <summary>
	/// Emits 3 to 7 particles, one every 0.05 s, or 1.6 times as many (truncated) on death: 7
	/// becomes 11 and 3 becomes 4. Each particle starts at the mob's top-left corner, flies 0.6 to
	/// 1.9 mob widths along each axis in a random direction, fades up to 0.7 alpha and is gone by
	/// 0.5 s.
	/// </summary>
	private IEnumerator NewParticleAnimation(bool extra = false){
		int particleQuantity = UnityEngine.Random.Range(3, 8);
		if(extra){
			particleQuantity = (int)(particleQuantity*1.6f);
		}
		int i = 0;
		while(i < particleQuantity){
			LTRect newParticle = new LTRect(mobRect.x, mobRect.y, mobPartcileSize.x, mobPartcileSize.y, 0f);
			float randX = UnityEngine.Random.Range(0.6f, 1.9f);
			float randY = UnityEngine.Random.Range(0.6f, 1.9f);
			float xOffset = ResourceManager.rand.NextDouble() > 0.5 ? -mobRect.width*randX: mobRect.width*randX;
			float yOffset = ResourceManager.rand.NextDouble() > 0.5 ? -mobRect.width*randY: mobRect.width*randY;
			Vector2 destination = new Vector2(newParticle.x + xOffset, newParticle.y + yOffset);
			LeanTween.move(newParticle, destination, 0.7f).setEase(LeanTweenType.easeOutCirc);
			LeanTween.alpha(newParticle, 0.7f, 0.25f);
			LeanTween.alpha(newParticle, 0f, 0.2f).setDelay(0.3f);
			mobParticles.Add(newParticle);
			yield return new WaitForSeconds(0.05f);
			i++;
		}
	}

	/// <summary>
	/// Reached only when the flight tween completes; playFailSound is public so callers can turn
	/// the fail cue off before then.
	/// </summary>
	private void FinishMob(){
		if(playFailSound){
			AudioManager.Play(ResourceManager.AudioLabel.LevelFail, 0f);
		}
		mobComplete = true;
	}

	/// <summary>
	/// Spawns quantity icons at the mob's top-left corner that fade in and scatter 0.4 to 1.1 mob
	/// widths. When an icon's move ends it is handed to inventoryPop at its landing rect, hidden
	/// here, and mobComplete is set, so the first icon to land ends the mob and MobController stops
	/// drawing it on its next pass.
	/// </summary>
	private void RewardBlockDrops(BlockIndex block, int quantity){
		for(int i = 0; i < quantity; i++){
			LTRect newParticle = new LTRect(mobRect.x, mobRect.y, dropBlockSize.x, dropBlockSize.y, 0f);
			float randX = UnityEngine.Random.Range(0.4f, 1.1f);
			float randY = UnityEngine.Random.Range(0.4f, 1.1f);
			float xOffset = ResourceManager.rand.NextDouble() > 0.5 ? -mobRect.width*randX: mobRect.width*randX;
			float yOffset = ResourceManager.rand.NextDouble() > 0.5 ? -mobRect.width*randY: mobRect.width*randY;
			Vector2 destination = new Vector2(newParticle.x + xOffset, newParticle.y + yOffset);
			LeanTween.alpha(newParticle, 1f, 0.4f);
			// block, destination and newParticle are fresh for each iteration, so each callback
			// sees its own icon.
			LeanTween.move(newParticle, destination, 0.8f).setEase(LeanTweenType.easeOutCubic).setOnComplete(()=>{
				ResourceManager.inventoryPop.TweenIntoPop(
					ResourceManager.GetBlockInventoryTexture(block),
					new Rect(destination.x, destination.y, newParticle.width, newParticle.height),
					1.2f,
					0.7f,
					LeanTweenType.easeInBack);
				newParticle.alpha = 0;
				mobComplete = true;
			});
			dropBlockList.Add(new KeyValuePair<BlockIndex, LTRect>(block, newParticle));
		}
	}
	
	public override void Cleanup(){
		
	}
	
	public enum FlybyType{
		TumbleWeed, Starfish, Guardian, Asteroid
	}
}
