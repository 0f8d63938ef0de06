using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using PixelCrushers.DialogueSystem;

// Fighting, driving, dying: the HUD's touch controls, the characters' animator controller, the player's
// fists and feet, a rival to fight, a parked car, the respawn points and the hit effects.
public static partial class Scenes
{
	static RuntimeAnimatorController characterAnimator;

	// The controller of every character (player and NPCs). Layers: 0 moves and reactions, 1 wounded
	// (weighted by lost health), 2 fists, 3 guns, 4 melee weapons, 5 pointing the crew at a target.
	// Punches, kicks and swings are tagged "Attack"; NPC.GotHit counts melee only on layers 2 and 4.
	static RuntimeAnimatorController CharacterAnimator()
	{
		if (characterAnimator != null) return characterAnimator;
		var c = new RuntimeAnimatorController { name = "Character" };
		c.layerWeights = new List<float> { 1, 0, 0, 0, 0, 0 };
		c.Add("", 0, "Locomotion", "", 0).Add("IsHit", 0, "Hit", "Hit", 0.5f).Add("KnockDown", 0, "Down", "Down", 3);
		c.Add("PunchRight", 2, "PunchRight", "Attack", 0.4f).Add("PunchLeft", 2, "PunchLeft", "Attack", 0.4f);
		c.Add("Kick", 2, "Kick", "Attack", 0.6f).Add("Hook", 2, "Hook", "Attack", 0.5f);
		c.Add("Shoot", 3, "Shoot", "", 0.2f).Add("Reload", 3, "Reload", "", 1.5f);
		c.Add("Swing1", 4, "Swing1", "Attack", 0.6f).Add("Swing2", 4, "Swing2", "Attack", 0.6f);
		c.Add("PointAt", 5, "PointAt", "", 1);
		return characterAnimator = c;
	}

	// Hands and feet carry the unarmed hit boxes (WeaponUnarmed). The right fist sits where a jab lands.
	static void Limbs(GameObject character, Transform rightHand)
	{
		var refs = character.GetComponent<Body>().references;
		refs.head = Obj("Head", character.transform, 1.7f).transform;
		refs.rightHand = rightHand;
		rightHand.localPosition = new Vector3(0.25f, 1.3f, 0.55f);
		refs.leftHand = Obj("LeftHand", character.transform, 1.3f, -0.25f).transform;
		refs.leftHand.localPosition += new Vector3(0, 0, 0.05f);
		refs.leftFoot = Obj("LeftFoot", character.transform, 0.1f, -0.15f).transform;
		refs.rightFoot = Obj("RightFoot", character.transform, 0.1f, 0.15f).transform;
		character.GetComponent<Animator>().runtimeAnimatorController = CharacterAnimator();
	}

