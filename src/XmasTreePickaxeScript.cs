/*
 * Runs the Christmas tree pickaxe power as a sequence driven by animation events. Active plays the
 * intro and prepares a looping tone. The intro's completion callback starts the tree shake, plays
 * the Papa Klawz fall animation very slowly and starts a timer that keeps slowing it, while each
 * hit speeds it up. When the fall completes, the OnFire active damage stat is set to infinity,
 * snow falls and a picks reward counts up. End plays the outro and undoes the stat and audio
 * changes.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class XmasTreePickaxeScript : MonoBehaviour {
	private string TimerString = "XmasTreeTimer";

	public GameObject XmasLightsGameObject;
	public GameObject XmasLightsAntlers;
	public GameObject PapaKlawzGameObject;
	public GameObject XmasTextGameObject;
	public Transform XmasTreeMainObject;
	public ParticleSystem SnowFallParticleSystem;
	public Animation XmasAnimationComponent;
	public AnimationClip XmasTreeIntro;
	public AnimationClip XmasTreeOutro;
	public AnimationClip XmasTreePapaKlawzFall;
	public AudioClip XmasJingle;
	public AudioClip XmasTreeHit;
	public AudioClip XmasKlawzTone;
	public AudioClip AngelicSuccess;
	public Color[] XmasHitColorsToUse;
	public TMP_Text textToUse;
	public SpriteRenderer PapaKlawzRenderer;


	private bool isAntlerLightsEnabled = false;
	private LTDescr LeanTweenInstance;
	private AudioSource InterruptableAudioSource;
	// Use this for initialization
	void Start () {

		PickaxePowerController.PickaxePowerEvent += CheckPowerState;		
		
		PickaxeController.PickaxeUpgraded += UpdatePickaxeTexture;
		UpdatePickaxeTexture ();
	}

	void UpdatePickaxeTexture()
	{
		// Use the wraparound level for the glow
		int wrapAroundLevel = PickaxeController.GetWrapAroundLevelForGlow(PickaxeController.GetLevel(PickaxeController.ActivePickaxe));
		
		// Full lights only at wraparound level 9 and antler lights from 5 upward; for example,
		// level 6 shows antlers only.
		XmasLightsGameObject.SetActive(wrapAroundLevel == 9);
		XmasLightsAntlers.SetActive((wrapAroundLevel >= 5));
		
	}

	void OnDestroy()
	{
		PickaxePowerController.PickaxePowerEvent -= CheckPowerState;
		PickaxeController.PickaxeUpgraded -= UpdatePickaxeTexture;
		// Stops the speed-decay timer in case the object is destroyed while the power is running.
		TimerController.StopAndUnsubscribe(TimerString, SubtractTimer);
	}

	void CheckPowerState(PickaxePowerController.PowerState pState)
	{
		if (pState == PickaxePowerController.PowerState.Active) {
			XmasAnimationComponent.clip = XmasTreeIntro;
			XmasAnimationComponent.Play();	
			
			
			InterruptableAudioSource = AudioManager.GetInterruptableAudioSource();
			// The source is set up here but starts playing only once the intro finishes.
			InterruptableAudioSource.loop = true;
			InterruptableAudioSource.clip = XmasKlawzTone;
			InterruptableAudioSource.volume = .3f;
			PickaxeScript.ShouldTrackSwinging = false;
			
		} else if (pState == PickaxePowerController.PowerState.End) {

			XmasAnimationComponent.clip = XmasTreeOutro;
			XmasAnimationComponent.Play();

            if (InterruptableAudioSource != null)
            {
                AudioManager.ReturnInterruptableAudioSource(InterruptableAudioSource);
            }
		
			PickaxeScript.ShouldTrackSwinging = true;

			StatController.RemoveStatModifier(Stat.ActiveDamage, PickaxePowers.OnFire);

		}
	}


	public void AnimationIntroCompleteCallback()
	{
		StartShakeOfTree ();
		XmasAnimationComponent.clip = XmasTreePapaKlawzFall;
		// Starts nearly still, and from then on speed is a tug-of-war between hits adding 0.01 and
		// the timer removing up to 0.01.
		XmasAnimationComponent [XmasTreePapaKlawzFall.name].speed = .010f;
		XmasAnimationComponent.Play ();
		InterruptableAudioSource.Play ();
		// Registered under TimerString, the key that OnDestroy and OnCompleteOfKlawzAnimation use
		// to stop it.
		TimerController.AddStartTimer (TimerString, 0, 0.3f, true, SubtractTimer);
	}

	public void SubtractTimer()
	{
		// Clamping the step to the current speed keeps it from going negative: 0.025 drops to
		// 0.015, and 0.006 drops to 0.
		XmasAnimationComponent [XmasTreePapaKlawzFall.name].speed -= Mathf.Clamp(XmasAnimationComponent [XmasTreePapaKlawzFall.name].speed, 0, .010f);
	}

	public void OnHit(SpriteRenderer SpriteRendererToUse)
	{
		// Hits are ignored while a UI element is selected, so clicking UI does not count as
		// hitting the tree.
		if (EventSystem.current.currentSelectedGameObject != null)
		{
			return;
		}
		
		

		XmasAnimationComponent [XmasTreePapaKlawzFall.name].speed +=  .010f;

		if(InterruptableAudioSource != null)
		{
			// Tone pitch follows fall speed: speed 0.05 gives pitch 1.5, and speed 0 gives 1.
			InterruptableAudioSource.pitch = XmasAnimationComponent [XmasTreePapaKlawzFall.name].speed * 10 + 1f;
		}

		AudioManager.Play (XmasTreeHit, 0);
		StartCoroutine (flashColor (SpriteRendererToUse));
	}

	IEnumerator flashColor(SpriteRenderer SpriteRendererToUse)
	{
		SpriteRendererToUse.color = XmasHitColorsToUse [Random.Range (0, XmasHitColorsToUse.Length)];
		yield return new WaitForSeconds (.05f);
		SpriteRendererToUse.color = Color.white;
	}

	public void OnCompleteOfKlawzAnimation()
	{
		TimerController.StopAndUnsubscribe(TimerString, SubtractTimer);
		// Relies on AnimationIntroCompleteCallback having run StartShakeOfTree, which sets
		// LeanTweenInstance.
		LeanTween.cancel (LeanTweenInstance.uniqueId);
		AudioManager.Play (XmasJingle, 0);
		if(InterruptableAudioSource != null)
		{
			AudioManager.ReturnInterruptableAudioSource(InterruptableAudioSource);
		}
		SnowFallParticleSystem.Play ();
		StartCoroutine (startAnimation ());

		// Stays in effect until End removes this modifier in CheckPowerState.
		StatController.UpdatePlayerStat(Stat.ActiveDamage, PickaxePowers.OnFire, float.PositiveInfinity);
	}

	public void UpdatePapaKlawzSprite(Sprite spriteToUse)
	{
		PapaKlawzRenderer.sprite = spriteToUse;
	}

	private void StartShakeOfTree()
	{
		float duration = PickaxePowerController.CurrentDuration;
		Vector3 centerVector = XmasTreeMainObject.localPosition;
		Vector3 newPositionOffsetVector = new Vector3 (0, 0, 0);
		// A 0-to-0 tween over the power duration serves only as a per-frame callback; each frame
		// jitters the tree by up to 0.007 around the position captured here.
		LeanTweenInstance = LeanTween.value (0, 0, duration).setOnUpdate ((float value) => {
			newPositionOffsetVector.x = ((Random.insideUnitCircle * .007f).x);
			newPositionOffsetVector.y = (Random.insideUnitCircle * .007f).y;

			if (XmasTreeMainObject != null) {
				XmasTreeMainObject.localPosition = centerVector + newPositionOffsetVector;
			}
			
		});
	}

	IEnumerator startAnimation()
	{
		yield return new WaitForSeconds (1f);
		// Toggling off and then on re-enables the text object each time the reward shows, so its
		// enable-time behaviour restarts.
		XmasTextGameObject.SetActive (false);
		XmasTextGameObject.SetActive (true);

		AudioManager.Play(AngelicSuccess, 0);
		
		// The reward is 300 times the picks-per-second rate.
		double picksToReward = GameData.picksPS * 300;
		
		int numberOfDigits = GUIUtil.NumOfDigits(picksToReward);
		
		int digitsToClamp = 6;
		int startDigit = 0;
		
		// Only the top six digit positions are animated; with 8 digits, i runs from 2 to 7.
		if(numberOfDigits > digitsToClamp)
		{
			startDigit = numberOfDigits - digitsToClamp;
		}
		for (int i = startDigit; i < numberOfDigits; i++) {
			if(i != 0)
			{
				double digitToCountUpTo = (picksToReward / Mathf.Pow(10, i) % (10 * (i)));
				
				for(int j =0; j < 3; j++)
				{
					// The integer range gives 1 to 8, and each digit position shows three frames
					// of random values before one extra frame.
					int randomNumber = Random.Range(1, 9);
					
					textToUse.text = "+" + GUIUtil.SuffixifyDouble(Mathf.Pow(10f, i) * randomNumber);
					yield return new WaitForEndOfFrame();
				}
				
				yield return new WaitForEndOfFrame();
			}
		}
		
		// The exact amount replaces the placeholder values before the picks are granted.
		textToUse.text = "+" + GUIUtil.SuffixifyDouble(picksToReward);
		
		GameData.EarnPicks (picksToReward);
	}

	public void AnimationOutroCompleteCallback()
	{
		SnowFallParticleSystem.Stop ();
		
		
	}
}
