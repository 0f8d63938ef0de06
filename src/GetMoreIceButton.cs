/*
 * On click, plays a click sound and calls ShowMainMenu with argument 2.
 */
using UnityEngine;
using dalreno;
using DarkTonic.MasterAudio;

public class GetMoreIceButton : MonoBehaviour
{
    public void OnClick()
    {
        MasterAudio.PlaySound("click");
        UI.Instance.ShowMainMenu(2);
    }
}
