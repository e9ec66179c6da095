/*
 * Plays or stops the ParticleSystem on this GameObject, fetching it with GetComponent on every
 * call.
 */
using UnityEngine;

public class psGeneric : MonoBehaviour
{
	void Start ()
	{
		
	}

	public void startSystem(){
		this.gameObject.GetComponent<ParticleSystem>().Play();
	}
	public void stopSystem(){
		this.gameObject.GetComponent<ParticleSystem>().Stop();
	}
	


}
