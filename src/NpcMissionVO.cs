/*
 * Holds the talk data for one mission dialog. Assigning userMission looks up the starting and
 * ending NPC rows, copies the mission's info and award text, and parses the opening and closing
 * talk strings into per-line text and face entries. Each parsed line becomes a one-entry
 * dictionary keyed true when the NPC speaks and false when the player speaks, with {user} replaced
 * by the player's name. The constructor does nothing, so the lists stay null until userMission is
 * set.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using LitJson;


public class NpcMissionVO
{
	public string[] talks;
	public Base_npc baseNpc;
    /// <summary>
    /// Index-aligned with talks and ListFaceDict. A line with neither prefix still adds an empty
    /// dictionary, so positions keep matching.
    /// </summary>
    public List<Dictionary<bool, string>> ListTalkDict;  //谈话内容
    public List<Dictionary<bool, string>> ListFaceDict;  //谈话脸部

    public List<Dictionary<bool, string>> ListFaceDictEnd;  //谈话结尾脸部
	public string[] talksEnd;
	public Base_npc baseNpcEnd;
    public List<Dictionary<bool, string>> ListTalkDictEnd;  //谈话结尾内容

	public string name = string.Empty;
	public string info = string.Empty;
	public string award = string.Empty;

	private User_mission _userMission;
	/// <summary>
	/// Every assignment reparses everything, so the fields reflect only the last mission set.
	/// Writing the backing field directly would skip the parse.
	/// </summary>
	public User_mission userMission {
		get {
			return _userMission;
		}
		set {
			_userMission = value;
			setMission ();
		}
	}

	void setMission()
	{

		// baseNpc.name is read right after, so the start lookup must find a row.
		baseNpc = Singleton.Instance.DBH.SelectFirstDB<Base_npc> ("base_npc", "nid="+_userMission.BaseMission.npc, string.Empty);
		baseNpcEnd = Singleton.Instance.DBH.SelectFirstDB<Base_npc> ("base_npc", "nid="+_userMission.BaseMission.npcEnd, string.Empty);
		name = baseNpc.name;
		info = _userMission.BaseMission.info;
		award = _userMission.BaseMission.award;
	    ListTalkDict = new List<Dictionary<bool, string>>();
        ListFaceDict = new List<Dictionary<bool, string>>();
        // Lines are separated by '|', and each line may take the form face#text. Example:
        // "f2#{npc}Hi {user}" gives face "_2" and text "Hi " followed by the player's name, both
        // under key true.
        string[] oldArr = _userMission.BaseMission.talk.ToArray('|', true, false);
	    for (int i = 0; i < oldArr.Length; i++)
	    {
            Dictionary<bool, string> dic = new Dictionary<bool, string>();
            Dictionary<bool, string> dic2 = new Dictionary<bool, string>();
            string[] talkArr = oldArr[i].ToArray('#', true, false);
            string talkFace = string.Empty;
            string talkText = string.Empty;
            if (talkArr.Length > 1)
            {
                talkText = talkArr[1];
                // The face uses the second character of the part before '#', so that part needs at
                // least two characters. Lines without '#' keep an empty face.
                talkFace = "_"+talkArr[0].Substring(1, 1);
            }
            else
            {
                talkText = talkArr[0];
            }
            // The text is checked for a "{npc}" or "{me}" prefix; shorter text matches neither.
            if (talkText.StartsWith("{npc}", StringComparison.Ordinal)) //npc
            {
                // Removes the five-character {npc} prefix; the {me} branch below removes four.
                talkText = talkText.Substring(5, talkText.Length - 5);
                talkText = talkText.Replace("{user}", DataPort.user.data.name);

                dic.Add(true, talkText);
                dic2.Add(true, talkFace);
            }
            else if (talkText.StartsWith("{me}", StringComparison.Ordinal)) //me
            {
                talkText = talkText.Substring(4, talkText.Length - 4);
                talkText = talkText.Replace("{user}", DataPort.user.data.name);

                dic.Add(false, talkText);
                dic2.Add(false, talkFace);
            }

            ListTalkDict.Add(dic);
            ListFaceDict.Add(dic2);
	    }
	    // talks holds a copy of the raw split lines, while talksEnd below holds the split array
	    // itself.
	    talks = oldArr.Clone() as string[];

        ListTalkDictEnd = new List<Dictionary<bool, string>>();
        ListFaceDictEnd = new List<Dictionary<bool, string>>();
	    // The closing talk is parsed by the same rules into the End lists.
	    string[] newArr = _userMission.BaseMission.talkEnd.ToArray('|', true, false);
        for (int i = 0; i < newArr.Length; i++)
        {
            Dictionary<bool, string> dic = new Dictionary<bool, string>();
            Dictionary<bool, string> dic2 = new Dictionary<bool, string>();
            string[] talkArr = newArr[i].ToArray('#', true, false);
            string talkFace = string.Empty;
            string talkText = string.Empty;
            if (talkArr.Length > 1)
            {
                talkText = talkArr[1];
                talkFace = "_" + talkArr[0].Substring(1, 1);
            }
            else
            {
                talkText = talkArr[0];
            }
            if (talkText.StartsWith("{npc}", StringComparison.Ordinal)) //npc
            {
                talkText = talkText.Substring(5, talkText.Length - 5);
                talkText = talkText.Replace("{user}", DataPort.user.data.name);

                dic.Add(true, talkText);
                dic2.Add(true, talkFace);
            }
            else if (talkText.StartsWith("{me}", StringComparison.Ordinal)) //me
            {
                talkText = talkText.Substring(4, talkText.Length - 4);
                talkText = talkText.Replace("{user}", DataPort.user.data.name);

                dic.Add(false, talkText);
                dic2.Add(false, talkFace);
            }

            ListTalkDictEnd.Add(dic);
            ListFaceDictEnd.Add(dic2);
        }
        talksEnd = newArr;
	}

	public NpcMissionVO()
	{

	}
}
