/*
 * Debug panel whose public methods act as button hooks that poke artifact, inventory-pop, chest
 * and login systems. TestArtifactLoading starts a coroutine that listens for
 * SaveSystem.LoadCompletedEvent. After a load, it sums the artifact levels, seeds and count. From
 * the third iteration on it compares them with the previous load's totals and pauses the editor on
 * any difference. The panel hides itself in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIDebugMenu : MonoBehaviour
{
	public GUITest guiTest;

	public GameObject menuRoot;

	public Sprite testPopSprite;

	public bool testPopOversize;

	public string[] testStrings;

	public Sprite[] testSprites;

	public int[] testInts;

	public BlockIndex testBlockIndex;

	public int testInt;

	private string logs;

	public Text logText;

	private int currArtLevels;

	private int currArtSeeds;

	private int currNum;

	private int totalArtifactLevels;

	private int totalArtifactSeed;

	private int totalArtifactNumber;

	private bool loadCompleted;

	private int iterator;

	private void Awake()
	{
		// Starts hidden, so the panel has to be activated from elsewhere.
		base.gameObject.SetActive(value: false);
	}

	public void AddArtifact()
	{
		ArtifactController.instance._debugAddArtifact();
	}

	public void TestInventoryPop()
	{
		ResourceManager.inventoryPop.AddPop(testPopSprite.texture, 1, testPopOversize);
	}

	public void TestInventoryPopCanvas()
	{
		ResourceManager.inventoryPop.TweenIntoPopCanvas(testPopSprite, new Rect(0f, 120f, 50f, 50f), 0.8f, 0f, LeanTweenType.easeInSine, useWorld: false);
	}

	public void TestKillFeed()
	{
		ResourceManager.inventoryPop.TweenKillFeedPopCanvas(testBlockIndex, testInt);
	}

	public void LogChestOrderRoll()
	{
		ChestController.instance._debugLogchestOrder();
	}

	public void DiscoverChest()
	{
		// Sets a wall goal of 1 and then fakes a Dirt break, so that a single break reaches the
		// goal.
		ChestDiscoverController.instance.SetTempWallGoal(1);
		ChestDiscoverController.instance.BlockLevelManager_instance_OnBlockBreak(BlockIndex.Dirt);
	}

	public void OpenPumpkinChest()
	{
		ChestController.instance.StartChestOpen(ChestSize.pumpkin, repeatChest: false, force: false);
	}

	public void TestArtifactStatCheating()
	{
		// Grants a large dust balance before the upgrade and reroll loops further down.
		ArtifactDust.Award(1000000);
		// Fetches the list again on each pass and trashes the first entry until none remain.
		while (ArtifactController.instance.GetAllArtifacts().Count > 0)
		{
			ArtifactData artifact = ArtifactController.instance.GetAllArtifacts()[0];
			ArtifactController.instance.TrashArtifact(artifact);
		}
		for (int i = 0; i < 70; i++)
		{
			// The int overload of Random.Range excludes the maximum, so indices run from 0 to 24.
			int index = Random.Range(0, 25);
			ArtifactData artifact2 = ArtifactController.instance.GenerateNewArtifact(index);
			ArtifactController.instance.AddNewArtifact(artifact2);
		}
		// Equips random inactive artifacts until the active count reaches numArtifactSlots.
		while (ArtifactController.instance.GetActiveArtifacts().Count < ArtifactController.instance.numArtifactSlots)
		{
			int index2 = Random.Range(0, ArtifactController.instance.GetInactiveArtifacts().Count);
			ArtifactData artifact3 = ArtifactController.instance.GetInactiveArtifacts()[index2];
			ArtifactController.instance.EquipArtifact(artifact3);
		}
		for (int j = 0; j < 100; j++)
		{
			int index3 = Random.Range(0, ArtifactController.instance.GetActiveArtifacts().Count);
			ArtifactData artifactData = ArtifactController.instance.GetActiveArtifacts()[index3];
			artifactData.TryUpgradeLevel();
		}
		for (int k = 0; k < 100; k++)
		{
			int index4 = Random.Range(0, ArtifactController.instance.GetActiveArtifacts().Count);
			ArtifactData artifactData2 = ArtifactController.instance.GetActiveArtifacts()[index4];
			artifactData2.TryRerollStats();
		}
		Debug.Log("End of artifact stress test");
	}

	public void TestArtifactLoading()
	{
		StartCoroutine(TestArtifactLoad());
	}

	private IEnumerator TestArtifactLoad()
	{
		int reps = 100;
		iterator = 0;
		SaveSystem.LoadCompletedEvent += OnLoadComplete;
		int i = 0;
		while (i < reps)
		{
			Debug.Log("Load iteration: " + i);
			// loadCompleted is set only by WaitForArtifactControllerDeserialize. After that wait,
			// each iteration is spaced by three end-of-frame waits and one second.
			while (!loadCompleted)
			{
				yield return null;
			}
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(1f);
			iterator++;
			i++;
		}
		SaveSystem.LoadCompletedEvent -= OnLoadComplete;
	}

	private void OnLoadComplete()
	{
		StartCoroutine(WaitForArtifactControllerDeserialize());
	}

	private IEnumerator WaitForArtifactControllerDeserialize()
	{
		// Waits for SkillController.Instance and then two more frames before reading artifacts.
		while (null == SkillController.Instance)
		{
			yield return null;
		}
		yield return null;
		yield return null;
		loadCompleted = true;
		System.Collections.Generic.List<ArtifactData> allArts = ArtifactController.instance.GetAllArtifacts();
		currArtLevels = GetArtifactLevelSum(allArts);
		currArtSeeds = GetArtifactSeedSum(allArts);
		currNum = allArts.Count;
		Debug.Log("Load complete. Artifact count: " + currNum);
		// iterator is raised by TestArtifactLoad, so the first loads only record totals and
		// comparison starts once it exceeds 1.
		if (iterator > 1)
		{
			bool mismatch = false;
			if (currArtLevels != totalArtifactLevels)
			{
				Debug.Log("Artifact levels not equal: " + currArtLevels + "/" + totalArtifactLevels);
				mismatch = true;
			}
			if (totalArtifactSeed != currArtSeeds)
			{
				Debug.Log("Artifact seeds not equal: " + currArtSeeds + "/" + totalArtifactSeed);
				mismatch = true;
			}
			if (currNum != totalArtifactNumber)
			{
				Debug.Log("Artifact number not equal: " + currNum + "/" + totalArtifactNumber);
				mismatch = true;
			}
			if (mismatch)
			{
				Debug.Break();
			}
		}
		// Saves this load's sums so that the next load is compared against them.
		totalArtifactLevels = currArtLevels;
		totalArtifactSeed = currArtSeeds;
		totalArtifactNumber = currNum;
	}

	private void PauseGame()
	{
	}

	private int GetArtifactLevelSum(System.Collections.Generic.List<ArtifactData> allArts)
	{
		int sum = 0;
		for (int i = 0; i < allArts.Count; i++)
		{
			sum += allArts[i].basePowerLevel;
		}
		return sum;
	}

	private int GetArtifactSeedSum(System.Collections.Generic.List<ArtifactData> allArts)
	{
		int sum = 0;
		for (int i = 0; i < allArts.Count; i++)
		{
			sum += allArts[i].randomSeedValue;
		}
		return sum;
	}

	public void ClearLog()
	{
		logs = string.Empty;
	}

	public void LogLoginDetails()
	{
		PFAuthController.PlayFabAuth(false, null);
	}
}
