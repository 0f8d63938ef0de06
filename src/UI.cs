/*
 * Holds references to the HUD, menu and dialogue panels and runs the pause and resume flow.
 * ShowMainMenu hides this object, shows a menu page, pauses and mutes sound effects, stores the
 * time scale, freezes time and saves. ResumeGame eases time back to the stored scale, restores
 * audio, and reactivates this object unless a dialogue conversation is running. Pressing Escape or
 * pausing the application opens the menu.
 */
using UnityEngine;
using System;
using DarkTonic.MasterAudio;
using PixelCrushers.DialogueSystem;
using dalreno;

public class UI: Singleton<UI>
{
	[Header("UI Components")]
	public HudUI hudUI;
	public InfoUI infoUI;
	public MainUI mainUI;
	public DeadUI deadUI;
	public FullMapHelper mapHelper;
	public PopupUI popupUI;
	public MissionTrackerUI missionTrackerUI;
	public FadeTimeUI fadeUI;
	public ThinkUI thinkUI;
	public IntroUI introUI;
	public UnityUIDialogueUI dialogueUI;
    public MarketUI marketUI;

	private float timeScale = 1f;
	
	void Awake()
	{
		// Only unassigned fields are filled in. Hud, info and dead panels are searched among
		// children, four others across the scene, and the rest must be set in the inspector.
		if(hudUI == null) hudUI = GetComponentInChildren<HudUI>();
		if(infoUI == null) infoUI = GetComponentInChildren<InfoUI>();
		if(deadUI == null) deadUI = GetComponentInChildren<DeadUI>();
		if(mainUI == null) mainUI = FindObjectOfType<MainUI>();
		if(mapHelper == null) mapHelper = FindObjectOfType<FullMapHelper>();
		if(missionTrackerUI == null) missionTrackerUI = FindObjectOfType<MissionTrackerUI>();
		if(dialogueUI == null) dialogueUI = FindObjectOfType<UnityUIDialogueUI>();
	}
	
	public void UpdateTracker() 
	{
		missionTrackerUI.UpdateTracker();
	}

	public void ShowGameoverScreen()
	{
		mapHelper.FullMap();
		
		hudUI.Show(false);
		deadUI.Show();
	}

	public void ShowHUD()
	{
		mapHelper.MiniMap();

		hudUI.Show(true);
	}

	public void ShowThought(string message)
	{
		thinkUI.ShowMessage(message);
	}

	public void ShowMainMenu(int page)
	{
		mapHelper.FullMap();

		gameObject.SetActive(false);
		dialogueUI.dialogue.panel.gameObject.SetActive(false);
		mainUI.gameObject.SetActive(true);
		mainUI.ShowPage(page);
		
		// If a resume tween is still running, it is cancelled and the earlier stored scale is
		// kept, because the current value is mid-tween; otherwise any nonzero scale is remembered
		// for resume.
		if(LeanTween.isTweening(gameObject))
			LeanTween.cancel(gameObject);
		else if(Time.timeScale != 0)
			timeScale = Time.timeScale;
		
		MasterAudio.PauseBus("SFX");
        Manager.Instance.sfx.audioMixer.FindSnapshot("Mute").TransitionTo(0f);
		AudioManager.Instance.PlayMenu();

		// Time is frozen only after the scale has been stored; freezing first would make the check
		// above skip storing it.
		Time.timeScale = 0f;
		
		SaveManager.Instance.Save();
	}

	public void ResumeGame()
	{
		mapHelper.MiniMap();

		dialogueUI.dialogue.panel.gameObject.SetActive(true);

		// setUseEstimatedTime lets the tween advance while timeScale is 0, easing from the current
		// scale to the stored one over one second.
		LeanTween.value(gameObject, SetTimescale, Time.timeScale, timeScale, 1).setUseEstimatedTime(true);
		mainUI.gameObject.SetActive(false);

		// The mixer returns from the Mute snapshot only when the Sound setting is 1.
		if(GameSettings.Instance.GetSetting(Setting.Type.Sound).Value == 1)
			Manager.Instance.sfx.audioMixer.FindSnapshot("UnMute").TransitionTo(0.5f);
	
		MasterAudio.UnpauseBus("SFX");

		AudioManager.Instance.ResumeGameMusic();

		if(!DialogueManager.IsConversationActive)
			gameObject.SetActive(true);
	}
	
	void SetTimescale(float scale)
	{
		Time.timeScale = scale;
	}

	void OnApplicationPause(bool status)
	{
		if(status && !mainUI.isActiveAndEnabled)
			ShowMainMenu(0);
	}

	void Update()
	{
		// GetKey is true on every frame the key is held, but once the menu is active the second
		// condition blocks reopening it.
		if(Input.GetKey(KeyCode.Escape) && !mainUI.gameObject.activeInHierarchy)
			ShowMainMenu(0);
	}
}
