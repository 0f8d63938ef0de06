// Stand-in for Dialogue System for Unity (Pixel Crushers): the Unity UI dialogue UI. Not the real Dialogue System.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem
{
	[Serializable]
	public class UnityUIDialogueControls
	{
		public Graphic panel;                  // shown while a conversation runs; holds the texts and buttons below
		public Text subtitleName, subtitleLine;
		public Button continueButton;
		public Button[] responseButtons = new Button[0];   // Response1..N, each with a Text child
	}

	// Plain Texts and Buttons: the NPC's line (name and text) with a Continue button, the player's responses as
	// buttons, an alert text and a bark text. The Dialogue Manager drives it; its buttons call back the Dialogue Manager.
	public class UnityUIDialogueUI : MonoBehaviour
	{
		public UnityUIDialogueControls dialogue = new UnityUIDialogueControls();
		public Text alertText;
		public Text barkText;

		void Awake()
		{
			if (dialogue.continueButton) dialogue.continueButton.onClick.AddListener(() => { if (DialogueManager.Instance) DialogueManager.Instance.OnContinue(); });
			for (int i = 0; i < dialogue.responseButtons.Length; i++)
			{
				int index = i;
				dialogue.responseButtons[i].onClick.AddListener(() => { if (DialogueManager.Instance) DialogueManager.Instance.OnResponse(index); });
			}
		}

		public void Open()
		{
			HideSubtitle();
			HideResponses();
			dialogue.panel.gameObject.SetActive(true);
		}

		public void Close()
		{
			HideSubtitle();
			HideResponses();
			dialogue.panel.gameObject.SetActive(false);
		}

		public void ShowSubtitle(string speakerName, string text)
		{
			Set(dialogue.subtitleName, speakerName);
			Set(dialogue.subtitleLine, text);
			if (dialogue.continueButton) dialogue.continueButton.gameObject.SetActive(true);
		}

		public void HideSubtitle()
		{
			Set(dialogue.subtitleName, null);
			Set(dialogue.subtitleLine, null);
			if (dialogue.continueButton) dialogue.continueButton.gameObject.SetActive(false);
		}

		public void ShowResponses(string[] responses)
		{
			if (dialogue.continueButton) dialogue.continueButton.gameObject.SetActive(false);
			if (responses.Length > dialogue.responseButtons.Length) Debug.LogWarning("Dialogue System: " + responses.Length + " responses, " + dialogue.responseButtons.Length + " buttons");
			for (int i = 0; i < dialogue.responseButtons.Length; i++)
			{
				var button = dialogue.responseButtons[i];
				button.gameObject.SetActive(i < responses.Length);
				if (i < responses.Length) button.GetComponentInChildren<Text>(true).text = responses[i];
			}
		}

		public void HideResponses()
		{
			foreach (var button in dialogue.responseButtons) button.gameObject.SetActive(false);
		}

		public void ShowAlert(string message) => Set(alertText, message);
		public void HideAlert() => Set(alertText, null);
		public void ShowBark(string text) => Set(barkText, text);
		public void HideBark() => Set(barkText, null);

		// A text shows while it has something to say.
		static void Set(Text label, string text)
		{
			if (!label) return;
			label.text = text ?? string.Empty;
			label.gameObject.SetActive(!string.IsNullOrEmpty(text));
		}
	}
}
