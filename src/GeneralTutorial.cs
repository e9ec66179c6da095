/*
 * Runs a one-time overlay for the General tutorial type. It shows a loading label until game data
 * has loaded, then either tears itself down (tutorial disabled) or lays out and fades in a welcome
 * message and an animated tap hint. The TutState field decides what ScreenHit does; ScreenHit is
 * called by a full-screen invisible button in OnGUI and, during the swing step, by Update.
 * RegisterBlockBreak, subscribed to BlockChange in Start, moves BreakBlock on to ExplainInv.
 * LeanTween completions and delayed actions set explainReady, which gates the explain steps, and
 * Cleanup ends everything by disabling the tutorial and destroying the object.
 */
using UnityEngine;

public class GeneralTutorial : MonoBehaviour {
	/// <summary>
	/// Bounds of the invisible full-screen button in OnGUI, fixed to the screen size read in Awake.
	/// </summary>
	private Rect screenRect;
	/// <summary>
	/// Snapshot of rTapFinger's first layout, used in ExplainInv to rebuild the finger at its
	/// starting place after the Init step has moved and shrunk it.
	/// </summary>
	private Rect origTapFingerLoc;
	
	private LTRect rBackground;
	private LTRect rLoadingText;
	private LTRect rWelcome;
	private LTRect rTapFinger;
	private LTRect rTapFinger2;
	private LTRect rTapText;
	private LTRect rInfoText;
	private LTRect rInfoPointer;
	
	private GUIStyle loadingStyle, welcomeStyle, tapStyle, infoStyle;
	private string loadingStr, welcomeStr, tapStr, swingStr, infoStr;
	
	/// <summary>
	/// tapImgRef is the texture actually drawn for the finger; the rotate tween callbacks swap it
	/// between the two frames of the current pair (tap or swing).
	/// </summary>
	private Texture2D tapImg1, tapImg2, tapImgRef, fingerPointerUp, fingerPointerDown, fingerPointerRef, swingImg1, swingImg2;
	
	/// <summary>
	/// drawable stays false until ShowTutorial has built every rect, style and texture, so OnGUI
	/// shows only the loading label before then.
	/// </summary>
	private bool drawable = false, isMobile = false;
	
	/// <summary>
	/// Makes the load check in Update run once.
	/// </summary>
	private bool loopCheck = true;

	
	/// <summary>
	/// Flow runs Wait, Init, BreakBlock, ExplainInv, ExplainShake, Ending; the else branch in
	/// ExplainInv jumps straight to Ending. Wait is the default, so taps before the intro fade
	/// finishes are ignored.
	/// </summary>
	private enum TutState {
		Wait,
		Init,
		BreakBlock,
		ExplainInv,
		ExplainShake,
		Ending
	};
	
	private TutState state;
	
	/// <summary>
	/// tapAniHigh records which side of -5 degrees the finger rotation is on, so the texture swaps
	/// once per crossing instead of every frame. explainReady opens the explain steps to a tap;
	/// explainReadyInv2 marks the inventory screen as shown.
	/// </summary>
	private bool
		tapAniHigh,
		tapFinger2 = false,
		explainReady = false,
		explainReadyInv2 = false,
		didShake = false;
	
	/// <summary>
	/// uniqueId of the current looping finger rotation, kept so it can be cancelled before a new
	/// loop starts or the object is destroyed.
	/// </summary>
	private int? tapFingerAni;
	private int? infoPointerAni;
	
	private Vector2 tapFingerDest, tapFingerSize, tapTextDest, tapTextSize, infoPointerDest;

	/// <summary>
	/// truePicks value at the start of the swing step; Update treats any rise above it as a swing.
	/// </summary>
	private double truePickHolder;
	
	/// <summary>
	/// Finds the overlay by object name. With the component present it runs Cleanup without
	/// logging, because didInteract defaults to false; otherwise it only resets the GUI state and
	/// destroys the object.
	/// </summary>
	public static void KillTutorial(){
		GameObject tutObj = GameObject.Find("GeneralTutorial");
		
		if(tutObj != null){
			GeneralTutorial tut = tutObj.GetComponent<GeneralTutorial>();
			if(tut != null){
				tut.Cleanup();
			} else {
				mainGUI.ToggleGUIState(mainGUI.GUIState.OldTutorials, false);
				Destroy(tutObj);
			}
		}
	}
	
