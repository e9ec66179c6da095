/*
 * Creates one SteamManager on demand: the first read of Instance builds a new GameObject carrying
 * one, and later reads return that component.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
	private static SteamManager s_instance;
	/// <summary>
	/// Singleton access to SteamManager.
	/// </summary>
	private static SteamManager Instance
	{
		get
		{
			if( s_instance == null )
			{
				GameObject go = new GameObject( "SteamManager" );
				s_instance = go.AddComponent<SteamManager>();
			}
			return s_instance;
		}
	}
}
