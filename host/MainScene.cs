using EZCameraShake;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The main scene: the engine-side objects (camera, event system, canvas) and one object per scene
// MonoBehaviour in the build, with the references the scene gives them. Later issues add theirs.
public static class MainScene
{
	public static void Build()
	{
		var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraObject.transform.position = new Vector3(0f, 1f, -10f);
		Camera mainCamera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<AudioListener>();
		cameraObject.AddComponent<CameraShaker>();

		new GameObject("EventSystem").AddComponent<EventSystem>();

		var canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080f, 1920f);

		Engine.AddComponent<CameraController>(new GameObject("CameraController"), c =>
			c.CameraDefinitions.Add(new CameraController.CameraDefinition { CameraTypeAssigned = CameraController.CameraType.Main, CameraInstance = mainCamera }));
	}
}
