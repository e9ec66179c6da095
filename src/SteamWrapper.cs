using UnityEngine;

public class SteamWrapper : MonoBehaviour
{
	/// <summary>
	/// Singleton access to SteamWrapper.
	/// </summary>
	public static SteamWrapper Instance
	{
		get
		{
			// Lazily creates a host object on first access, so reading Instance never returns
			// null.
			if( s_instance == null )
			{
				GameObject go = new GameObject( "SteamWrapper" );
				s_instance = go.AddComponent<SteamWrapper>();
			}
			return s_instance;
		}
	}

	private static SteamWrapper s_instance = null;
	
	private Vector2 m_LastMousePos; //last known mouse position
	
	private uint m_VerticalScrollMax;
	private uint m_VeritcalScrollCurrent;
	private uint m_HorizontalScrollMax;
	private uint m_HorizontalScrollCurrent;

	//Example menu options for the leaderboard listing.
	//You would need to customize this per-game.
	public const string LEADERBOARD_PPS = "PPS";
	public const string LEADERBOARD_PICKS = "Picks";
	public const string LEADERBOARD_PICKS_BILLION = "Picks (Billions)";
	public const string LEADERBOARD_PRESTIGE = "Prestige";
}
