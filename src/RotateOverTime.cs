using UnityEngine;

/// <summary>
/// Turns its object steadily, rotatePerSecond degrees about each axis every second.
/// </summary>
public class RotateOverTime : MonoBehaviour
{
	public Vector3 rotatePerSecond;

	void Update()
	{
		transform.Rotate(rotatePerSecond * Time.deltaTime);
	}
}