	void Awake () {
		screenRect = new Rect(
			0f,
			0f,
			Screen.width,
			Screen.height
		);
		
		// Background starts fully opaque so the dark overlay covers the game while loading.
		rBackground = new LTRect(
			0,
			0,
			Screen.width,
			Screen.height,
			1f);
		
		// Loading label starts at alpha 0, which makes OnGUI start its fade-in on the first frame.
		rLoadingText = new LTRect(
			Screen.width/4f,
			Screen.height/2f - Screen.height*0.05f,
			Screen.width * 0.5f,
			Screen.height*0.1f,
			0f);
		
		loadingStr = "Loading...";
		
		loadingStyle = new GUIStyle(GUIUtil.baseTextStyle);
		loadingStyle.alignment = TextAnchor.MiddleCenter;
		// Fits the font so the string fills the label rect.
		loadingStyle.fontSize = GUIUtil.FontSizeCalc(loadingStyle, loadingStr, new Vector2(rLoadingText.width, rLoadingText.height));
	}
	
	void Start(){
		// Paired with the unsubscribe in Cleanup.
		ResourceManager.BlockLevelManager.BlockChange += RegisterBlockBreak;
	}
	
	void Update () {
		// Once the load has succeeded, either start the tutorial or hide the background and clean
		// up at once, which destroys this object.
		if(loopCheck && GameData.loadSucceeded){
				

			if(GameData.IsTutorialEnabled(TutorialType.General)){
				mainGUI.ToggleGUIState(mainGUI.GUIState.OldTutorials, true);
				ShowTutorial();
			} else {
				rBackground.alpha = 0f;
				Cleanup();
			}
			loopCheck = false;
		}
		
		// In the swing step, a rise in truePicks counts as a swing. Resyncing the holder makes
		// each rise fire once, and ScreenHit then acts only if explainReady is set.
		if(isMobile && state == TutState.ExplainShake && GameData.truePicks > truePickHolder){
			truePickHolder = GameData.truePicks;
			didShake = true;
			ScreenHit();
		}
	}
	
