/*
 * Opens external pages from button presses, each after a "click" sound. While enabled, it also
 * exposes ShowRate to Dialogue System Lua scripts under that name, and removes that registration
 * when disabled.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

public class SocialLinks : MonoBehaviour
{
    public string googlePackage;

    public string facebookURL;

    public string googleURL;

    private void OnEnable()
    {
        Lua.RegisterFunction("ShowRate", this, typeof(SocialLinks).GetMethod("ShowRate"));
    }

    private void OnDisable()
    {
        Lua.UnregisterFunction("ShowRate");
    }

    public void ShowRate()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("click");
        // Builds a Google Play store link from the configured package id.
        Application.OpenURL("market://details?id=" + googlePackage);
    }

    public void ShowLike()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("click");
        Application.OpenURL(facebookURL);
    }

    public void ShowCommunity()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("click");
        Application.OpenURL(googleURL);
    }
}
