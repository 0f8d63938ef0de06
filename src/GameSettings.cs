/*
 * Holds the inspector-assigned settings in a lookup keyed by setting type, cycles a setting's
 * value on request, and then pushes the new value to the system it governs. Awake must run before
 * GetSetting or ToggleSetting, because the lookup is built there, and the object is kept across
 * scene loads. Toggling first advances the value through its states and only then applies it, so
 * every case in the switch reads the already-advanced value.
 */
using UnityEngine;
using System.Collections.Generic;
using dalreno;

public class GameSettings : Singleton<GameSettings>
{
    public Setting[] settings;

    Dictionary<Setting.Type, Setting> setDic;

    void Awake()
    {
        DontDestroyOnLoad(this);
        // Dictionary.Add throws if two entries in settings share a settingType, so each type may
        // appear only once.
        setDic = new Dictionary<Setting.Type, Setting>();
        foreach (var s in settings)
        {
            setDic.Add(s.settingType, s);
        }
    }

    public Setting GetSetting(Setting.Type type)
    {
        if (setDic.ContainsKey(type))
        {
            return setDic[type];
        }

        // A type with no entry returns null rather than throwing.
        return null;
    }

    public void ToggleSetting(Setting.Type type)
    {
        if (setDic.ContainsKey(type))
        {
            var setting = setDic[type];
            ToggleSetting(setting);
            switch (type)
            {
                case Setting.Type.Quality:
                    QualityManager.Instance.SetQualityTo(setting.Value);
                    break;
                case Setting.Type.Sound:
                    // A value of 0 mutes sound effects; any other state unmutes them.
                    if (setting.Value == 0)
                    {
                        AudioManager.Instance.MuteSFX(true);
                    }
                    else
                    {
                        AudioManager.Instance.MuteSFX(false);
                    }
                    break;
                case Setting.Type.Music:
                    if (setting.Value == 0)
                    {
                        AudioManager.Instance.MuteMusic(true);
                    }
                    else
                    {
                        AudioManager.Instance.MuteMusic(false);
                    }
                    break;
                case Setting.Type.InvertAim:
                    // Looked up in the scene at each toggle; if none exists, only the stored value
                    // changes. Value 1 means inverted.
                    var ti = GameObject.FindObjectOfType<TouchpadInverter>();
                    if (ti != null)
                    {
                        ti.Invert(setting.Value == 1);
                    }
                    break;
                case Setting.Type.AutoAimCam:
                    var uc = GameObject.FindObjectOfType<BelriDor.Modes.UniversalCameraMode>();
                    if (uc != null)
                    {
                        uc.autoAimCam = setting.Value == 1;
                    }
                    break;
                case Setting.Type.Ads:
                    // While the stored "Dude" int is 0, the toggle is undone by forcing the value
                    // back to 0, and a popup is shown whose confirm action calls ShowShop.
                    if (ASS.Instance.GetInt("Dude", 0) == 0)
                    {
                        setting.Value = 0;
                        UI.Instance.popupUI.Show("GET SOME ICE!", "Purchase some Diamonds from the Store to disable all the ads.", "GET SOME!", "LATER", ShowShop, null);
                    }
                    break;
            }
        }
    }

    private void ShowShop()
    {
        UI.Instance.mainUI.ShowPage(2);
    }

    /// <summary>
    /// Steps to the next state index and wraps: with three states, value 2 becomes 3, which is not
    /// below 3, so it resets to 0.
    /// </summary>
    private void ToggleSetting(Setting setting)
    {
        int i = setting.Value;
        i++;
        if (i >= setting.states.Length)
        {
            i = 0;
        }

        setting.Value = i;
    }

}
