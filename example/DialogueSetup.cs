using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;

public static partial class Scenes
{
	// The Dialogue Manager (kept across scenes, loading Data/Dialogue) and its dialogue UI under the canvas:
	// the conversation panel with the NPC's name and line, DialogueContinue and Response1..Response6, plus the
	// alert and bark texts.
	public static GameObject BuildDialogueManager(Transform canvas)
	{
		var manager = new GameObject("Dialogue Manager");
		Object.DontDestroyOnLoad(manager);
		var controller = manager.AddComponent<DialogueSystemController>();
		controller.databasePath = "Data/Dialogue";

		var ui = Obj("Dialogue UI", canvas).AddComponent<UnityUIDialogueUI>();
		controller.dialogueUI = ui;
		ui.alertText = Label("Alert", ui.transform, "", 250);
		ui.barkText = Label("Bark", ui.transform, "", 200);
		ui.alertText.gameObject.SetActive(false);
		ui.barkText.gameObject.SetActive(false);

		var d = ui.dialogue;
		d.panel = Obj("Dialogue Panel", ui.transform, -100).AddComponent<Image>();
		d.subtitleName = Label("Subtitle Name", d.panel.transform, "", 60);
		d.subtitleLine = Label("Subtitle Line", d.panel.transform, "", 30);
		d.continueButton = Btn("DialogueContinue", d.panel.transform, "Continue", null, 0);
		d.responseButtons = new Button[6];
		for (int i = 0; i < d.responseButtons.Length; i++)
			d.responseButtons[i] = Btn("Response" + (i + 1), d.panel.transform, "", null, -30 * (i + 1));
		ui.Close();
		return manager;
	}
}
