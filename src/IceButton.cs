/*
 * Offers one exchange of a fixed amount of Ice for cash, and it is interactable only while
 * WL.Instance.Ice covers the cost.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using dalreno;

public class IceButton : MonoBehaviour
{
    public Text diamonds;
    public Button button;

    int diamond;
    int cash;

    public void Init(int diamond, int cash)
    {
        this.diamond = diamond;
        this.cash = cash;
        // For example, Init(5, 1000) shows "5 = 1000" and leaves the button enabled only if Ice is
        // at least 5.
        diamonds.text = diamond + " = " + cash;
        if (diamond > WL.Instance.Ice)
        {
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }
    }

    public void OnClick()
    {
        MasterAudio.PlaySound("click");
        WL.Instance.Ice -= diamond;
        WL.Instance.Cash += cash;

        // RequireReceiver makes Unity log an error when no ancestor handles RefreshATMUI.
        SendMessageUpwards("RefreshATMUI", SendMessageOptions.RequireReceiver);
    }
}
