using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;

/// <summary>
/// The HUD's mission tracker: the running mission's title and its active entry, or, once a
/// mission has been reset, how to repeat it. Quest entries change in conversations, so it also
/// refreshes itself every half second.
/// </summary>
public class MissionTrackerUI : MonoBehaviour
{
	public GameObject panel;
	public Text title;
	public Text entry;

	void OnEnable()
	{
		InvokeRepeating("UpdateTracker", 0f, 0.5f);
	}

	void OnDisable()
	{
		CancelInvoke("UpdateTracker");
	}

	public void UpdateTracker()
	{
		MissionManager missions = MissionManager.Instance;
		Mission mission = missions.currentMission;
		if (mission != null && mission.IsActive)
		{
			title.text = FormattedText.Parse(mission.MissionTitle, DialogueManager.MasterDatabase.emphasisSettings).text;
			entry.text = ActiveEntry(mission.MissionName);
			panel.SetActive(true);
		}
		else if (!string.IsNullOrEmpty(missions.repeatMissionMessage))
		{
			title.text = string.Empty;
			entry.text = FormattedText.Parse(missions.repeatMissionMessage, DialogueManager.MasterDatabase.emphasisSettings).text;
			panel.SetActive(true);
		}
		else
		{
			panel.SetActive(false);
		}
	}

	string ActiveEntry(string quest)
	{
		int count = QuestLog.GetQuestEntryCount(quest);
		for (int i = 1; i <= count; i++)
		{
			if (QuestLog.GetQuestEntryState(quest, i) == QuestState.Active)
				return FormattedText.Parse(QuestLog.GetQuestEntry(quest, i), DialogueManager.MasterDatabase.emphasisSettings).text;
		}
		return string.Empty;
	}
}
