/*
 * Plays the missions through the bosses' conversations. The helpers walk to the Pothead, start
 * "Mission1", sit through its fly-over intro and collect the stash. The tests then complete, fail
 * or repeat the mission and check the quest log, level, weed and what a restart keeps. The second
 * mission needs a save with the first one done. The last test boots without StartGame, so the
 * opening cutscene plays once and is then marked as seen.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

public class MissionsTests : GameTest
{
	// A launch as the save has it (StartGame marks the cutscene seen).
	static void Boot()
	{
		// Without StartGame's IntroShown preference, loading the game scene runs the opening
		// cutscene.
		Host.LoadScene(0);
		Host.LoadScene(1);
		Host.Run(0.5f);
	}

	// Walks up to the boss and uses him with the HUD's action button.
	static string TalkToPothead()
	{
		Type("move Stoner -10 0 10");
		Host.Run(0.5f);
		return Type("tap ActionButton", "screen");
	}

	// Starts "Mission1" with the boss, watches its intro, then picks up the stash at the warehouse.
	static void StartAndFindTheStash()
	{
		Assert.Contains("took my stash", TalkToPothead());
		Type("tap Response1");
		Assert.True(QuestLog.IsQuestActive("Mission1"));
		// One second in, the banner is up and the camera flies 8 to 25 units above the warehouse.
		Host.Run(1);
		Assert.Contains("FIND THE STASH", Host.ScreenText());
		Assert.InRange(Camera.main.transform.position.y, 8, 25);	// flying over the warehouse
		// By seven seconds the intro is over: the camera manager is back and the tracker shows the
		// mission's title and entry.
		Host.Run(6);
		Assert.True(BelriDor.CameraManager.Instance.enabled);
		string screen = Host.ScreenText();
		Assert.DoesNotContain("FIND THE STASH", screen);
		Assert.Contains("Find the Stash", screen);
		Assert.Contains("Get the Pothead's stash back from the old warehouse", screen);
		// The warehouse triggers the stash conversation; Response1 takes the stash (+20 g) and
		// moves the tracker to the next entry.
		Type("move Stoner 40 0 -40");
		Host.Run(1);
		Assert.Contains("Got the stash", Host.ScreenText());
		Type("tap Response1");
		Host.Run(1);
		Assert.Contains("Take the stash to the Pothead", Host.ScreenText());
	}

	static void AssertEntries(QuestState first, QuestState second)
	{
		Assert.Equal(first, QuestLog.GetQuestEntryState("Mission1", 1));
		Assert.Equal(second, QuestLog.GetQuestEntryState("Mission1", 2));
	}

	[Fact]
	public void MissionFromItsBossIsTrackedCompletedAndSavedOnce()
	{
		StartGame();
		Assert.Equal(0, WL.Instance.Level);
		StartAndFindTheStash();
		Assert.Equal(20, WL.Instance.Weed);
		TalkToPothead();
		Type("tap Response1");
		Assert.Contains("Mission Complete: Find the Stash", Host.ScreenText());
		// Completing the first mission raises level 0 to 1.
		Assert.Equal(1, WL.Instance.Level);
		Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Mission1"));
		AssertEntries(QuestState.Success, QuestState.Success);
		Host.Run(1);
		Assert.DoesNotContain("Take the stash", Host.ScreenText());
		NoErrors();

		Restart();
		Assert.Equal(1, WL.Instance.Level);
		Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Mission1"));
		AssertEntries(QuestState.Success, QuestState.Success);
		Assert.Contains("Thanks again", TalkToPothead());
		// Starting a finished mission again creates no Mission object and leaves it at Success.
		Lua.Run("StartMission(\"Mission1\")");
		Assert.Null(Object.FindObjectOfType<Mission>());
		Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Mission1"));
		NoErrors();
	}

	[Fact]
	public void FailedMissionResetsToItsFirstEntryAndRestoresTheWeed()
	{
		StartGame();
		WL.Instance.Weed = 5;
		StartAndFindTheStash();
		// 5 g held plus the 20 g stash makes 25 g.
		Assert.Equal(25, WL.Instance.Weed);
		AssertEntries(QuestState.Success, QuestState.Active);
		TalkToPothead();
		Type("tap Response2");
		Assert.Contains("\"Find the Stash\" Mission Failed! Nobody rips off the Pothead.", Host.ScreenText());
		Type("tap RESPAWN");
		Host.Run(1);
		// RESPAWN unassigns the quest, makes entry 1 active again and takes back the 20 g, so the
		// 5 g held before remain.
		Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Mission1"));
		AssertEntries(QuestState.Active, QuestState.Unassigned);
		Assert.Equal(5, WL.Instance.Weed);
		Assert.Null(Object.FindObjectOfType<Mission>());
		Assert.Contains("Talk to Pothead to repeat \"Find the Stash\"", Host.ScreenText());
		Assert.Equal(0, WL.Instance.Level);
		Assert.Contains("took my stash", TalkToPothead());
		NoErrors();
	}

	// From a save that finished mission 1: Smokey's "Mission2" runs each trigger helper and raises the level to 2.
	[Fact]
	public void SecondMissionsHelpersActAndItsSuccessGrowsWeed()
	{
		StartGame();
		StartAndFindTheStash();
		TalkToPothead();
		Type("tap Response1");
		Restart();
		// With mission 1 saved as done, Smokey at -20, 18 offers "Mission2".
		Assert.Contains("Crips jumped my runner", Type("move Stoner -20 0 18", "wait 0.5", "tap ActionButton", "screen"));
		Type("tap Response1", "wait 0.5");
		Assert.True(QuestLog.IsQuestActive("Mission2"));
		Assert.Null(GameObject.Find("PoliceTape"));
		Assert.Null(GameObject.Find("Washers"));
		Assert.Equal(3, Object.FindObjectsOfType<BoxCollider>().Count(b => b.name == "Crate(Clone)"));
		var lilD = GameObject.Find("Lil D").GetComponent<NPC>();
		Host.Run(3);
		Assert.Equal(97, lilD.Health);

		// The Crip Thug only spawns once the player nears -40, 42.
		Assert.Null(GameObject.Find("Crip Thug"));
		Type("move Stoner -40 0 42", "wait 0.5");
		var crip = GameObject.Find("Crip Thug").GetComponent<NPCGangster>();
		Assert.Contains("They got me good", Type("tap ActionButton", "screen"));
		Type("tap Response1", "wait 0.5");
		// Freeing Lil D moves him to -24, 0, 24 and removes his map icon. Smokey gets the mission
		// icon and the safe house's icon turns on.
		Assert.Equal(new Vector3(-24, 0, 24), lilD.transform.position);
		Assert.Null(lilD.GetComponent<DMM.DMMapIcon>());
		Assert.Equal("mission", GameObject.Find("Smokey").GetComponent<DMM.DMMapIcon>().icon.name);
		Assert.True(GameObject.Find("SafeHouse").GetComponent<DMM.DMMapIcon>().enabled);
		Assert.Equal(GanglandManager.GangName.CRIP, crip.settings.ownGangName);

		// Back at Smokey, the thug joins the MISSION gang and attacks the player.
		Type("move Stoner -20 0 18", "wait 0.5");
		Assert.Equal(GanglandManager.GangName.MISSION, crip.settings.ownGangName);
		Assert.Equal(NPCGangster.FollowType.Attack, crip.type);
		Assert.Equal(Manager.Instance.stoner.gameObject, crip.followTarget);
		Type("tap ActionButton", "tap Response1");
		Assert.Contains("Mission Complete: Get Lil D Out", Host.ScreenText());
		// Level 2 is what makes the weed plant appear after the next restart.
		Assert.Equal(2, WL.Instance.Level);
		Restart();
		Host.Run(1);
		Assert.NotNull(Object.FindObjectOfType<WeedPlant>());
		NoErrors();
	}

	[Fact]
	public void OpeningCutsceneRunsToTheEndOnceAndNotOnTheNextLaunch()
	{
		Boot();
		Assert.NotNull(Object.FindObjectOfType<IntroSequence>());
		Assert.DoesNotContain("$0", Host.ScreenText());
		// At 20 s the credits show and IntroShown is still 0.
		Host.Run(20);
		Assert.Contains("IN ASSOCIATION WITH", Host.ScreenText());
		Assert.Equal(0, ASS.Instance.GetInt("IntroShown"));
		// By 50 s the cutscene has removed itself and saved IntroShown as 1. The cars, the camera
		// and the HUD's cash are back.
		Host.Run(30);
		Assert.Null(Object.FindObjectOfType<IntroSequence>());
		Assert.Equal(1, ASS.Instance.GetInt("IntroShown"));
		Assert.True(Object.FindObjectOfType<CarManager>().enabled);
		Assert.True(Object.FindObjectOfType<BelriDor.CameraManager>().enabled);
		Assert.Contains("$0", Host.ScreenText());
		// The city's spawners start as the cutscene switches their root back on.
		Host.Run(30);
		var pedestrians = CustomerManager.Instance.spawner;
		// The pedestrian pool fills to the lower of two limits, the spawner's and the quality
		// tier's; for example, 10 and 6 need at least 6.
		Assert.True(pedestrians.npcPool.Count >= Mathf.Min(pedestrians.maxActiveNPC, QualityManager.Instance.CurrentQuality.npcMaxCount));
		Assert.Equal(4, PathologicalGames.PoolManager.Pools["CholloSpawner"].Count);
		NoErrors();

		// Reset keeps the save, so this launch must skip the cutscene and its helper.
		Host.Reset();
		Boot();
		Assert.Null(Object.FindObjectOfType<IntroSequence>());
		Assert.Null(Object.FindObjectOfType<IntroHelper>());
		Assert.Contains("$0", Host.ScreenText());
		NoErrors();
	}
}
