using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

// What Unity's scene and prefab assets hold: the objects, components and inspector values of the
// title scene (0) and the game scene (1), built out of the game's own classes.
public static partial class Scenes
{
	// The project's layers: trigger zones have one of their own, which the unarmed hit boxes
	// (UnarmedCollider's layer 25) ignore in the physics settings' collision matrix.
	const int ZoneLayer = 8, HitBoxLayer = 25;

	public static void Register()
	{
		Host.BuildList.Clear();
		Host.BuildList.Add(Title);
		Host.BuildList.Add(Game);
		Physics.IgnoreLayerCollision(HitBoxLayer, ZoneLayer);
	}

	// ---- scene 0: the title screen ----
	public static void Title()
	{
		Transform canvas = Canvas("Canvas");
		Settings();
		var manager = new GameObject("LoadManager").AddComponent<LoadManager>();
		manager.bgrImage = Img("Background", canvas);
		manager.castImage = Img("Cast", canvas);
		manager.playButton = Btn("PLAY", canvas, "PLAY", manager.LoadGame, -200).gameObject;
		manager.loadingScreen = Obj("LoadingScreen", canvas);
		manager.loadingText = Label("LoadingText", manager.loadingScreen.transform, "", -300);
		manager.loadingScreen.SetActive(false);
		manager.screens = new[] {
			new TitleScreen { bgr = Sprite.Create("title_bgr_0"), cast = Sprite.Create("title_cast_0") },
			new TitleScreen { bgr = Sprite.Create("title_bgr_1"), cast = Sprite.Create("title_cast_1") },
		};
	}

	// A trigger zone's box, on the zone layer.
	static BoxCollider TriggerBox(GameObject go, Vector3 size)
	{
		go.layer = ZoneLayer;
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return box;
	}

	// A character's body as its prefab holds it: animator, rigidbody, capsule and bones.
	public static GameObject Character(GameObject go, float height = 1.8f, float radius = 0.4f, bool kinematic = true)
	{
		go.AddComponent<Animator>();
		var rb = go.AddComponent<Rigidbody>();
		rb.isKinematic = kinematic;
		rb.useGravity = false;
		rb.mass = 80;
		var capsule = go.AddComponent<CapsuleCollider>();
		capsule.height = height; capsule.radius = radius; capsule.center = new Vector3(0, height / 2, 0);
		go.AddComponent<Body>();
		return go;
	}

	// ---- helpers: plain UI objects ----
	public static GameObject Obj(string name, Transform parent = null, float y = 0, float x = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static Transform Canvas(string name)
	{
		var go = Obj(name);
		go.AddComponent<Canvas>();
		return go.transform;
	}

	public static Image Img(string name, Transform parent, float y = 0)
	{
		var img = Obj(name, parent, y).AddComponent<Image>();
		img.sprite = Sprite.Create(name.ToLowerInvariant());
		return img;
	}

	public static Text Label(string name, Transform parent, string text, float y = 0, float x = 0)
	{
		var t = Obj(name, parent, y, x).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Button Btn(string name, Transform parent, string label, UnityAction onClick, float y = 0, float x = 0)
	{
		var go = Obj(name, parent, y, x);
		go.AddComponent<Image>();
		var b = go.AddComponent<Button>();
		if (onClick != null) b.onClick.AddListener(onClick);
		Label("Label", go.transform, label);
		return b;
	}
}
