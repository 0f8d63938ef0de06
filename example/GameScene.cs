/*
 * Builds the game scene in code, in one fixed order. The canvas and dialogue manager come first,
 * then the managers, camera, player and UI, then IntroHelper, then each partial Build part. The
 * static fields carry what later steps read, so the order matters. MainCamera and Player look up
 * components that Managers created. GameUI finds the camera system, the map and the dialogue UI
 * made before it. Settings is separate: it builds the title scene's GameSettings and is not called
 * from Game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using PixelCrushers.DialogueSystem;

// Scene 1, the game: the managers, the main camera, the player and the UI, with the inspector values
// the scene asset would hold.
public static partial class Scenes
{
	// What the parts of the game scene share while it is built.
	static Transform canvas;
	/// <summary>
	/// Game sets these before the Build parts run, and the parts read them. For example,
	/// BuildCombat takes the player's StonerController and the managers' InputR.
	/// </summary>
	static GameObject managers, player;
	static UI ui;
	static MainUI mainUI;

	public static void Game()
	{
		canvas = Canvas("UI Canvas");
		// This must run before GameUI, whose last step finds the UnityUIDialogueUI this creates.
		BuildDialogueManager(canvas);
		// Managers comes before MainCamera and Player because both use FindObjectOfType on
		// components added there: QualityManager and OutfitInventory.
		managers = Managers();
		MainCamera();
		player = Player(new Vector3(0, 0, 0));
		GameUI(canvas);
		// before the parts that create spawners: on the first launch its Start switches their root off before theirs runs
		introHelper = Obj("IntroHelper").AddComponent<IntroHelper>();
		// The order between parts matters. BuildMarket fills the inventories before BuildDealers
		// looks up the pistol. BuildCustomers creates the CustomerManager that BuildCity looks up
		// for its pedestrian spawner.
		BuildSettings();
		BuildMarket();
		BuildCustomers();
		BuildDealers();
		BuildCombat();
		BuildCity();
		BuildMissions();
		BuildMenus();
	}

	// The parts that each job adds to the scene, in their own files.
	static partial void BuildSettings();	// save, settings page, quality, time, audio
	static partial void BuildMarket();		// market items, market and ATM pages
	static partial void BuildCustomers();	// customer areas, customers, deals
	static partial void BuildDealers();		// dealers, weed plants, pickups, drugs
	static partial void BuildCombat();		// HUD controls, weapons in use, cars, death and respawn
	static partial void BuildCity();		// pedestrians, gangs, enemies, traffic, DLC
	static partial void BuildMissions();	// mission levels, bosses, intros, the opening cutscene
	static partial void BuildMenus();		// popups, thoughts, guide, map, screen effects, social links

	/// <summary>
	/// This is shorthand for AddComponent that returns the new component, so a field can be set in
	/// the same expression.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	static GameObject Managers()
	{
		var go = new GameObject("Managers");
		// The mixer is created here. Only its SFX group is handed on, to Manager.sfx.
		var mixer = new AudioMixer { name = "Mixer" };
		Add<Manager>(go).sfx = new AudioMixerGroup { name = "SFX", audioMixer = mixer };
		Add<WL>(go);
		Add<SaveManager>(go);
		Add<TM>(go);
		Add<AudioManager>(go);
		Add<GameStateManager>(go);
		Add<InputR>(go);
		Add<GameCamera>(go);
		Add<MissionManager>(go);

		var quality = Add<QualityManager>(go);
		// A tier's npcDistance sets where pedestrians spawn, between half of it and 10 less. Tier
		// 0's 50 gives 25 to 40 m, and tier 2's 100 gives 50 to 90 m. Flags not set in a tier keep
		// their defaults. Tier 1 turns off only simpleWater, while tier 2 also turns off
		// simpleCars and simpleTerrain.
		quality.qualitySettings = new[] {
			new QualitySetting { qualityLevel = 0, clippingDistance = 100, fogStart = 30, fogEnd = 100, propDistance = 50, npcDistance = 50, npcMaxCount = 8, carDistance = 60, carMaxCount = 2 },
			new QualitySetting { qualityLevel = 1, clippingDistance = 150, fogStart = 50, fogEnd = 150, propDistance = 100, npcDistance = 80, npcMaxCount = 15, carDistance = 100, carMaxCount = 4, simpleWater = false },
			new QualitySetting { qualityLevel = 2, clippingDistance = 250, fogStart = 80, fogEnd = 250, propDistance = 150, npcDistance = 100, npcMaxCount = 20, carDistance = 150, carMaxCount = 6, simpleCars = false, simpleWater = false, simpleTerrain = false },
		};
		// These prop roots and the two water objects are created at the scene root, not under
		// Managers.
		quality.propsHD = Obj("propsHD");
		quality.propsHD2 = Obj("propsHD2");
		quality.waterLOD = new[] { Obj("Water"), Obj("WaterSimple") };
		Add<RenderDistances>(go);

		var sky = Obj("Sky").AddComponent<TOD_Sky>();
		Add<DMM.DMMap>(Obj("Map"));
		var input = Obj("InputManager");
		Add<BelriDor.Input.CustomInput>(input);
		Add<BelriDor.Input.InputManager>(input);

		// their items are the market's (BuildMarket)
		Add<Skillz>(go);
		Add<WeaponInventory>(go);
		Add<OutfitInventory>(go);
		Add<CrewInventory>(go);
		Add<CarInventory>(go);
		Add<DrugInventory>(go);

		// Gangs starts empty. BuildCity replaces it with the full list of gangs and their rivals.
		var gangland = Add<GanglandManager>(go);
		gangland.gangs = new Gang[0];
		return go;
	}

	// The settings live in the title scene and are kept across scene loads (GameSettings.Awake).
	public static void Settings()
	{
		var settings = new GameObject("GameSettings").AddComponent<GameSettings>();
		// Each setting keeps its states in the order given. Ads lists ON first, where the other
		// two-state settings list OFF first.
		settings.settings = new[] {
			NewSetting(Setting.Type.Quality, "LOW", "MEDIUM", "HIGH"),
			NewSetting(Setting.Type.Sound, "OFF", "ON"),
			NewSetting(Setting.Type.Music, "OFF", "ON"),
			NewSetting(Setting.Type.InvertAim, "OFF", "ON"),
			NewSetting(Setting.Type.AutoAimCam, "OFF", "ON"),
			NewSetting(Setting.Type.Ads, "ON", "OFF"),
		};
	}

	static Setting NewSetting(Setting.Type type, params string[] states)
	{
		return new Setting { settingType = type, states = states };
	}

	/// <summary>
	/// The camera sits 3 m up and 6 m behind the origin, where the player starts. Every Colorful
	/// effect is added first, then fetched back with GetComponent into FXManager's fields.
	/// ParticleManager goes on last.
	/// </summary>
	static void MainCamera()
	{
		var go = Obj("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 3, -6);
		var cam = go.AddComponent<Camera>();
		go.AddComponent<BelriDor.Config.UniversalConfig>();	// the camera system moves this camera
		go.AddComponent<BelriDor.Modes.UniversalCameraMode>();
		go.AddComponent<BelriDor.CameraManager>();
		go.AddComponent<FlareLayer>();
		// This needs Managers to have run, or FindObjectOfType finds no QualityManager.
		Object.FindObjectOfType<QualityManager>().flare = go.GetComponent<FlareLayer>();
		go.AddComponent<Colorful.VintageFast>();
		go.AddComponent<Colorful.LensDistortionBlur>();
		go.AddComponent<Colorful.Pixelate>();
		go.AddComponent<Colorful.Glitch>();
		go.AddComponent<Colorful.Wiggle>();
		go.AddComponent<Colorful.DoubleVision>();
		go.AddComponent<Colorful.ChromaticAberration>();
		go.AddComponent<Colorful.Sharpen>();
		go.AddComponent<Colorful.BleachBypass>();
		go.AddComponent<Colorful.ComicBook>();
		go.AddComponent<Colorful.ChannelMixer>();
		go.AddComponent<Colorful.WaveDistortion>().enabled = false;	// on only while Speed weed works (SpeedWeedDrug)
		var fx = go.AddComponent<FXManager>();
		fx.fxVintage = go.GetComponent<Colorful.VintageFast>();
		fx.fxLens = go.GetComponent<Colorful.LensDistortionBlur>();
		fx.fxPixel = go.GetComponent<Colorful.Pixelate>();
		fx.fxGlitch = go.GetComponent<Colorful.Glitch>();
		fx.fxWiggle = go.GetComponent<Colorful.Wiggle>();
		fx.fxDouble = go.GetComponent<Colorful.DoubleVision>();
		fx.fxChromatic = go.GetComponent<Colorful.ChromaticAberration>();
		fx.fxSharpen = go.GetComponent<Colorful.Sharpen>();
		fx.fxBleach = go.GetComponent<Colorful.BleachBypass>();
		fx.fxComic = go.GetComponent<Colorful.ComicBook>();
		fx.fxWater = go.GetComponent<Colorful.ChannelMixer>();
		fx.fxWave = go.GetComponent<Colorful.WaveDistortion>();
		go.AddComponent<ParticleManager>();
	}

	/// <summary>
	/// The root is tagged "Stoner", while the "Player" tag is on a child 1 m up. BuildCombat later
	/// passes this right hand to Limbs, which moves it to (0.25, 1.3, 0.55) and sets the animator
	/// controller.
	/// </summary>
	static GameObject Player(Vector3 position)
	{
		var go = Obj("Stoner");
		go.tag = "Stoner";
		go.transform.position = position;
		var target = Obj("PlayerTarget", go.transform, 1);
		target.tag = "Player";
		var body = Character(go, 1.8f, 0.3f, false).GetComponent<Body>();
		body.references.rightHand = Obj("RightHand", go.transform, 1.2f, 0.3f).transform;
		go.AddComponent<ThirdPersonController>();
		go.AddComponent<Combat>();
		var stoner = go.AddComponent<StonerController>();
		stoner.player = go.transform;
		var npc = go.AddComponent<NPCPlayer>();
		npc.isPlayer = true;
		npc.settings = new NPCSettings { ownGangName = GanglandManager.GangName.PLAYER, isMale = true };
		// This relies on the OutfitInventory that Managers added.
		Object.FindObjectOfType<OutfitInventory>().dude = go;
		return go;
	}

	static void GameUI(Transform canvas)
	{
		ui = Obj("GameUI", canvas).AddComponent<UI>();
		Transform game = ui.transform;

		var hud = Obj("HUD", game).AddComponent<HudUI>();
		hud.hud = hud.gameObject;
		// The action button has no click handler here. BuildCustomers sets its image and hides it
		// until the usable selector needs it.
		hud.actionButton = Btn("ActionButton", hud.transform, "USE", null, -400, 300);
		var info = Obj("Info", hud.transform, 500).AddComponent<InfoUI>();
		info.cashText = Label("Cash", info.transform, "", 0, -300);
		info.weedText = Label("Weed", info.transform, "", 0, -100);
		info.iceText = Label("Ice", info.transform, "", 0, 100);
		info.healthText = Label("Health", info.transform, "", 0, 300);
		info.deltaText = Label("Delta", info.transform, "", -40);
		info.healthBar = Obj("HealthBar", info.transform, -20, 300).AddComponent<Slider>();
		ui.hudUI = hud;
		ui.infoUI = info;

		// The main menu's pages: 0 pause, 1 market, 2 store, 3 ATM, 4 settings, 5 guide.
		var main = mainUI = Obj("MainMenu", canvas).AddComponent<MainUI>();
		var pause = Obj("PausePage", main.transform);
		Label("PauseTitle", pause.transform, "PAUSED", 300);
		Btn("RESUME", pause.transform, "RESUME", ui.ResumeGame, 100);
		var store = Obj("StorePage", main.transform);
		Label("StoreTitle", store.transform, "STORE", 300);
		Btn("BACK", store.transform, "BACK", () => main.ShowPage(0), -300);	// the store is a billing service, not rebuilt
		main.pages = new[] { pause, Obj("MarketPage", main.transform), store, Obj("ATMPage", main.transform),
			Obj("SettingsPage", main.transform), Obj("GuidePage", main.transform) };
		// The main menu, dead panel, popup and intro all start inactive.
		main.gameObject.SetActive(false);
		ui.mainUI = main;

		var dead = Obj("DeadUI", game).AddComponent<DeadUI>();
		dead.panel = Obj("DeadPanel", dead.transform);
		dead.message = Label("DeadMessage", dead.panel.transform, "", 100);
		Btn("RESPAWN", dead.panel.transform, "RESPAWN", dead.Respawn, -100);
		dead.panel.SetActive(false);
		ui.deadUI = dead;

		// The map UI sits directly under the canvas, not under GameUI.
		var map = Obj("MapUI", canvas).AddComponent<FullMapHelper>();
		map.fullMapCanvas = Obj("FullMap", map.transform).AddComponent<Canvas>();
		map.map = Object.FindObjectOfType<DMM.DMMap>();
		ui.mapHelper = map;

		var popup = Obj("Popup", canvas).AddComponent<PopupUI>();
		popup.cg = popup.gameObject.AddComponent<CanvasGroup>();
		popup.titleText = Label("PopupTitle", popup.transform, "", 200);
		popup.messageText = Label("PopupMessage", popup.transform, "", 100);
		popup.button1 = Btn("PopupButton1", popup.transform, "", popup.Button1Click, -100, -150);
		popup.textButton1 = popup.button1.GetComponentInChildren<Text>();
		popup.button2 = Btn("PopupButton2", popup.transform, "", popup.Button2Click, -100, 150);
		popup.textButton2 = popup.button2.GetComponentInChildren<Text>();
		popup.gameObject.SetActive(false);
		ui.popupUI = popup;

		var tracker = Obj("MissionTracker", game, 400).AddComponent<MissionTrackerUI>();
		tracker.panel = Obj("TrackerPanel", tracker.transform);
		tracker.title = Label("TrackerTitle", tracker.panel.transform, "", 20);
		tracker.entry = Label("TrackerEntry", tracker.panel.transform, "", -20);
		ui.missionTrackerUI = tracker;

		var fade = Obj("FadeTime", game, 200).AddComponent<FadeTimeUI>();
		fade.cg = fade.gameObject.AddComponent<CanvasGroup>();
		fade.time = Label("Time", fade.transform, "");
		ui.fadeUI = fade;

		var think = Obj("Thought", game, 250).AddComponent<ThinkUI>();
		think.cg = think.gameObject.AddComponent<CanvasGroup>();
		think.text = Label("ThoughtText", think.transform, "");
		ui.thinkUI = think;

		var intro = Obj("Intro", game, 300).AddComponent<IntroUI>();
		intro.cg = intro.gameObject.AddComponent<CanvasGroup>();
		intro.title = Label("IntroTitle", intro.transform, "");
		// the camera system rests while the intro flies the camera
		var camMan = Object.FindObjectOfType<BelriDor.CameraManager>();
		var rest = intro.gameObject.AddComponent<SetComponentEnabledOnDialogueEvent>();
		rest.onStart = new[] { new SetComponentEnabledOnDialogueEvent.SetComponentEnabledAction { target = camMan, state = false } };
		rest.onEnd = new[] { new SetComponentEnabledOnDialogueEvent.SetComponentEnabledAction { target = camMan, state = true } };
		intro.gameObject.SetActive(false);
		ui.introUI = intro;

		// This finds the dialogue UI that BuildDialogueManager put under the same canvas.
		ui.dialogueUI = Object.FindObjectOfType<UnityUIDialogueUI>();
	}
}
