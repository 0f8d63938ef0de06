/*
 * A guide menu entry: Setup must run first to label it and store its page and owning GuideUI, and
 * a click then asks that GuideUI to show the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using dalreno;

public class GuideButton : MonoBehaviour
{
    public Text title;

    GuidePage page;
    GuideUI ui;

    public void Setup(GuideUI ui, GuidePage page)
    {

        title.text = page.pageName;
        this.page = page;
        this.ui = ui;
    }

    public void OnClick()
    {
        MasterAudio.PlaySound("click");
        ui.ShowPage(page);
    }
}
