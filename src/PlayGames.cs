using UnityEngine;
using PixelCrushers.DialogueSystem;

public class PlayGames : MonoBehaviour 
{
	public string androidPackageName;

	Usable usable;

	void Start()
	{
		usable = GetComponent<Usable>();
	}

	void OnUse()
	{
		UI.Instance.popupUI.Show(usable.overrideName+"?", usable.overrideUseMessage, "PLAY", "LATER", StartGame);
	}

	void StartGame()
	{
		#if UNITY_ANDROID
		if(Application.platform == RuntimePlatform.Android)
		{
			LaunchAndroidApp(androidPackageName);
		}
		#endif
	}
	
	// Pass the fully qualified package name to this function
	void LaunchAndroidApp(string packageName)
	{
		#if UNITY_ANDROID
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        bool failed = false;
        try {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);          
        }
        catch (System.Exception) {
            failed = true;
            Application.OpenURL("market://details?id="+packageName);
        }
        if (launchIntent != null) {
            ca.Call("startActivity", launchIntent);
	        launchIntent.Dispose();
	    }
        else if (!failed) {
            Application.OpenURL("market://details?id="+packageName);
        }
        up.Dispose();
        ca.Dispose();
        packageManager.Dispose();		
		#endif // UNITY_ANDROID
	}	
}
