/*
 * Spins the object every frame around its local axes; only the Y speed is settable, and X and Z
 * stay zero.
 */
using UnityEngine;

public class HoloRotator : MonoBehaviour {

	private bool useCenter = false;
	
	private float speedX = 0f;
	
	public float speedY;

	private float speedZ = 0f;
	
	void Start () {
		if (useCenter)
			transform.position = GetComponent<Renderer>().bounds.center + transform.position;
	}
	
	void Update () {
		transform.Rotate (speedX * Time.deltaTime, speedY * Time.deltaTime, speedZ * Time.deltaTime);		
	}
}
