// Stand-in for the Google Play Games plugin (a sign-in service, not rebuilt): configuring and activating it
// leaves UnityEngine.Social as the local stand-in, where sign-in succeeds as a local player.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }
        public static PlayGamesPlatform Activate()
        {
            Debug.Log("[play games] platform active");
            return new PlayGamesPlatform();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