	void ShowTutorial(){
		isMobile = true;
		
		// Positions //
		
		rWelcome = GUIextensions.IsLandscape ?
			new LTRect(
				mainGUI.TouchClickLocation.x,
				Screen.height * 0.02f,
				mainGUI.TouchClickLocation.width,
				Screen.height * 0.15f,
				0f
			)
			:
			new LTRect(
				mainGUI.TouchClickLocation.x,
				Screen.height * 0.12f,
				mainGUI.TouchClickLocation.width,
				Screen.height*0.15f,
				0f
			);

		// TAP! Fingers
		float fingerSize = mainGUI.TouchClickLocation.width * (GUIextensions.IsLandscape ? 0.4f : 1f);
		// In portrait fingerSize is the full touch width, shifted right by a quarter; in landscape
		// it is 40% and centred. Example: touch area x 0, width 400; portrait gives size 400, x
		// 100; landscape gives size 160, x 120.
		rTapFinger = new LTRect(
			mainGUI.TouchClickLocation.x + (mainGUI.TouchClickLocation.width - fingerSize)/2f + (GUIextensions.IsLandscape ? 0f : fingerSize/4f),
			Screen.height * 0.3f,
			fingerSize, fingerSize,
			0f
		);
		
		// TAP the Screen Text //
		rTapText = new LTRect(
			mainGUI.TouchClickLocation.x,
			rTapFinger.rect.yMax - (GUIextensions.IsLandscape ? 0f : fingerSize/2f) + Screen.height*0.03f,
			mainGUI.TouchClickLocation.width,
			Screen.height*0.15f,
			0f);
			
		// Copies the values so later tweens on rTapFinger leave this rect unchanged.
		origTapFingerLoc = new Rect(rTapFinger.x, rTapFinger.y, rTapFinger.width, rTapFinger.height); // in case we need this for later. Don't set anything! ^_^

		// Animated translations
		tapFingerSize = new Vector2(
			rTapFinger.width*.5f,
			rTapFinger.height*.5f
		);
		
		// Targets for the Init step: the text keeps its width at half height, and the finger
		// shrinks to half size.
		tapTextSize = new Vector2(
			rTapText.width,
			rTapText.height*.5f
		);
		
		// Puts the shrunk text at the bottom of the touch area, with a margin of 0.2 text heights:
		// yMax - 1.2 × height.
		tapTextDest = new Vector2(
			rTapText.x,
			mainGUI.TouchClickLocation.yMax - tapTextSize.y*1.2f
		);
		
		// Centres the shrunk finger just above the text, with the same quarter-size portrait
		// offset. In portrait it is pushed down half its width, overlapping the text.
		tapFingerDest = new Vector2(
			mainGUI.TouchClickLocation.x + (mainGUI.TouchClickLocation.width - tapFingerSize.x)/2f + (GUIextensions.IsLandscape ? 0f : tapFingerSize.x/4f),
			tapTextDest.y - tapFingerSize.y + (GUIextensions.IsLandscape ? 0f : tapFingerSize.x/2f)
		);
		
		// Second finger already sits at the destination and size with alpha 1, so swapping to it
		// when tapFinger2 is set does not jump.
		rTapFinger2 = new LTRect(
			tapFingerDest.x,
			tapFingerDest.y,
			tapFingerSize.x, tapFingerSize.y,
			1f
		);
			
		
		// Info text and pointer
		
		rInfoText = new LTRect(
			mainGUI.TouchClickLocation.x + mainGUI.TouchClickLocation.width*0.2f,
			mainGUI.TouchClickLocation.yMax - (mainGUI.TouchClickLocation.height*(GUIextensions.IsLandscape ? 0.3f : 0.4f)),
			mainGUI.TouchClickLocation.width*0.6f,
			mainGUI.TouchClickLocation.height*0.25f,
			0f
		);
		float pointerSize = GUIextensions.IsLandscape ? mainGUI.MainGUIArea.width*0.2f : fingerSize/6f;
		
		// Pointer starts centred above the info panel; RegisterBlockBreak later moves it to
		// infoPointerDest.
		rInfoPointer = new LTRect(
			rInfoText.x + rInfoText.width*0.5f - pointerSize/2f,
			rInfoText.y - pointerSize*1.3f,
			pointerSize,
			pointerSize,
			0f
		);
		
		// Landscape aims into MainGUIArea; portrait aims just above the baseButton1 image.
		infoPointerDest = GUIextensions.IsLandscape ? new Vector2(
			mainGUI.MainGUIArea.x + mainGUI.MainGUIArea.width*.3f,
			mainGUI.MainGUIArea.height*0.38f
		)
		:
		new Vector2(
			ResourceManager.mainGUI.baseButton1_imgLoc.center.x,
			ResourceManager.mainGUI.baseButton1_imgLoc.y - pointerSize*1.2f
		);
		
		// Strings //

		string tapTapTap = "TAP";
		
		welcomeStr = "Welcome to PickCrafter!";
		tapStr = tapTapTap + " the screen to play!";
		swingStr = "You can also SWING your device!";
		infoStr = "Nice!\n\nCheck out the blocks\nyou have collected here";
		
		// Textures //
		fingerPointerDown = Resources.Load("Textures/GUI/finger") as Texture2D;
		fingerPointerUp = Resources.Load("Textures/GUI/finger_up") as Texture2D;
			
		if(isMobile){
			tapImg1 = Resources.Load("Textures/GUI/finger_notap")  as Texture2D;
			tapImg2 = Resources.Load("Textures/GUI/finger_tap")  as Texture2D;
			
			swingImg1 = Resources.Load("Textures/GUI/swing_off")  as Texture2D;
			swingImg2 = Resources.Load("Textures/GUI/swing_on")  as Texture2D;
		} else {
			tapImg1 = Resources.Load("Textures/GUI/mouse") as Texture2D;
			tapImg2 = Resources.Load("Textures/GUI/mouse_clicked") as Texture2D;
		}
		// Starts with the not-tapped frame; the pointer texture points up in landscape and down in
		// portrait.
		tapImgRef = tapImg1;
		fingerPointerRef = GUIextensions.IsLandscape ? fingerPointerUp : fingerPointerDown;
		
		
		// Styles //
		welcomeStyle = new GUIStyle(GUIUtil.baseTextStyle);
		welcomeStyle.alignment = TextAnchor.MiddleCenter;
		// Sizes the font to 90% by 95% of the welcome rect; the other styles copy it and refit to
		// their own strings.
		welcomeStyle.fontSize = GUIUtil.FontSizeCalc(welcomeStyle, welcomeStr, new Vector2(rWelcome.width*.9f, rWelcome.height*.95f));
		
		tapStyle = new GUIStyle(welcomeStyle);
		tapStyle.fontSize = GUIUtil.FontSizeCalc(tapStyle, tapStr, new Vector2(rTapText.width*0.7f, rTapText.height*0.8f));
		
		infoStyle = new GUIStyle(welcomeStyle);
		infoStyle.fontSize = GUIUtil.FontSizeCalc(infoStyle, infoStr, new Vector2(rInfoText.width*0.9f, rInfoText.height*0.9f));
		
		// START! //
		drawable = true;
		
		// Animate on screen //
		LeanTween.alpha(rWelcome, 1f, 1f).setEase(LeanTweenType.easeInSine);
		
		// Welcome fades in over the first second, then the text and finger over the next.
		LeanTween.alpha(rTapText, 1f, 1f).setEase(LeanTweenType.easeInSine).setDelay(1f);
		
		// Only when the finger has faded in does the state become Init and taps start to count.
		LeanTween.alpha(rTapFinger, 1f, 1f).setEase(LeanTweenType.easeInSine).setDelay(1f).setOnComplete(() => {
			state = TutState.Init;
		});
		
		// Ping-pong rotation to -10 degrees. Each time it crosses -5 the texture flips, so the
		// finger looks like it taps once per swing.
		tapFingerAni = LeanTween.rotate(rTapFinger, -10, 0.5f).setEase(LeanTweenType.easeInOutSine).setDelay(0.5f).setLoopPingPong().setOnUpdate((float val) => {
			if(tapAniHigh && rTapFinger.rotation < -5f){
				tapAniHigh = false;
				tapImgRef = tapImg2;
			} else if (!tapAniHigh && rTapFinger.rotation > -5f){
				tapAniHigh = true;
				tapImgRef = tapImg1;
			}
		}).uniqueId;
	}
	
