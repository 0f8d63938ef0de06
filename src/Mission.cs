using PixelCrushers.DialogueSystem;
using UnityEngine;

public class Mission : MonoBehaviour
{

    public bool resetVariables;     // need this in the event player is killed so loads closest spawn point
    public bool onResetRecreateLevel;       // select if this level should re-create the level on player death
    public string missionMusic;             // this is the background music that plays when this mission is active

    public int setLevelNumber;      // this sets the player's level after completion (only when greater than zero)

    [Header("ON MISSION FAIL")]
    [TextArea]
    public string sequence;         // this is the name of a sequence to run when the player fails
    
    [TextArea]
    public string lua;              // this is the name of a lua script to run when the player fails

    /// <summary>
    /// Each activation marks the quest active and adds one to both the "MF_" counter and the
    /// quest's Fails field, so FailCount grows on every start.
    /// </summary>
    void OnEnable()
    {
        // fire the mission started event
        MissionManager.Instance.OnMissionStarted(this);
        // set the mission as active
        QuestLog.SetQuestState(MissionName, QuestState.Active);
        MissionManager.Instance.MissionValueInit();

        ASS.Instance.SetInt("MF_" + MissionName, ASS.Instance.GetInt("MF_" + MissionName, 0) + 1);
        DialogueLua.SetQuestField(MissionName, "Fails", DialogueLua.GetQuestField(MissionName, "Fails").AsInt + 1);
    }

    public void SetSuccess()
    {
        // only if it is not already successful
        if (QuestLog.GetQuestState(MissionName) != QuestState.Success)
        {
            QuestLog.SetQuestState(MissionName, QuestState.Success);

            // set all entries in the quest as successful
            int entryCount = QuestLog.GetQuestEntryCount(MissionName);
            for (int i = 1; i <= entryCount; ++i)
            {
                QuestLog.SetQuestEntryState(MissionName, i, QuestState.Success);
            }

            // generate the success message
            DialogueManager.ShowAlert("Mission Complete: " + DialogueLua.GetQuestField(MissionName, "Title").AsString, 5f);
            AudioManager.Instance.PlayMissionOver(true);
            // A setLevelNumber of zero or less leaves the player's level unchanged.
            if (setLevelNumber > 0) WL.Instance.Level = setLevelNumber;
            MissionManager.Instance.OnSave();
        }
    }

    public void OnFail()
    {
      // Null or empty strings are skipped. The Lua script runs before the sequence.
      if (lua != null && lua.Length > 0) { Lua.Run(lua); }
      if (sequence != null && sequence.Length > 0) { DialogueManager.PlaySequence(sequence); }
    }

    public void SetUnassigned()
    {
        // set the quest as unassigned
        QuestLog.SetQuestState(MissionName, QuestState.Unassigned);

        // set the first entry as active and the remaining entries as unassigned
        int entryCount = QuestLog.GetQuestEntryCount(MissionName);
        for (int i = 1; i <= entryCount; ++i)
        {
            if (i == 1)
            {
                QuestLog.SetQuestEntryState(MissionName, i, QuestState.Active);
            }
            else
            {
                QuestLog.SetQuestEntryState(MissionName, i, QuestState.Unassigned);
            }
        }
        MissionManager.Instance.OnSave();
    }

    public bool IsActive { get { return QuestLog.IsQuestActive(MissionName); } }
    /// <summary>
    /// The quest is looked up by the GameObject's name, so renaming the object points this mission
    /// at a different quest.
    /// </summary>
    public string MissionName { get { return this.name; } }
    public string MissionTitle { get { return DialogueLua.GetQuestField(MissionName, "Title").AsString; } }
    public string FailMessage { get
        {
            var title = DialogueLua.GetQuestField(MissionName, "Title").AsString;
            // Emphasis markup is stripped from the title so it does not appear as raw text in the
            // failure message.
            var strippedTitle = FormattedText.Parse(title, DialogueManager.MasterDatabase.emphasisSettings).text;
            return "\"" + strippedTitle + "\" Mission Failed! " + DialogueLua.GetQuestField(MissionName, "Failure_Description").AsString;
        }
    }
    public int FailCount { get { return DialogueLua.GetQuestField(MissionName, "Fails").AsInt; } }
}
