using UnityEngine;
using UnityEngine.UI;

// used for the various inventory buttons, skill, vehicle, outfits etc
public class MarketButton : MonoBehaviour
{
    public Text title;              // the title of the item (display only)
    public Image icon;              // the icon of the item (display only)
    public Button button;           // the overall button for the item inventory

    private MarketUI marketUI;      // this is the market overall reference (when clicked show in MarketUI.cs)
    /// <summary>
    /// This is the index into the full inventory array, hidden items included, so the button still
    /// points at the right item when hidden ones are left out of the list.
    /// </summary>
    private int itemNumber;         // this is the item number of this item (when clicked show in MarketUI.cs)

    // Use this for initialization
    public void Init(MarketUI market,  MarketItem item, int no)
    {
        marketUI = market;
        itemNumber = no;
        icon.sprite = item.icon;
        title.text = item.title;
    }

    // this custom method is used by the button control for when it's clicked
    public void OnClick()
    {
        // Init must run before any click, or marketUI is still null.
        marketUI.ShowItem(itemNumber);
    }
}
