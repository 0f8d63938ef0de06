using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

public class DialogueTests : GameTest
{
	// Lua calls MissionManager's registered StartMission; the boss conversation's conditions then read
	// the quest state it changed.
	[Fact]
	public void LuaCallsARegisteredFunctionWhoseChangeAConditionReads()
	{
		StartGame();
		Lua.Run("StartMission(\"Mission1\")");
		Assert.Equal("active", DialogueLua.GetQuestField("Mission1", "State").AsString);
		Host.Run(7);	// the mission's intro
		Type("move Stoner -10 0 10");
		Host.Run(0.5f);
		string screen = Type("tap ActionButton", "screen");
		Assert.Contains("Go get my stash", screen);
		Assert.DoesNotContain("took my stash", screen);
		NoErrors();
	}
}
