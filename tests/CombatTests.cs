using DarkTonic.MasterAudio;
using PathologicalGames;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;
using Gangs = GanglandManager.GangName;

// The player's fists and gun, dying and coming back, and the car.
public class CombatTests : GameTest
{
	NPCPlayer me;
	NPCGangster thug;

	void Start()
	{
		StartGame();
		me = Manager.Instance.stoner.PlayerNPC;
		thug = GameObject.Find("Thug").GetComponent<NPCGangster>();
	}

	void Until(System.Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++) Host.Step();
		Assert.True(done());
	}

	[Fact]
	public void ShootingSpendsTheMagazineReloadsFromTheReserveAndKills()
	{
		Start();
		QualityManager.Instance.SetQualityTo(1);   // hit effects show from the middle tier up
		WeaponInventory.Instance.AddWeapon("Pistol", 1, 24);
		Type("tap WEAPON");
		var gun = (WeaponGunBase)me.weapon;
		Assert.Equal("Pistol(Clone)", gun.name);
		Assert.Contains("24 - 0", Host.ScreenText());

		// 30 m down the muzzle's line: past the pistol's optimal 15 m, so a 30 damage round does about 15.
		Type("move Thug 0.3 0 31.3");
		// A passer-by near the shot runs.
		var passerBy = Object.Instantiate(Object.FindObjectOfType<SpawnerManager>().npcs[0], new Vector3(3, 0, -3), Quaternion.identity).GetComponent<NPC>();
		Host.Step();
		Type("press ATTACK");
		Until(() => gun.remainingInMagazine == 12);   // the empty magazine reloads first
		Assert.True(passerBy.aiRig.AI.WorkingMemory.GetItem<bool>("flee"));
		Assert.Equal(12, gun.remainingBullets);
		Assert.Equal(60, thug.Health);
		Until(() => gun.remainingInMagazine == 11);
		Type("release ATTACK");
		Host.Run(0.5f);
		Assert.InRange(60 - thug.Health, 14.5f, 15.1f);
		Assert.Equal(1, PoolManager.Pools["fxPool"].Count);   // blood where it hit
		Assert.Equal(11, gun.remainingInMagazine);

		// Four more rounds: 60 health is gone at 0 and dead below it.
		Type("press ATTACK");
		Until(() => thug.IsDead);
		Type("release ATTACK");
		Assert.Equal(7, gun.remainingInMagazine);
		Assert.Contains("12 - 7", Host.ScreenText());
		Assert.Equal(1, DialogueLua.GetVariable("GangstersKilled").AsInt);

		// The body is taken away once the player is far enough.
		Type("move Stoner 0 0 100");
		Host.Run(1);
		Assert.True(thug == null);
		NoErrors();
	}

	[Fact]
	public void APunchLandsOnlyDuringAnAttackState()
	{
		Start();
		Type("move Thug 0 0 3");
		Host.Step();
		Assert.Same(thug, me.CurrentTarget);   // in front and near: the fists turn to it
		Type("press ATTACK");
		Host.Step();
		Type("release ATTACK");
		// The punch is over after 0.4 s; the fists stay out until 0.5 s. Touching the thug then does nothing.
		Host.Run(0.42f);
		Assert.False(me.anim.GetCurrentAnimatorStateInfo(2).IsTag("Attack"));
		Type("move Thug 0 0 0.95");
		Host.Step();
		Assert.Equal(60, thug.Health);
		Host.Run(0.5f);

		Type("press ATTACK");
		Host.Run(0.1f);
		Type("release ATTACK");
		Assert.Equal(60 - me.settings.combat, thug.Health);
		Assert.Contains("punchHit", MasterAudio.PlayedSounds);
		Assert.True(thug.anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"));
		Assert.Same(me, thug.attacker);

		// The plain outfit wears no gang's colours, so the Bloods hold no grudge; in Crip colours they do.
		var bloods = GanglandManager.Instance.GetGangInfo(Gangs.BLOOD).rivalDic;
		Assert.False(bloods.ContainsKey(Gangs.NONE));
		Lua.Run("SetGang(\"CRIP\")");
		Host.Run(0.5f);
		Type("press ATTACK");
		Host.Run(0.1f);
		Type("release ATTACK");
		Assert.Equal(60 - 2 * me.settings.combat, thug.Health);
		Assert.Equal(1.21f, bloods[Gangs.CRIP].Hatred, 3);
		NoErrors();
	}

	// Inside Downtown and a dealer's zone every swing of the fists and feet (combat above 10 kicks) lands.
	[Fact]
	public void PunchesAndKicksLandInsideTriggerZones()
	{
		Start();
		me.settings.combat = 11;
		foreach (var (x, z) in new[] { (0, -100), (20, 17) })
		{
			float health = thug.Health;
			for (int i = 0; i < 2; i++)
			{
				Type($"move Stoner {x} 0 {z}", $"move Thug {x} 0 {z + 0.5f}", "press ATTACK");
				Host.Run(0.1f);
				Type("release ATTACK");
				Host.Run(0.6f);
			}
			Assert.Equal(health - 22, thug.Health);
		}
		NoErrors();
	}

	[Fact]
	public void ThePlayerDiesFallingOrHurtAndRespawnsWhole()
	{
		Start();
		Type("move Stoner 0 -20 0");
		Host.Run(9);
		Assert.False(me.IsDead);
		Host.Run(2);
		Assert.True(me.IsDead);
		string screen = Host.ScreenText();
		Assert.Contains("You got wasted!", screen);
		Assert.DoesNotContain("ATTACK", screen);
		Assert.True(Camera.main.GetComponent<Colorful.BleachBypass>().enabled);

		Type("tap RESPAWN");
		Host.Run(1);
		Assert.False(me.IsDead);
		Assert.Equal(me.settings.health, me.Health);
		Assert.Equal(new Vector3(0, 0, -2), me.transform.position);
		Assert.Equal("100", UI.Instance.infoUI.healthText.text);
		Assert.Contains("ATTACK", Host.ScreenText());
		Assert.DoesNotContain("You got wasted!", Host.ScreenText());

		// Shot dead by the thug near Downtown after a mission succeeded: no mission failed, back at the
		// nearest point, with the police off the player's back.
		Lua.Run("StartMission(\"Mission1\")");
		Lua.Run("FinishMission(\"Mission1\")");
		Type("move Stoner 0 0 -35");
		GanglandManager.Instance.GetGangInfo(Gangs.POLICE).IncreaseHeat();
		me.GotShot(thug, me.transform.position, 150);
		Host.Step();
		Assert.True(GameStateManager.Instance.gameOver);
		GameStateManager.Instance.GameOver();   // a failing mission calls again: nothing more happens
		Assert.Contains("You got wasted!", Host.ScreenText());
		Type("tap RESPAWN");
		Host.Step();
		Assert.Equal(new Vector3(0, 0, -40), me.transform.position);
		Assert.Equal(0f, GanglandManager.Instance.GetGangInfo(Gangs.POLICE).rivalDic[Gangs.PLAYER].Hatred);
		Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Mission1"));
		NoErrors();
	}

	[Fact]
	public void TheCarIsEnteredDrivenIntoSomeoneAndLeft()
	{
		Start();
		var car = GameObject.Find("Car").GetComponent<AwesomeController>();
		var camera = BelriDor.CameraManager.Instance.GetCameraMode().Configuration;
		// Walks right with the stick (4 m/s at the start's skills) up to the car's door.
		Type("tap CAMERA", "drag Joystick 1 0");
		Host.Run(0.5f);
		Type("release Joystick");
		Assert.InRange(me.transform.position.x, 1.9f, 2.1f);
		Host.Step();
		Type("tap ActionButton");
		Assert.Equal(InputR.Mode.Driving, InputR.Instance.mode);
		Assert.True(car.acp.playerControlled);
		Assert.Equal("DistantCar", camera.GetCurrentMode());
		string screen = Host.ScreenText();
		Assert.Contains("EXIT CAR", screen);
		Assert.DoesNotContain("ATTACK", screen);

		// Into the thug at 20 m/s: knocked down and hurt.
		Type("move Thug 5 0 12", "press GAS");
		Host.Run(1);
		Type("release GAS");
		Assert.True(car.transform.position.z > 15);
		Assert.Equal(me.transform.position, car.transform.position);
		Assert.InRange(Vector3.Distance(Camera.main.transform.position, car.transform.position), 2.2f, 2.3f);   // 2 m behind, 1 m up
		Assert.True(thug.anim.GetCurrentAnimatorStateInfo(0).IsTag("Down"));
		Assert.True(thug.aiRig.AI.WorkingMemory.GetItem<bool>("down"));   // its AI knows, while the animator is down
		Assert.Equal(40, thug.Health);

		Type("tap EXIT CAR");
		Assert.Equal(InputR.Mode.Walking, InputR.Instance.mode);
		Assert.Equal(PlayerInput.ControlMode.PlayerControlledThirdPerson, Manager.Instance.stoner.input.mode);
		Assert.False(car.acp.playerControlled);
		Assert.Equal("Distant", camera.GetCurrentMode());
		Assert.Equal(car.transform.TransformPoint(new Vector3(-2.5f, 0, 0)), me.transform.position);
		Assert.Contains("ATTACK", Host.ScreenText());

		// The camera follows the player again and takes the Top view's field of view.
		Type("tap CAMERA");
		Host.Step();
		Assert.Equal(40, Camera.main.fieldOfView);
		Assert.InRange(Vector3.Distance(Camera.main.transform.position, me.transform.position), 2.2f, 2.3f);
		NoErrors();
	}
}
