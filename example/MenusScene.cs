/*
 * Adds the remaining menus and world pieces: guide and help buttons, social links and a share
 * mode, the look pad inverter, discoverable places, the minimap camera with map dragging, water
 * and city-limit triggers, props, the upgrade bar prefab, dialogue camera shots, a low-quality sky
 * and a tween demo. Place, Sky, Guide and Topic are helpers that BuildMenus calls. It reads the
 * static fields mainUI, ui and canvas. It also finds FXManager, DialogueSystemController and
 * TOD_Sky in the scene, so these must already exist: FindObjectOfType returns null when none is
 * found, and reading .gameObject would then throw.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PixelCrushers.DialogueSystem;

// Menus, popups, thoughts, guide, map, screen effects, social links: the pause page's buttons, the guide,
// the look pad's inverter, the places to discover, the share mode and the small world components.
public static partial class Scenes
{
	static partial void BuildMenus()
	{
		Transform pause = mainUI.pages[0].transform;
		// One PlaySound on the main UI serves both buttons, each of which passes "click" as the
		// stored argument.
		var click = Add<PlaySound>(mainUI.gameObject);
		Btn("GUIDE", pause, "GUIDE", () => mainUI.ShowPage(5), 0, 100).onClick.AddPersistentListener(click, "Play", "click");
		Btn("HELP", mainUI.pages[4].transform, "HELP", () => mainUI.ShowPage(5), 300, 300).onClick.AddPersistentListener(click, "Play", "click");
		// GUIDE and HELP both open page 5, which Guide fills.
		Guide(mainUI.pages[5]);

		var links = Add<SocialLinks>(Obj("SocialLinks"));
		links.googlePackage = "com.example.game";
		links.facebookURL = "https://www.example.com/like";
		links.googleURL = "https://www.example.com/community";
		// The three link buttons share y -200 at x -200, 0 and 200.
		Btn("RATE", pause, "RATE", links.ShowRate, -200, -200);
		Btn("LIKE", pause, "LIKE", links.ShowLike, -200);
		Btn("COMMUNITY", pause, "COMMUNITY", links.ShowCommunity, -200, 200);

		// Share mode: the HUD's photo button freezes the game behind the share canvas.
		var share = Add<SocialShare>(Obj("SocialShare"));
		share.shareCanvas = Obj("ShareCanvas", canvas);
		Label("ShareTitle", share.shareCanvas.transform, "SHARE A PHOTO", 300);
		share.shareButton = Btn("SHARE", share.shareCanvas.transform, "SHARE", share.ShareButtonClick, -300, 200).gameObject;
		share.backButton = Btn("ShareBack", share.shareCanvas.transform, "BACK", share.BackButtonClick, -300, -200).gameObject;
		var caption = Add<UpdateText>(Obj("Caption", share.shareCanvas.transform, 200));
		caption.textField = Label("CaptionText", caption.transform, "");
		caption.inputField = Add<InputField>(Obj("CaptionInput", caption.transform, -40));
		// Typing in the field calls UpdateString through a persistent listener, which is stored
		// with the object.
		caption.inputField.onValueChanged.AddPersistentListener(caption, "UpdateString");
		// The share canvas starts inactive; only the HUD's PHOTO button enters share mode.
		share.shareCanvas.SetActive(false);
		Btn("PHOTO", ui.hudUI.transform, "PHOTO", share.EnterShareMode, 450, 300);

		// The InvertAim setting flips the look pad (the combat part's) upside down.
		var look = ui.hudUI.transform.Find("TouchPad");
		// Transform.Find searches only by child path, so the HUD must already have a child named
		// "TouchPad"; otherwise look is null and this line throws.
		Add<TouchpadInverter>(look.gameObject).tpad = look.GetComponent<ETCTouchPad>();

		// Places on the map, hidden until the player walks by; the arcade offers the game's sister app.
		Place("Harbor", new Vector3(40, 0, 40), "The Harbor");
		Place("Projects", new Vector3(-60, 0, 20), "The Projects");
		var arcade = Place("Arcade", new Vector3(-20, 0, -30), "Weed Farm");
		// GetComponent finds the Usable that Place added.
		arcade.GetComponent<Usable>().overrideUseMessage = "Grow your own empire in Weed Farm!";
		Add<PlayGames>(arcade).androidPackageName = "com.example.weedfarm";

		// The map: the minimap camera renders into a texture; dragging the full map moves it.
		var mapCam = Obj("MapCamera", null, 100);
		// The map camera renders into a 256×256 texture with a 16-bit depth buffer.
		Add<Camera>(mapCam).targetTexture = new RenderTexture(256, 256, 16);
		Add<EnableDisable>(mapCam);
		var drag = Add<DragListener>(ui.mapHelper.fullMapCanvas.gameObject);
		drag.cam = mapCam.transform;
		var onDrag = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
		onDrag.callback.AddPersistentListener(drag, "OnDrag");
		// The Drag entry goes into the EventTrigger's list, so dragging the full map canvas calls
		// OnDrag on the DragListener.
		Add<EventTrigger>(drag.gameObject).triggers.Add(onDrag);

		// Water: the ocean flags the swimmer, the camera under the surface tints the screen.
		var water = Obj("WaterLevel");
		var ocean = Obj("Ocean", null, -5, 200);
		var sea = Add<BoxCollider>(ocean);
		// The ocean trigger spans 200 by 10 by 400.
		sea.size = new Vector3(200, 10, 400);
		sea.isTrigger = true;
		Add<OceanCollider>(ocean);
		// UnderwaterFX sits on the FXManager's object and takes the WaterLevel object as the
		// surface height.
		Add<UnderwaterFX>(Object.FindObjectOfType<FXManager>().gameObject).waterLevel = water.transform;
		var limit = Obj("CityLimit", null, 0, -300);
		var wall = Add<BoxCollider>(limit);
		// The city limit is a 20 by 20 by 600 trigger wall.
		wall.size = new Vector3(20, 20, 600);
		wall.isTrigger = true;
		Add<DisableControllerTrigger>(limit).disableIcons = true;

		// Props.
		var dumpster = Obj("Dumpster", null, 0.5f, 8);
		Add<BoxCollider>(dumpster);
		var bang = Add<SoundOnCollide>(dumpster);
		// The sound plays only for collisions with objects tagged "Stoner".
		bang.collidesWithTag = "Stoner";
		bang.playSound = "metalHit";
		var fence = Add<FractureSettings>(Obj("Fence", null, 0, 12));
		fence.exitForce = 4;
		fence.upwardsModifier = 1;
		// The three fence parts are children of the fence, at offsets 0, 1 and 2.
		for (int i = 0; i < 3; i++) Add<FracturedObject>(Obj("FencePart" + i, fence.transform, 0, i));
		var spot = Obj("SpawnCheck", null, -100);
		// The checker watches a MeshRenderer on its own object.
		Add<VisibilityChecker>(spot).renderer = Add<MeshRenderer>(spot);
		var upgrades = Add<UpgradesUI>(Obj("Upgrades", ui.infoUI.transform, -80));
		// Bars go directly under the upgrades panel, built from the UpgradeBar prefab.
		upgrades.content = upgrades.transform;
		upgrades.uiPrefab = Host.CreatePrefab("UpgradeBar");
		var bar = Add<UpgradeBar>(upgrades.uiPrefab);
		bar.bgr = Add<Image>(upgrades.uiPrefab);
		bar.buyIcon = Obj("BuyIcon", upgrades.uiPrefab.transform);
		var shots = Add<RandomSequence>(Object.FindObjectOfType<DialogueSystemController>().gameObject);
		shots.dialogueManager = shots.GetComponent<DialogueSystemController>();
		// RandomSequence draws on these three Dialogue System camera sequences.
		shots.sequences = new[] { "Camera(Closeup)", "Camera(Medium)", "Camera(Wide)" };

		// The simple sky that stands in for the sky dome on low quality.
		var sky = Add<SkyManager>(Obj("SkyManager"));
		// This needs a TOD_Sky in the scene.
		sky.skyDome = Object.FindObjectOfType<TOD_Sky>().gameObject;
		sky.daySky = Sky("Day", 1, Color.white);
		// Day uses intensity 1 with white ambient light; night uses 0.3 with a dark blue ambient.
		sky.nightSky = Sky("Night", 0.3f, new Color(0.2f, 0.2f, 0.4f));

		// The LeanTween UI demo left in the scene.
		var demo = Obj("TweenDemo", canvas, -500);
		// The cast holds because Image requires a RectTransform, so adding it gives the object
		// one.
		Add<UIExampleCS>(demo).button = (RectTransform)Add<Image>(demo).transform;
	}

	/// <summary>
	/// Builds a discoverable spot at a position: map icon and Usable both named by title, a
	/// collider, and the object is returned so callers can add to it.
	/// </summary>
	static GameObject Place(string name, Vector3 position, string title)
	{
		var go = Obj(name);
		go.layer = ZoneLayer;	// Discoverable's sphere
		go.transform.position = position;
		Add<DMM.DMMapIcon>(go).iconName = title;
		Add<BoxCollider>(go);
		Add<Usable>(go).overrideName = title;
		Add<Discoverable>(go);
		return go;
	}

	static SkySetting Sky(string name, float intensity, Color ambient)
	{
		var light = Obj(name + "Light");
		Add<Light>(light).intensity = intensity;
		light.SetActive(false);
		// The light starts inactive and shares its intensity with the setting's ambient intensity;
		// the skybox uses the built-in procedural shader.
		return new SkySetting { skyBox = new Material(Shader.Find("Skybox/Procedural")) { name = name }, light = light, ambientIntensity = intensity, ambientColor = ambient };
	}

	// The guide page: a menu of topics and the topic pages; a topic bound to a menu page opens from there.
	static void Guide(GameObject page)
	{
		var guide = Add<GuideUI>(page);
		guide.title = Label("GuideTitle", page.transform, "", 300);
		guide.backButton = Btn("GuideBack", page.transform, "BACK", guide.ShowMenu, 300, -300).gameObject;
		Btn("CLOSE", page.transform, "CLOSE", () => mainUI.ShowPage(0), 300, 300);
		var scroll = Obj("GuideScroll", page.transform);
		// The scroll view is 800 by 500; the menu and content panels inside it sit at offset 200.
		Add<RectTransform>(scroll).sizeDelta = new Vector2(800, 500);
		guide.scroll = Add<ScrollRect>(scroll);
		guide.menuPanel = Obj("GuideMenu", scroll.transform, 200);
		Add<RectTransform>(guide.menuPanel);
		guide.contentPanel = Obj("GuideContent", scroll.transform, 200);
		guide.slider = Add<Slider>(Obj("GuideSlider", page.transform, 0, 420));

		var button = Host.CreatePrefab("GuideButton");
		var guideButton = Add<GuideButton>(button);
		Add<Image>(button);
		// The persistent OnClick is stored on the prefab, so the guide buttons made from it keep
		// it.
		Add<Button>(button).onClick.AddPersistentListener(guideButton, "OnClick");
		guideButton.title = Label("Title", button.transform, "");
		guide.buttonPrefab = button;

		// A binding of -1 leaves DEALING without a menu page; the others match the main UI pages:
		// 1 market, 2 store, 3 ATM, 4 settings. MARKET is 900 tall; the rest are 400.
		guide.pages = new[] {
			Topic(guide, "DEALING", -1, 400, "Walk up to a customer and tap USE to offer your weed. Trust grows with every good deal."),
			Topic(guide, "MARKET", 1, 900, "Spend your cash on skills, weapons, outfits, cars and crew. Higher levels unlock better gear."),
			Topic(guide, "ICE", 2, 400, "Ice buys what cash can't. Get it in the store or earn it on missions."),
			Topic(guide, "ATM", 3, 400, "Exchange ice for cash at the ATM."),
			Topic(guide, "SETTINGS", 4, 400, "Lower the quality if the game runs slow. Sound, music, aim and camera are yours to choose."),
		};
	}

	/// <summary>
	/// Builds one topic under the content panel: an 800-wide box of the given height with its text,
	/// plus a GuidePage holding the name and binding.
	/// </summary>
	static GuidePage Topic(GuideUI guide, string name, int binding, float height, string text)
	{
		var go = Obj(name + "Topic", guide.contentPanel.transform);
		Add<RectTransform>(go).sizeDelta = new Vector2(800, height);
		Label(name + "Text", go.transform, text);
		var p = Add<GuidePage>(go);
		p.pageName = name;
		p.bindingNumber = binding;
		return p;
	}
}
