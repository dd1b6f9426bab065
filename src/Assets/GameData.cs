/*
 * Keeps two counters in PlayerPrefs, so they persist between sessions and read as 0 when unset.
 * Each check method calls AdSDK.ShowIntersisialAd once its counter passes a limit, resetting that
 * counter first.
 */
using UnityEngine;

namespace Assets
{
    public static class GameData
    {
        public static int start_game_count
        {
            set { PlayerPrefs.SetInt("start_game_count", value); }
            get { return PlayerPrefs.GetInt("start_game_count", 0); }
        }
        public static int game_count
        {
            set { PlayerPrefs.SetInt("game_count", value); }
            get { return PlayerPrefs.GetInt("game_count", 0); }
        }
        public static void CheckStartOfGame()
        {
            Debug.Log("GameStartCount " + start_game_count);
            // This fires from the fifth count on: a value of 5 resets to 0 and shows the ad, while
            // 4 does nothing.
            if(start_game_count > 4)
            {
                Debug.Log("Show FS after game start");
                start_game_count = 0;
                AdSDK.ShowIntersisialAd();
            }
        }
        public static void CheckGameCount()
        {
            Debug.Log("Game count " + game_count);
            // The limit is lower here, so a count of 2 is already enough to trigger the ad.
            if(game_count > 1)
            {
                Debug.Log("Show FS");
                game_count = 0;
                AdSDK.ShowIntersisialAd();
            }
        }
    }
}
