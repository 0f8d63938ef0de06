/*
 * Shows a modal popup with a title, a message and one or two buttons. Show fills the texts, stores
 * the optional callbacks and makes the popup visible. Each click plays a sound, runs its stored
 * callback if there is one, then hides the popup.
 */
using System;
using UnityEngine;
using dalreno;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

public class PopupUI : MonoBehaviour
{
    public Button button1;

    public Button button2;

    public Text textButton1;

    public Text textButton2;

    public CanvasGroup cg;

    public Text titleText;

    public Text messageText;
    
    Action action1;

    Action action2;

    void OnEnable()
    {
        cg.alpha = 0;
    }

    public void Show(string title, string message, string button1Text, string button2Text = null, Action action1 = null, Action action2 = null)
    {
        this.action1 = action1;
        this.action2 = action2;

        titleText.text = title;
        messageText.text = message;
        textButton1.text = button1Text;

        // A null label hides the second button, but its callback is still stored.
        if (button2Text != null)
        {
            textButton2.text = button2Text;
            button2.gameObject.SetActive(true);
        }
        else
            button2.gameObject.SetActive(false);

        gameObject.SetActive(true);
        // This must come after SetActive, because activating runs OnEnable, which sets alpha back
        // to 0.
        cg.alpha = 1;
    }

    void Hide()
    {
        cg.alpha = 0;
        gameObject.SetActive(false);
    }

    public void Button1Click()
    {
        MasterAudio.PlaySound("click");
        if (action1 != null)
            action1();

        // The callback runs before Hide, so if a callback calls Show again, this Hide closes that
        // new popup.
        Hide();
    }

    public void Button2Click()
    {
        MasterAudio.PlaySound("click");
        if (action2 != null)
            action2();

        Hide();
    }

    //show store if the user does not have any ice and opt to continue
    public void OutOfIceMessage()
    {
        MasterAudio.PlaySound("error");
        Show("OUT OF ICE!", "Get more diamonds and continue balling!", "GET SOME!", "LATER", ShowStore, null);
    }

    void ShowStore()
    {
        UI.Instance.ShowMainMenu(2);
    }
}