	void OnGUI () {
		
		// The dark background is drawn every frame, including during loading.
		GUI.depth = 4;
		GUI.DrawTexture(rBackground.rect, ResourceManager.black60Pixel);
		
		if (drawable) {
			// The info panel and pointer are drawn only while faded in at all, so they stay hidden
			// until RegisterBlockBreak shows them.
			if(rInfoText.alpha > 0f){
				GUI.DrawTexture(rInfoText.rect, ResourceManager.black80Pixel);
				GUI.Label(rInfoText.rect, infoStr, infoStyle);
			}

			if(rInfoPointer.alpha > 0f){
				GUI.DrawTexture(rInfoPointer.rect, fingerPointerRef);
			}
			
			GUI.Label(rWelcome.rect, welcomeStr, welcomeStyle);
			GUI.Label(rTapText.rect, tapStr, tapStyle);
			
			
			// Draws the second finger rect once the Init move has finished, otherwise the
			// original.
			GUI.DrawTexture(tapFinger2 ? rTapFinger2.rect : rTapFinger.rect, tapImgRef);
			GUI.matrix = Matrix4x4.identity;
			
			// The only purpose of this next block is to trigger the effects of a tap \\
			if (GUI.Button(screenRect, GUIContent.none, GUIStyle.none)) {
				ScreenHit();
			}
		} else if (rLoadingText.alpha != 0f) { // If there's no alpha, we can skip this block and just render the loading text //
			GUI.Label(rLoadingText.rect, loadingStr, loadingStyle);
		} else {
			rLoadingText.alpha = 0.001f; // Set the alpha really really low so that the loading screen can fade in without flickering
			LeanTween.alpha(rLoadingText, 1f, 0.5f).setEase(LeanTweenType.easeInSine);
		}
	}
	
