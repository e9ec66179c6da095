using System.Collections;
using StandIn;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void OpenUrlReachesTheDevice()
	{
		URLController.OpenURL("https://docs.google.com/forms/d/e/FORM_ID_PLACEHOLDER/viewform");

		Assert.Equal(new[] { "https://docs.google.com/forms/d/e/FORM_ID_PLACEHOLDER/viewform" }, Engine.OpenedUrls);
	}

	[Fact]
	public void SceneCameraIsFoundByRoleAndSwitched()
	{
		Camera main = CameraController.GetCameraOfType(CameraController.CameraType.Main);

		Assert.Same(Camera.main, main);
		Assert.Null(CameraController.GetCameraOfType(CameraController.CameraType.Mob));
		CameraController.SetCameraState(CameraController.CameraType.Main, false);
		Assert.False(main.enabled);
	}

	[Fact]
	public void CoroutinerRemovesItsHostWhenTheRoutineEnds()
	{
		bool done = false;
		Coroutiner.StartCoroutine(Wait(1f, () => done = true));
		GameObject host = GameObject.Find("Coroutiner");

		Engine.Run(0.5f);
		Assert.False(done);
		Assert.True(host != null);
		Engine.Run(0.6f);
		Assert.True(done);
		Assert.True(host == null);
	}

	static IEnumerator Wait(float seconds, System.Action then)
	{
		yield return new WaitForSeconds(seconds);
		then();
	}
}
