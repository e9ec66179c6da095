/*
 * Plays a short clock animation that ignores time scale, so it runs at normal speed while the game
 * is slowed: the icon grows from zero to scale 7 with a bounce and spins with its hand, then fades
 * out.
 */
using UnityEngine;
using System.Collections;

public class TimePickaxeClockIconScript : MonoBehaviour {
	// Cache the transform
	private Transform thisTransform;


	public Transform ClockHandToTurn;
		
	// Use this for initialization
	void Start () {
		thisTransform = transform;
		thisTransform.localScale = new Vector3 (0, 0, 0);
		LeanTween.scaleY (gameObject, 7, 3).setEaseInOutBounce().setIgnoreTimeScale(true);
		LeanTween.scaleX (gameObject, 7, 3).setEaseInOutBounce().setIgnoreTimeScale(true);
		LeanTween.rotate (ClockHandToTurn.gameObject, new Vector3(0, 0, 10000), 3).setIgnoreTimeScale(true);
		LeanTween.rotate (gameObject, new Vector3(0, 0, 100), 3).setIgnoreTimeScale(true);

		StartCoroutine (delayFade());
	}

	IEnumerator delayFade()
	{
		// Real-time wait, so the 1-second fade starts at 2.5 s and ends at 3.5 s.
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(2.5f));
		LeanTween.alpha (gameObject, 0, 1).setIgnoreTimeScale(true);
	}
}