	private void ScreenHit(){
		switch(state){
			case TutState.Wait:
				break;
			// The first real tap counts as a pick, dims the background to 0.3 and hides the
			// welcome. The finger is straightened, then after 0.25s the finger and text move and
			// shrink to the targets over 1s.
			case TutState.Init:
				RegisterTap();
				
				tapStr = isMobile? "Keep Tapping!" : "Keep Clicking!";
				
				LeanTween.alpha(rBackground, 0.3f, 1f).setEase(LeanTweenType.easeInSine);
				LeanTween.alpha(rWelcome, 0f, 1f).setEase(LeanTweenType.easeInSine);
				
				if(tapFingerAni != null){LeanTween.cancel(tapFingerAni.Value);}
				LeanTween.rotate(rTapFinger, 0f, 0.25f).setEase(LeanTweenType.easeInOutSine);
				LeanTween.move(rTapFinger, tapFingerDest, 1f).setEase(LeanTweenType.easeInBack).setDelay(0.25f);
				LeanTween.move(rTapText, tapTextDest, 1f).setEase(LeanTweenType.easeInBack).setDelay(0.25f);
				LeanTween.scale(rTapText, tapTextSize, 1f).setEase(LeanTweenType.easeInSine).setDelay(0.25f);
				// After the shrink, drawing switches to rTapFinger2 and a new loop starts on it;
				// the old loop was cancelled above.
				LeanTween.scale(rTapFinger, tapFingerSize, 1f).setEase(LeanTweenType.easeInSine).setDelay(0.25f).setOnComplete(() => {
					if(!isMobile){
						tapStyle.fontSize = GUIUtil.FontSizeCalc(tapStyle, tapStr, new Vector2(rTapText.width*0.8f, rTapText.height*0.6f));
					}
					tapFinger2 = true;
					
					tapAniHigh = false;
					tapFingerAni = LeanTween.rotate(rTapFinger2, -10, 0.5f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong().setOnUpdate((float val) => {
						if(tapAniHigh && rTapFinger2.rotation < -5f){
							tapAniHigh = false;
							tapImgRef = tapImg2;
						} else if (!tapAniHigh && rTapFinger2.rotation > -5f){
							tapAniHigh = true;
							tapImgRef = tapImg1;
						}
					}).uniqueId;
				});
				
				// The state changes at once, so taps made during the move already count as picks
				// in BreakBlock.
				state = TutState.BreakBlock;
				break;
			// Each tap is a pick; RegisterBlockBreak moves things on when a block breaks.
			case TutState.BreakBlock:
				RegisterTap();
				break;
			// Works in two taps. With explainReady, the info panel hides and the inventory opens,
			// and explainReadyInv2 is set 1s later. The next tap with explainReadyInv2 starts the
			// swing step. Any other tap does nothing.
			case TutState.ExplainInv:
				if(explainReady){
					explainReady = false;
					LeanTween.alpha(rInfoText, 0f, 0.5f).setEase(LeanTweenType.easeInSine);
					LeanTween.alpha(rInfoPointer, 0f, 0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(() => {
						if(isMobile){
							// Keeps later fade completions from reopening the inventory and
							// restarting the delay.
							if(!explainReadyInv2){
								ResourceManager.mainGUI.switchToInventory();
								ResourceManager.gameLogic.StartCoroutineWithDelay(new System.Action(() => {
									explainReadyInv2 = true;
								}), 1f);
							}
						} else {
							
							// Tap text //
							infoStr = "Alright!\n\nBack to Digging";
							
							LeanTween.alpha(rInfoText, 1f, 0.5f).setEase(LeanTweenType.easeInSine);
							
							ResourceManager.gameLogic.StartCoroutineWithDelay(new System.Action(() => {
								explainReady = true;
							}), 1f);
							
							state = TutState.Ending;
						}
					});
				} else {
					if(explainReadyInv2){
						ResourceManager.mainGUI.returnToDefaultGUI();
					
						explainReady = false;
						tapFinger2 = false;
						
						tapImgRef = swingImg1;
					
						// Tap text //
						tapStr = swingStr;
						tapStyle.fontSize = GUIUtil.FontSizeCalc(tapStyle, tapStr, new Vector2(rTapText.width*0.9f, rTapText.height*0.6f));
						
						// Snapshot so only picks after this point count as a swing.
						truePickHolder = GameData.truePicks;
						
						state = TutState.ExplainShake;
						// A fresh LTRect at the first layout, alpha 0, replaces the moved and
						// scaled finger without tweening it back.
						rTapFinger = new LTRect(origTapFingerLoc.x, origTapFingerLoc.y, origTapFingerLoc.width, origTapFingerLoc.height, 0f);
					
						// Stops the loop on rTapFinger2 before a loop starts on the new finger.
						if(tapFingerAni != null){LeanTween.cancel(tapFingerAni.Value);}
						LeanTween.alpha(rTapText, 1f, 1f).setEase(LeanTweenType.easeInSine);
						LeanTween.alpha(rTapFinger, 1f, 1f).setEase(LeanTweenType.easeInSine);
						tapFingerAni = LeanTween.rotate(rTapFinger, -10, 0.5f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong().setOnUpdate((float val) => {
							if(tapAniHigh && rTapFinger.rotation < -5f){
								tapAniHigh = false;
								tapImgRef = swingImg2;
							} else if (!tapAniHigh && rTapFinger.rotation > -5f){
								tapAniHigh = true;
								tapImgRef = swingImg1;
							}
						}).uniqueId;
					
						// After 1.5s a tap can skip the swing step even without a swing.
						ResourceManager.gameLogic.StartCoroutineWithDelay(new System.Action(() => {
							explainReady = true;
						}), 1.5f);
					}
				}
				break;
			// Hides the swing hint, then shows a closing message chosen by didShake and goes to
			// Ending.
			case TutState.ExplainShake:
				if(explainReady){
					explainReady = false;
					if(tapFingerAni != null){LeanTween.cancel(tapFingerAni.Value);} // stupid mid-tween reassignment hack
					LeanTween.alpha(rTapText, 0f, 0.5f).setEase(LeanTweenType.easeInSine);
					LeanTween.alpha(rTapFinger, 0f, 0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(() => {
						infoStr = didShake ? "Nice Swing!\n\nNow back to Digging" : "Okay!\n\nBack to Digging";
						
						LeanTween.alpha(rInfoText, 1f, 0.5f).setEase(LeanTweenType.easeInSine);
						
						ResourceManager.gameLogic.StartCoroutineWithDelay(new System.Action(() => {
							explainReady = true;
						}), 1f);
						
						state = TutState.Ending;
					});
				}
				break;
			// Taps still count as picks here; once explainReady is set, a tap fades the message
			// and calls Cleanup with logging.
			case TutState.Ending:
				RegisterTap();
				if(explainReady){
					explainReady = false;
					LeanTween.alpha(rInfoText, 0f, 0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(() => {
						Cleanup(true);
					});
				}
				break;
		}
	}

	/// <summary>
	/// Tears the tutorial down. The tutorial is disabled so it will not show again, and the looping
	/// tween is cancelled before the object goes. A tutorial event is logged only when the player
	/// finished it.
	/// </summary>
	void Cleanup(bool didInteract = false){
		mainGUI.ToggleGUIState(mainGUI.GUIState.OldTutorials, false);
		GameData.DisableTutorial(TutorialType.General);
		if(tapFingerAni != null){LeanTween.cancel(tapFingerAni.Value);}
		if(didInteract){			
			AppEventsLogger.LogTutorial(TutorialType.General, false);
		}

		// Stops BlockChange from calling into this object after it is destroyed.
		ResourceManager.BlockLevelManager.BlockChange -= RegisterBlockBreak;

		Destroy(gameObject);
	}
	
	/// <summary>
	/// Forwards a tutorial tap to GameData as a pick.
	/// </summary>
	void RegisterTap(){
		GameData.touchPick();
	}
	
	/// <summary>
	/// Acts only in BreakBlock, so later block changes do nothing. It fades out the overlay, the
	/// text and both fingers, and cancels the finger loop once the fade ends. Timeline: info panel
	/// from 0.4s, pointer from 1s, pointer moves from 1.5s, explainReady at 2s. Taps before 2s are
	/// ignored.
	/// </summary>
	void RegisterBlockBreak(){
		if(state == TutState.BreakBlock){
			LeanTween.alpha(rBackground, 0f, 0.5f).setEase(LeanTweenType.easeInSine);
			LeanTween.alpha(rTapFinger, 0f, 0.5f).setEase(LeanTweenType.easeInSine);
			LeanTween.alpha(rTapText, 0f, 0.5f).setEase(LeanTweenType.easeInSine);
			LeanTween.alpha(rTapFinger, 0f, 0.5f).setEase(LeanTweenType.easeInSine);
			LeanTween.alpha(rTapFinger2, 0f, 0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(() => {
				if(tapFingerAni != null){LeanTween.cancel(tapFingerAni.Value);} // stupid mid-tween reassignment hack
			});
			
			state = TutState.ExplainInv;

			LeanTween.alpha(rInfoText, 1f, 0.5f).setEase(LeanTweenType.easeInSine).setDelay(0.4f);
			LeanTween.alpha(rInfoPointer, 1f, 0.5f).setEase(LeanTweenType.easeInSine).setDelay(1f);
			
			LeanTween.move(rInfoPointer, infoPointerDest, 1.5f).setEase(LeanTweenType.easeOutBack).setDelay(1.5f);
			

			ResourceManager.gameLogic.StartCoroutineWithDelay(new System.Action(() => {
				explainReady = true;
			}), 2f);
		}
	}
}
