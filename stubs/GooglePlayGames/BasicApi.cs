// Stand-in for Google Play Games' basic API types the saved-game calls take.
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}
