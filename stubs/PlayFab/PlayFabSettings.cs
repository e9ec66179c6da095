// Stand-in for the PlayFab SDK's settings: the title the client talks to.
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }
}
