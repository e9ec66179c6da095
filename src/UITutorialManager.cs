using UnityEngine;

public class UITutorialManager : MonoBehaviour
{
	private static UITutorialManager _instance = null;
	public static UITutorialManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public Transform overLayer;
	public GameObject currentTutorial;
	string tutorialPrefabLocation = "UI/Tutorials/";


	void Awake(){
		// A second manager destroys its own game object, leaving the first as the shared Instance.
		if (_instance != null) {
			Destroy (this.gameObject);
		} else {
			_instance = this;
		}

		FTETutorial_1.CreateTutorial ();
	}

	/// <summary>
	/// Returns false and changes nothing while a tutorial is shown, unless forceTakeover replaces
	/// it.
	/// </summary>
	public bool ShowTutorial(string prefabName, bool forceTakeover = false){
		if(currentTutorial == null || forceTakeover){
			if(currentTutorial != null){
				Destroy (currentTutorial);
			}
			GameObject resourcePref = Resources.Load<GameObject> (tutorialPrefabLocation + prefabName);
			// Passing false keeps the prefab's local layout under overLayer.
			GameObject instance = Instantiate<GameObject> (resourcePref, overLayer, false);
			currentTutorial = instance;
			return true;
		}
		return false;
	}

	public void DestroyTutorials()
	{
		if(currentTutorial != null)
		{
			Destroy (currentTutorial);
			// Clearing the field lets the next ShowTutorial call proceed without forcing.
			currentTutorial = null;
		}

		// Runs even when no tutorial was showing.
		UIHUDController.Instance.ClearAllButtonStates();
	}
}
