/*
 * Holds unlock costs in gems and ranks, analytic event keys, unlock keys and character names,
 * along with the asset libraries and flags that Initialize fills in.
 */
using UnityEngine;

public static class Library
{
    
	public const int gem_to_unlock_bg = 2;
	public const int gem_to_unlock_bertha = 2;
	public const int gem_to_unlock_cebol = 2;
	public const int gem_to_unlock_barrier = 2;
	public const int gem_to_unlock_multiplier = 2;
	public const int gem_to_unlock_revive = 2;
	public const int rank_to_unlock_bg = 11;
	public const int rank_to_unlock_bertha = 7;
	public const int rank_to_unlock_cebol = 9;
    
    public static class AnalyticKey
    {
        public const string gameover = "gameover";
        public const string dailyReward = "dailyReward";
        public const string watchAds = "watchAds";
        public const string finishMission = "finishMission";
        public const string levelupRank = "levelupRank";
        public const string useGem = "useGem";
        public const string IAP = "IAP";
    }

    //Bg unlocked info
	public const string unlockBG = "unlockBG";
	public const string unlockBarrier = "unlockBarrier";
	public const string unlockMultiplier = "unlockMultiplier";
	public const string unlockRevive = "unlockRevive";

    public static CharacterLibrary characterLibrary = null;

	public static PowerupLibrary powerupLibrary;
	public static BackgroundLibrary backgroundLibrary;

    public const string charNameBertha = "bertha";
    public const string charNameCebol = "cebol";
    public const string charNameBiu = "biu";
    public const string charNameMea = "mea";
	
	public static bool hasInitialized = false;
    public static bool hasResetGame = false;
	public static bool hasTriedToAuthorizePlayer = false;
	 
	/// <summary>
	/// Returns false after starting a load of the Initialize scene, so the caller should stop its
	/// own setup. Because SceneLoaderManager records the active scene first, Initialize then loads
	/// the caller's scene again once the libraries and save data are ready.
	/// </summary>
	public static bool CheckInitialized()
	{
		if (!hasInitialized)
		{
			SceneLoaderManager.Load(SceneNameEnum.Initialize);
			return false;
		}
		return true;
	}
}
