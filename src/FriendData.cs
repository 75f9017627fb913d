/*
 * Holds a friend's id, name, picture URL and per-level score and unlock maps, and works out from
 * those maps the furthest level the friend has reached.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendData{
	
	public string facebookId;
	public string name;
	public string pictureUrl;
	public Dictionary<string,int> scores = new Dictionary<string, int>();
	public Dictionary<string,bool> unlockedLevels = new Dictionary<string, bool>();

	public FriendData(string _facebookId, string _name, string _pictureUrl){
		facebookId = _facebookId;
		name = _name;
		pictureUrl = _pictureUrl;
	}

	public void SetScores(Dictionary<string, int> _scores){ scores = _scores; }


	public void SetUnLockedLevels(Dictionary<string, bool> _levels){ unlockedLevels = _levels; }

	public int GetHigherLevelId(){
		foreach (string key in scores.Keys){
			// The first four characters of a key are the zero-padded level id, so "0007_Score"
			// gives level 7.
			int level = int.Parse(key.Substring(0,4));
			if (scores[key] == 0){
				bool isSocialLock = DataManager.GetInstance().GetLevelById(level).SocialLock;
				// A zero-score level behind a social lock that is still locked is not reachable,
				// so the level before it counts, e.g. 7 gives 6.
				if (isSocialLock && unlockedLevels[level.ToString("0000")+"_Unlocked"] == false ){
					return level - 1;
				}
				return level > 1 ? level : 1;
			}
		}
		// Every level scored: the last one, as the scores hold every level in order.
		return Mathf.Max(scores.Count, 1);
	}
	
	public int GetLevelScore(int _levelId){
		// Level 12 gives the key "0012_Score"; a level with no entry reads as 0.
		string key = _levelId.ToString("0000")+"_Score";
		if (scores.ContainsKey(key)){ return scores[key]; }
		return 0;
	}
}