	static partial void BuildCombat()
	{
		var stoner = player.GetComponent<StonerController>();
		var input = managers.GetComponent<InputR>();
		var weapons = managers.GetComponent<WeaponInventory>();
		Limbs(player, player.GetComponent<Body>().references.rightHand);
		Object.FindObjectOfType<BelriDor.CameraManager>().target = player.transform;

		// ---- HUD: a stick to walk or steer, a pad to look around, the camera button; on foot attack and
		// weapon, in a car the pedals and the exit ----
		HudUI hud = ui.hudUI;
		T Touch<T>(string name, Transform parent, float y, float x, string label = null) where T : Component
		{
			var img = Img(name, parent, y);
			img.transform.localPosition = new Vector3(x, y, 0);
			if (label != null) Label("Label", img.transform, label);
			return img.gameObject.AddComponent<T>();
		}
		var stick = Touch<ETCJoystick>("Joystick", hud.transform, -350, -500);
		stick.onMove.AddListener(input.OnJoystickMove);
		stick.onMoveEnd.AddListener(input.OnJoystickEnd);
		var pad = Touch<ETCTouchPad>("TouchPad", hud.transform, 0, 300);
		pad.onMove.AddListener(input.OnTouchPadMove);
		pad.onMoveEnd.AddListener(input.OnTouchPadEnd);
		Btn("CAMERA", hud.transform, "CAMERA", managers.GetComponent<GameCamera>().ToggleCameraModes, 400, 550);

		hud.walkControls = Obj("WalkControls", hud.transform);
		var attack = Touch<ETCButton>("ATTACK", hud.walkControls.transform, -350, 550, "ATTACK");
		attack.onPressedValue.AddListener(v => stoner.AttackDown());
		attack.onUp.AddListener(stoner.AttackUp);
		var weapon = Btn("WEAPON", hud.walkControls.transform, "WEAPON", stoner.SwitchWeapon, -200, 550);
		weapons.weaponIcon = weapon.GetComponent<Image>();
		weapons.bulletCount = Label("Ammo", weapon.transform, "", -40);

		hud.carControls = Obj("CarControls", hud.transform);
		var gas = Touch<ETCButton>("GAS", hud.carControls.transform, -350, 550, "GAS");
		gas.onPressedValue.AddListener(input.OnAccelPressed);
		gas.onUp.AddListener(input.OnAccelEnd);
		var brake = Touch<ETCButton>("BRAKE", hud.carControls.transform, -350, 350, "BRAKE");
		brake.onPressedValue.AddListener(input.OnBrakePressed);
		brake.onUp.AddListener(input.OnBrakeEnd);
		Btn("EXIT CAR", hud.carControls.transform, "EXIT CAR", stoner.ExitCar, -200, 550);
		hud.carControls.SetActive(false);

		// ---- where the player comes back after dying: home, and the edge of Downtown (to the south) ----
		Transform Point(string name, Vector3 p) { var t = Obj(name).transform; t.position = p; return t; }
		managers.GetComponent<GameStateManager>().respawnPoints = new[] {
			Point("RespawnHome", new Vector3(0, 0, -2)), Point("RespawnDowntown", new Vector3(0, 0, -40)) };

		// ---- a Blood gangster hanging around near the start, fists up ----
		var thug = Obj("Thug");
		thug.transform.position = new Vector3(3, 0, 8);
		thug.transform.LookAt(Vector3.zero);
		Character(thug, 2.8f);
		Limbs(thug, Obj("RightHand", thug.transform).transform);
		var setup = thug.AddComponent<SetupBody>();
		setup.accessories = new GameObject[0];
		setup.weapon = weapons.weaponInventory[0].weaponPrefab;
		thug.AddComponent<Combat>();
		thug.AddComponent<OverrideActorName>().overrideName = "Thug";
		var rig = Obj("GangsterAI", thug.transform);
		rig.AddComponent<RAIN.Core.AIRig>();
		rig.AddComponent<RAIN.Entities.EntityRig>();
		var npc = thug.AddComponent<NPCGangster>();
		npc.aiType = NPC.AIType.GangsterAI;
		npc.selfInit = true;
		npc.settings = new NPCSettings { ownGangName = GanglandManager.GangName.BLOOD, isMale = true, health = 60, remainingHealth = 60, combat = 8, speed = 1.2f, fleeHealth = 20 };

		// ---- a parked car by the start; its door is the usable ----
		var car = Obj("Car");
		car.transform.position = new Vector3(5, 0, 2);
		car.AddComponent<Rigidbody>().isKinematic = true;
		var box = car.AddComponent<BoxCollider>();
		box.size = new Vector3(2, 1.5f, 4.5f); box.center = new Vector3(0, 0.75f, 0);
		car.AddComponent<MeshRenderer>();
		var acp = car.AddComponent<AwesomeCarPhysics>();
		acp.audioSource = car.AddComponent<AudioSource>();
		car.AddComponent<AwesomeCarAI>().enabled = false;
		car.AddComponent<AwesomeController>();
		car.AddComponent<DMM.DMMapIcon>().iconName = "car";
		var door = Obj("Door", car.transform, 0.75f, -1.2f);   // the driver's side, where StonerController lets the player out
		TriggerBox(door, new Vector3(0.4f, 1.5f, 1.5f));
		door.AddComponent<OverrideActorName>().overrideName = "CAR";
		var usable = door.AddComponent<Usable>();
		usable.type = Usable.Type.Car;
		usable.overrideName = "CAR";
		usable.maxUseDistance = 3;
		usable.useSprite = Sprite.Create("use_car");
		door.AddComponent<UsableCar>();

		// ---- hit effects: blood on bodies, holes in walls (ParticleManager spawns them from "fxPool") ----
		// Registered at once, so the camera's ParticleManager, woken before this part's objects, finds it.
		var fx = PoolManager.Pools.Create("fxPool");
		foreach (string name in new[] { "Blood2_1", "Blood2_2", "Blood2_3", "ConcreteHole", "MetalHole", "DirtHole" })
		{
			var prefab = Host.CreatePrefab(name);
			prefab.AddComponent<ParticleSystem>();
			fx._perPrefabPoolOptions.Add(new PrefabPool(prefab.transform) { preloadAmount = 2 });
		}
	}
}
