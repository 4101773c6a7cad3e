/*
 * Chooses the Play Games client implementation for the current runtime: a dummy client inside the
 * Unity editor and the native client everywhere else.
 */
namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Android;
    using GooglePlayGames.OurUtils;
    using UnityEngine;

    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient(
            PlayGamesClientConfiguration config)
        {
            // In the editor, the dummy client is returned and the native client is never created.
            if (Application.isEditor)
            {
                GooglePlayGames.OurUtils.Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            }
            else
            {
                GooglePlayGames.OurUtils.Logger.d("Creating Android IPlayGamesClient Client");
                return new GooglePlayGames.Native.NativeClient(config, new AndroidClient());
            }
        }
    }
}
