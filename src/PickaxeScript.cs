using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The pickaxe on screen: holds the current pickaxe model (PickaxeInScene, swapped by
/// PickaxeGO_Controller) and animates it: the swing of a hit, the spins of a switch, an unlock and
/// a prestige, and moves along x for the powers that need room. It also drives the pickaxe power
/// each frame.
/// </summary>
public class PickaxeScript : MonoBehaviour
{
	public static PickaxeScript Instance;
	/// <summary>
	/// Off while a power's animation owns the pickaxe; device swings are then not counted.
	/// </summary>
	public static bool ShouldTrackSwinging = true;
	public static GameObject PickaxeInScene;

	/// <summary>
	/// Set while a model swap or spin runs; device swings are ignored meanwhile.
	/// </summary>
	public bool stopAccel;

	public float swingAngle = 60f;
	public float swingSeconds = 0.12f;
	public float spinSeconds = 0.35f;

	private Coroutine m_moveRoutine;

	void Awake()
	{
		Instance = this;
		ShouldTrackSwinging = true;
		PickaxeInScene = null;
		PickaxeGO_Controller.prevPickaxeGameObject = null;
		PickaxeGO_Controller.isSwitchingPickaxe = false;
		PickaxePowerController.Init();
	}

	void Start()
	{
		SaveSystem.LoadCompletedEvent += SpawnActivePickaxe;
		if (GameData.loadSucceeded)
			SpawnActivePickaxe();
	}

	void OnDestroy()
	{
		SaveSystem.LoadCompletedEvent -= SpawnActivePickaxe;
		if (Instance == this)
			Instance = null;
	}

	void Update()
	{
		PickaxePowerController.Update();
	}

	/// <summary>
	/// Puts the model of the equipped pickaxe in the scene (once per load).
	/// </summary>
	private void SpawnActivePickaxe()
	{
		PickaxeGO_Controller.setActivePickaxe(PickaxeController.ActivePickaxe, false, true, false);
	}

	/// <summary>
	/// One swing: the pickaxe tilts down, the callback runs at the hit, and it comes back up.
	/// </summary>
	public void SwingPickaxe(Action callback)
	{
		if (GameData.isPickSwingDisabled || PickaxeInScene == null)
		{
			if (callback != null)
				callback();
			return;
		}
		StartCoroutine(Swing(callback));
	}

	private IEnumerator Swing(Action callback)
	{
		yield return RotateBy(-swingAngle, swingSeconds * 0.5f);
		if (callback != null)
			callback();
		yield return RotateBy(swingAngle, swingSeconds * 0.5f);
	}

	/// <summary>
	/// Spins the old model out; the new one comes in (PickaxeGO_Controller.animateToPickaxeFromSwitch
	/// and SwitchSpinIn).
	/// </summary>
	public void SwitchSpinOut(Pickaxe newPick)
	{
		stopAccel = true;
		StartCoroutine(SpinOutThenSwap(newPick));
	}

	private IEnumerator SpinOutThenSwap(Pickaxe newPick)
	{
		yield return RotateBy(180f, spinSeconds * 0.5f);
		PickaxeGO_Controller.animateToPickaxeFromSwitch(newPick);
	}

	public void SwitchSpinIn()
	{
		StartCoroutine(SpinIn(180f));
	}

	public void UnlockSpinIn()
	{
		StartCoroutine(SpinIn(45f));
	}

	private IEnumerator SpinIn(float degrees)
	{
		yield return RotateBy(degrees, spinSeconds * 0.5f);
		if (PickaxeInScene != null)
			PickaxeInScene.transform.eulerAngles = Vector3.zero;
		stopAccel = false;
	}

	/// <summary>
	/// Two full turns, then the callback (the prestige goes on from there).
	/// </summary>
	public void PrestigeSpin(Action callback)
	{
		StartCoroutine(PrestigeSpinRoutine(callback));
	}

	private IEnumerator PrestigeSpinRoutine(Action callback)
	{
		stopAccel = true;
		yield return RotateBy(720f, spinSeconds * 4f);
		if (PickaxeInScene != null)
			PickaxeInScene.transform.eulerAngles = Vector3.zero;
		stopAccel = false;
		if (callback != null)
			callback();
	}

	/// <summary>
	/// Slides the pickaxe to x = destinationX over the seconds.
	/// </summary>
	public void MovePickaxeToDestination(float destinationX, float seconds)
	{
		if (m_moveRoutine != null)
			StopCoroutine(m_moveRoutine);
		m_moveRoutine = StartCoroutine(MoveTo(destinationX, seconds));
	}

	private IEnumerator MoveTo(float destinationX, float seconds)
	{
		Vector3 start = transform.position;
		float elapsed = 0f;
		while (elapsed < seconds)
		{
			elapsed += Time.deltaTime;
			float t = Mathf.Clamp01(elapsed / seconds);
			transform.position = new Vector3(Mathf.Lerp(start.x, destinationX, t), start.y, start.z);
			yield return null;
		}
		transform.position = new Vector3(destinationX, start.y, start.z);
		m_moveRoutine = null;
	}

	/// <summary>
	/// Turns the model about z by the degrees over the seconds.
	/// </summary>
	private IEnumerator RotateBy(float degrees, float seconds)
	{
		GameObject model = PickaxeInScene;
		if (model == null)
			yield break;
		Vector3 start = model.transform.eulerAngles;
		float elapsed = 0f;
		while (elapsed < seconds && model != null)
		{
			elapsed += Time.deltaTime;
			float t = Mathf.Clamp01(elapsed / seconds);
			model.transform.eulerAngles = new Vector3(start.x, start.y, start.z + degrees * t);
			yield return null;
		}
	}
}
