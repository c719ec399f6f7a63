/*
 * Keeps the catalogue of achievements grouped by level and drives the first three entries of
 * SaveDataManager.data.achievementIndexList, which hold the current id of each slot. Ids of the
 * form "level_index" are parsed to find entries in achievement_list, which addAchievement fills.
 * check, achieveIngame and howManyAchieved test the slots' achievements against a run's counters
 * through achievementScript. Completion is kept as one PlayerPrefs key per id. wipe and
 * SkipAchievement hand a slot to achievementScript.slideAchievement, which calls
 * FindNextAchievementNotCompleted and updateAchCurrentIdx to choose and store the slot's next id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class achievementManager {


	/// <summary>
	/// The outer index is the level and the inner index is the position within that level, both
	/// parsed from the id; positions not yet added hold null.
	/// </summary>
	public List<List<achievementScript>> achievement_list = new List<List<achievementScript>>();

	void Start () {
	}

    public string getAchIdx(int idx)
    {
        return SaveDataManager.data.achievementIndexList[idx];
    }

	/// <summary>
	/// Stores the slot's new id and saves at once, then shows that slot's skip button only if
	/// FindNextAchievementNotCompleted finds another uncompleted entry to move to.
	/// </summary>
	public void updateAchCurrentIdx(int level, string updateto)
	{
        SaveDataManager.data.achievementIndexList[level] = updateto;
        SaveDataManager.Save();
        //make the skipBtn visible if not all achievement is completed
        if (FindNextAchievementNotCompleted(level) >= 0)
        {
            GameControllerScript.Instance.uiManager.achievement_skipBtn[level].gameObject.SetActive(true);
        }
        else
        {
            GameControllerScript.Instance.uiManager.achievement_skipBtn[level].gameObject.SetActive(false);
        }
    }

	public void addAchievement(string id, string name, string var, int value) {
        int achievementLevel;
        int achievementIndex;
        getAchievementLevelAndIndex(id, out achievementLevel, out achievementIndex);
        // Both lists grow on demand, so entries can be added in any order; adding "1_3" to an
        // empty list creates levels 0 and 1, pads level 1 with nulls at 0 to 2 and stores the
        // entry at 3.
        if (achievement_list.Count <= achievementLevel)
        {
            for (int i = achievement_list.Count; i <= achievementLevel; ++i)
            {
                achievement_list.Add(new List<achievementScript>());
            }
        }

        List<achievementScript> level = achievement_list[achievementLevel];
        if(level.Count <= achievementIndex)
        {
            for(int i = level.Count; i <= achievementIndex; ++i)
            {
                level.Add(null);
            }
        }
        
        // A repeated id replaces the earlier entry.
        level[achievementIndex] = new achievementScript(id, name, var, value);
	}
	
    /// <summary>
    /// These values are the strings achievementScript compares its tag against; here only none is
    /// read, to keep such entries out of rotation.
    /// </summary>
    public class Tag {
		public static string none = "none";
		public static string coin = "coin";
		public static string deflect = "deflect";
		public static string jump = "jump";
		public static string spinkick = "spinkick";
		public static string score = "score";
		public static string score_odd = "score_odd";
		public static string score_even = "score_even";
		public static string mea_sp1 = "mea_sp1";
		public static string mea_sp2 = "mea_sp2";
		public static string biu_sp1 = "biu_sp1";
		public static string bertha_sp1 = "bertha_sp1";
		public static string bertha_sp2 = "bertha_sp2";
		public static string duo_sp1 = "duo_sp1";
		public static string duo_sp2 = "duo_sp2";
		public static string biu_sp2 = "biu_sp2";
	}

	public achievementScript getAchievementScript(string id) {
        int achievementLevel;
        int achievementIndex;
        getAchievementLevelAndIndex(id, out achievementLevel, out achievementIndex);
        // An index past the level's list returns null, as does a padding slot; a level past
        // achievement_list is not checked, and the indexer throws.
        if(achievementIndex < achievement_list[achievementLevel].Count)
        {
            return achievement_list[achievementLevel][achievementIndex];
        }
        return null;
	}

	public string getAchievementText(int idx) {
        return getAchievementText(SaveDataManager.data.achievementIndexList[idx]);
	}

    public string getAchievementText(string id) {
        return getAchievementScript(id).getText();
    }

	/// <summary>
	/// For each of the three slots whose achievement is marked achieved, records the id in
	/// PlayerPrefs before sliding it out, so later searches for a next achievement skip it.
	/// </summary>
	public void wipe() {
		for(int i=0; i < 3; ++ i) {
			achievementScript a = getAchievementScript(SaveDataManager.data.achievementIndexList[i]);
            if (a.getAchieved()) {
                SaveAchievementCompleted(SaveDataManager.data.achievementIndexList[i]);
				a.slideAchievement();
            }
		}
	}

	public void check(int jumpqty, int score ,int measp1 ,int measp2 ,int biusp1 , int biusp2 , int berthasp1 ,
		int berthasp2 ,int duosp1 , int duosp2 , int spinkick, int coin, int deflect) {
		// Stops at the first slot that reaches its goal, so at most one achievement is newly
		// completed per call; null or already achieved slots are passed over.
		for(int i=0; i<3; ++i) {
			achievementScript temp = getAchievementScript(SaveDataManager.data.achievementIndexList[i]);
			if(temp != null && !temp.getAchieved()) {
				bool achieved = temp.achieve(jumpqty, score, measp1, measp2, biusp1, biusp2, berthasp1, berthasp2, duosp1, duosp2, spinkick, coin, deflect);
				if(achieved) {
					break;
				}
			}
		}
	}
    
    /// <summary>
    /// Uses the test without the parity tags and does not set achieved; the in-game flag makes each
    /// slot send its analytics event and notification only once.
    /// </summary>
    public void achieveIngame(int jumpqty, int score, int measp1, int measp2, int biusp1, int biusp2, int berthasp1, int berthasp2, int duosp1, int duosp2, int spinkick, int coin, int deflect)
    {
        for(int i=0; i<3; ++i)
        {
            achievementScript temp = getAchievementScript(SaveDataManager.data.achievementIndexList[i]);
            bool achieved = temp.checkAchieveIngame(jumpqty, score, measp1, measp2, biusp1, biusp2, berthasp1, berthasp2, duosp1, duosp2, spinkick, coin, deflect);
            // only add when previously has not been completed
            if (achieved && !temp.isIngameAchieved())
            {
                string myKeyString = "finishMission";
                Dictionary<string, object> segmentation = new Dictionary<string, object>();
                segmentation.Add ("mission", temp.getAchievementID() + "_" + temp.getText());
                UnityEngine.Analytics.Analytics.CustomEvent (myKeyString, segmentation);
                temp.setIngameAchieved();
                GameObject g = GameObject.FindGameObjectWithTag("GameController");
                g.GetComponent<GameControllerScript>().showAchNotification(i);
            }
        }
    }

	/// <summary>
	/// Counts slots whose goal the given counters meet without changing any state, so slots already
	/// achieved are counted too.
	/// </summary>
	public int howManyAchieved(int jumpqty, int score ,int measp1 ,int measp2 ,int biusp1 , int biusp2 , int berthasp1 ,
		int berthasp2 ,int duosp1 , int duosp2 , int spinkick, int coin, int deflect) {
		int count= 0;
		for(int i=0; i<3; ++i) {
			bool achieved = getAchievementScript(SaveDataManager.data.achievementIndexList[i]).checkAchieve(jumpqty, score, measp1, measp2, biusp1, biusp2, berthasp1, berthasp2, duosp1, duosp2, spinkick, coin, deflect);
			if(achieved) {
				count++;
			}
		}
		return count;
	}

    /// <summary>
    /// The first character is the level and the index starts after the separator, taking two digits
    /// when the id is longer than three characters: "3_8" gives 3 and 8, "2_15" gives 2 and 15.
    /// Levels above 9 and indices above 99 cannot be expressed, and non-digits make int.Parse
    /// throw.
    /// </summary>
    public void getAchievementLevelAndIndex(string idxString, out int achievementLevel, out int achievementIndex)
    {
        achievementLevel = int.Parse(idxString.Substring(0, 1));
        if(idxString.Length > 3)
        {
            achievementIndex = int.Parse(idxString.Substring(2, 2));
        }
        else
        {
            achievementIndex = int.Parse(idxString.Substring(2, 1));
        }
    }
    
    /// <summary>
    /// Slides out without recording completion, so the skipped entry can come back in later
    /// rotation.
    /// </summary>
    public void SkipAchievement(int level)
    {
        //slide out current achievement
        getAchievementScript(SaveDataManager.data.achievementIndexList[level]).slideAchievement();
    }
    
    public bool CheckIfNotAllAchievementCompleted(int level)
    {
        return FindNextAchievementNotCompleted(level) >= 0;
    }
    
    /// <summary>
    /// Steps forward from the current index with wrap-around for Count-1 steps, visiting every
    /// other entry once and never the current one; with 5 entries and current 3 it tries 4, 0, 1,
    /// 2. Entries tagged none or recorded as completed are skipped, and -1 means none is left.
    /// Every entry of the level must be non-null.
    /// </summary>
    public int FindNextAchievementNotCompleted(int level)
    {
        List<achievementScript> currentLevel = achievement_list[level];
        achievementScript ach;
        int achievementCount = currentLevel.Count;
        int achievementIndex;

        int achLevel;
        getAchievementLevelAndIndex(SaveDataManager.data.achievementIndexList[level], out achLevel, out achievementIndex);
            
        //iterate over the following achievements, skipping the current one
        for(int i = 1; i < achievementCount; ++i)
        {
            ++achievementIndex;
            if(achievementIndex >= achievementCount)
            {
                achievementIndex -= achievementCount;
            }
            
            ach = currentLevel[achievementIndex];
            
            if(ach.getAchievementTag() != Tag.none && !CheckIfAchievementCompleted(ach.getAchievementID()))
            {
                return achievementIndex;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// The id itself is the key; CheckIfAchievementCompleted only tests that the key exists, so the
    /// stored value does not matter.
    /// </summary>
    public void SaveAchievementCompleted(string idx)
    {
        PlayerPrefs.SetInt(idx, 1);
    }
    
    public bool CheckIfAchievementCompleted(string idx)
    {
        return PlayerPrefs.HasKey(idx);
    }
}
