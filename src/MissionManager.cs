/*
 * Links the Dialogue System's quest log and Lua variables to the game's level and mission objects.
 * On start it restores quest state from the string saved under "Missions", instantiates level
 * prefabs near the player's level, resets any quests left active, and saves again. While the
 * component is enabled, Lua can call StartMission, FinishMission and FailMission. A started
 * mission reports back through OnMissionStarted, and level-up events move the window of
 * instantiated levels.
 */
using UnityEngine;
using dalreno;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
public class MissionManager : Singleton<MissionManager> {
	public Mission currentMission;
	/// <summary>
	/// Level whose mission list supplied the current mission, used when a reset recreates that
	/// level.
	/// </summary>
	private LevelInfo currentMissionLevel;
	[HideInInspector]
	public string repeatMissionMessage, bossName;
	public List<LevelInfo> levelList = new List<LevelInfo>();
	/// <summary>
	/// Instantiated levels keyed by level number; InitLevel skips any number already present.
	/// </summary>
	public Dictionary<int, LevelInfo> activeLevels = new Dictionary<int, LevelInfo>();
	void Start() {
		// Quest state must be restored before MissionReset reads the active quests.
		PersistentDataManager.ApplySaveData(ASS.Instance.GetString("Missions"));
		LoadLevels();
		MissionReset();
		OnSave();
	}
	public void OnSave() {
		ASS.Instance.SetString("Missions", PersistentDataManager.GetSaveData());
	}
	void OnEnable() {
		WL.Instance.onLevelUp += OnLevelUp;
		Lua.RegisterFunction("StartMission", this, typeof(MissionManager).GetMethod("StartMission"));
		Lua.RegisterFunction("FinishMission", this, typeof(MissionManager).GetMethod("FinishMission"));
		Lua.RegisterFunction("FailMission", this, typeof(MissionManager).GetMethod("FailMission"));
	}
	void OnDisable() {
		WL.Instance.onLevelUp -= OnLevelUp;
		Lua.UnregisterFunction("StartMission");
		Lua.UnregisterFunction("FinishMission");
		Lua.UnregisterFunction("FailMission");
	}
	void LoadLevels() {
		var currLevel = WL.Instance.Level;
		foreach (var item in levelList) {
			// Keeps levels within one of the current level, so at level 5 that means levels 4, 5
			// and 6.
			if(item.level <= currLevel+1 && item.level >= currLevel-1)
				InitLevel(item.level);
		}
	}
	void OnLevelUp(int newLevel) {
		// Prepares the next level ahead, then drops at most one level below newLevel-1, because
		// the loop stops after the first removal.
		InitLevel(newLevel+1);
		foreach (var item in activeLevels) {
			if(item.Key < newLevel-1){
				activeLevels.Remove(item.Key);
				Destroy(item.Value.gameObject);
				break;
			}
		}
	}
	void InitLevel(int no) {
		foreach (var item in levelList) {
			if(item.level == no)
				if(!activeLevels.ContainsKey(no)){
					GameObject go = GameObject.Instantiate(item.gameObject);
					go.name = item.name;
					go.transform.SetParent(transform);
					go.SetActive(true);
					// Only the first matching prefab is instantiated.
					return;
				}
		}
	}
	public void MissionReset() {
		string[] quests = QuestLog.GetAllQuests(QuestState.Active);
		// Any quest still active, for example after quitting mid-mission, goes back to unassigned
		// with only its first entry active so it can start over.
		for (int i = 0; i < quests.Length; i++) {
			QuestLog.SetQuestState(quests[i], QuestState.Unassigned);
			int limit = QuestLog.GetQuestEntryCount(quests[i]);
			for (int j = 1; j <= limit; j++) {
				if(j == 1)
					QuestLog.SetQuestEntryState(quests[i],j,QuestState.Active);
				else
					QuestLog.SetQuestEntryState(quests[i],j,QuestState.Unassigned);
			}
		}
		if(quests.Length > 0) {
			// Restores the weed count that MissionValueInit saved, if the mission asked for that.
			if(DialogueLua.GetVariable("ResetVariables").AsBool) {
				WL.Instance.Weed = DialogueLua.GetVariable("WeedBalance").AsInt; 
			}
		}
		if(currentMission != null){
			// Either rebuilds the mission's whole level or destroys only the mission object.
			if (currentMission.onResetRecreateLevel && currentMissionLevel != null) {
				LevelInfo oldLevel = currentMissionLevel;
				int no = oldLevel.level;
				activeLevels.Remove(no);
				Destroy(oldLevel.gameObject);
				InitLevel(no);
			} else {
				Destroy (currentMission.gameObject);
			}
			currentMission = null;
		}
		UI.Instance.UpdateTracker();
	}
	
	public void MissionValueInit() {
		DialogueLua.SetVariable("WeedSold", 0);
		DialogueLua.SetVariable("CashMade", 0);
		DialogueLua.SetVariable("CustomersServed", 0);
		DialogueLua.SetVariable("SpecialServed", 0);
		DialogueLua.SetVariable("TimeLeft", 0);
		DialogueLua.SetVariable("ItemsCollected", 0);
		DialogueLua.SetVariable("GangstersKilled", 0);
		// bool
		DialogueLua.SetVariable("ResetVariables", currentMission.resetVariables);
		// save value
		DialogueLua.SetVariable("WeedBalance", WL.Instance.Weed);
		DialogueLua.SetVariable("CashBalance", WL.Instance.Cash);
		DialogueLua.SetVariable("IceBalance", WL.Instance.Ice);
		DialogueLua.SetVariable("Item", string.Empty);
	}
	public void StartMission(string missionName) {
		// Only one quest may be active at a time, and a mission that has succeeded never starts
		// again.
		if(QuestLog.GetAllQuests(QuestState.Active).Length > 0 || QuestLog.GetQuestState(missionName) == QuestState.Success)
			return;
		foreach (var entry in activeLevels) {
			print ("item "+entry.Key+" "+entry.Value);
			LevelInfo levelInfo = entry.Value;
			foreach (var item in levelInfo.missions) {
				if(item.MissionName == missionName){
					currentMissionLevel = levelInfo;
					GameObject go = GameObject.Instantiate(item.gameObject);
					go.name = item.name;
					go.transform.SetAsFirstSibling();
					go.SetActive(true);
					repeatMissionMessage = "Talk to "+bossName+" to repeat\n\""+item.MissionTitle+"\"";
					break;
				}
			}
		}
		Manager.Instance.stoner.gameObject.SendMessage("SavePosition");
		OnSave();
	}

	public void FinishMission(string missionName) {
		// The running mission finishes itself; otherwise the quest is marked successful directly.
		if(currentMission != null && currentMission.MissionName == missionName){
			currentMission.SetSuccess();
			repeatMissionMessage = null;
		} else {
			QuestLog.SetQuestState(missionName,QuestState.Success);
		}
		// save position on mission success
		Manager.Instance.stoner.gameObject.SendMessage("SavePosition");
	}

	public void FailMission() {
		if(currentMission != null){
			DialogueManager.StopConversation();
			GameStateManager.Instance.GameOver();
		}
	}

	public void OnMissionStarted(Mission mission) {
		currentMission = mission;
	}

	public void SkipMission() {
		if(currentMission != null){
			// Success is set before OnFail runs and before the quest state is reset.
			currentMission.SetSuccess();
			currentMission.OnFail();
			MissionReset();
			repeatMissionMessage = null;
		}
	}

	public void ResetMission() {
		if(currentMission != null){
			currentMission.OnFail();
			MissionReset();
		}
	}

}
