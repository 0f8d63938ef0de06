using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// this is a global inventory container for all MarketItems (from WeaponInventory.cs to CarInventory.cs)
public class MarketUI : MonoBehaviour
{
    [Header("Stats UI")]
    public Text[] stats;                                // this is the grouping of stats at the top of the screen (level, cash etc)

    [Header("Buttons UI")]
    public GameObject mainButtonRow;                    // this is the "global" market row of buttons for switching between skills, vehicles etc
    public GameObject marketButtonRow;                  // this is the row of buttons specifically for shopping for items (combined with the main row above)
    public MenuButton[] marketButtons;                  // this is the grouping of buttons (transparent objects that can glow when active) one button for skills, one button for cars etc

    [Header("Items UI")]
    public Transform contentPanel;                      // this is the panel where the items show
    public MarketButton buttonPrefab;                   // this is the prefab button item for generating a new item btn in the contents panel (scrollable)

    [Header("Details UI")]
    public Text title;                                  // the title of the item (ie. weapon name)
    public Text description;                            // the description of the item (ie. weapon description)
    public StatItemUI[] itemStatUI;                     // each item (like a weapon) has a group of stats that determine its performance
    public BuyButton buyButton;                         // the buy button (unlock the weapon)

    public Transform anchor;                            // this is where the items are spawned (an actual model of the item you are shopping for)
    public Transform pointLight;                        // the light adjusts with the item changes
    public Transform spotLight;                         // the light adjusts with the item changes

    [Header("MARKET DATA")]
    [Space(20)]
    // this is a dictionary list of the various market type items like skill, weapons etc
    public Dictionary<int, MarketItem[]> inventory = new Dictionary<int, MarketItem[]>();

    int currentMarket;                                  // this is the current market selected (by default skills)
    int currentItem;                                    // this is the current item selected
    MarketItem selectedItem;                            // this is a reference to the current item selected
    bool firstRun = true;

    void Awake()
    {
        // in here are stored the various lists of items by reference (all from the MarketItem class)
        inventory.Add(0, Skillz.Instance.skillInventory);
        // Keys 0 to 4 are the market indexes that MenuButton.pageNo and MarketButtonClicked use.
        // The arrays are stored by reference, so changes to them show up here.
        inventory.Add(1, WeaponInventory.Instance.weaponInventory);
        inventory.Add(2, OutfitInventory.Instance.outfits);
        inventory.Add(3, CarInventory.Instance.carInventory);
        inventory.Add(4, CrewInventory.Instance.crewInventory);     
        marketButtons = marketButtonRow.GetComponentsInChildren<MenuButton>();
    }

    void Update()
    {
        // Unscaled time keeps the displayed model turning at 0.5 per second even when
        // Time.timeScale is 0.
        anchor.RotateAround(Vector3.up, 0.5f * Time.unscaledDeltaTime);
    }

    public void ShowMarket(int marketIndex, int itemIndex)
    {
        // DestroyImmediate removes the spawned models now, not at the end of the frame.
        foreach (Transform item in anchor) { DestroyImmediate(item.gameObject); }
        // Clearing the selection makes InitItemData redraw even when the same item is chosen
        // again, since its model was just destroyed.
        selectedItem = null;
        currentMarket = marketIndex;
        UpdateStats();
        UpdateContentPanel();
        // An itemIndex of -1 rebuilds the list and stats without selecting an item.
        if (itemIndex != -1)
        {
            ShowItem(itemIndex);
        }
        foreach (MenuButton menuButton in marketButtons)
        {
            menuButton.Selected(menuButton.pageNo == marketIndex);
        }
    }

    public void ShowItem(int itemIndex)
    {
        currentItem = itemIndex;
        // An index past the end of the array does nothing.
        if (inventory[currentMarket].Length > itemIndex)
        {
            MarketItem item = inventory[currentMarket][itemIndex];
            // Hidden items are skipped forward. For example, if items 2 and 3 are hidden, asking
            // for 2 shows item 4. If no later item is visible, the loop stops on the hidden item.
            while (item.hidden)
            {
                if (inventory[currentMarket].Length > (++itemIndex))
                {
                    item = inventory[currentMarket][itemIndex];
                }
                else
                {
                    break;
                }
            }
            InitItemData(item);
        }
    }

    public void ShowItem(int marketIndex, int itemIndex)
    {
        ShowMarket(marketIndex, itemIndex);
    }

    void OnEnable()
    {
        UI.Instance.mapHelper.fullMapCanvas.gameObject.SetActive(false);
        mainButtonRow.SetActive(false);
        if (firstRun)
        {
            // The first showing waits 0.01 seconds of real time, so it still fires while
            // Time.timeScale is 0.
            LeanTween.delayedCall(0.01f, FirstShow).setUseEstimatedTime(true);
        }
        else
        {
            ShowMarket(0, 0);
        }
    }

    void FirstShow()
    {
        ShowMarket(0, 0);
        firstRun = false;
    }

    void OnDisable()
    {
        foreach (Transform item in anchor) { Destroy(item.gameObject); }
        selectedItem = null;
        UI.Instance.mapHelper.fullMapCanvas.gameObject.SetActive(true);
        mainButtonRow.SetActive(true);
    }

    public void ItemClicked(int itemNo)
    {
        ShowItem(itemNo);
    }

    public void MarketButtonClicked(int buttonNo)
    {
        ShowMarket(buttonNo, 0);
    }

    public void InitItemData(MarketItem item)
    {
        // Re-selecting the current item does nothing. Callers clear selectedItem to force a
        // redraw.
        if (selectedItem != item) { selectedItem = item; item.ShowItemDetails(this); }
    }


    // update the top stats with the latest info
    void UpdateStats()
    {
        // stats needs at least four entries, in the order level, cash, weed, ice.
        stats[0].text = WL.Instance.Level.ToString();
        stats[1].text = WL.Instance.Cash.ToString();
        stats[2].text = WL.Instance.Weed.ToString();
        stats[3].text = WL.Instance.Ice.ToString();
    }

    // the list of buttons panel
    void UpdateContentPanel()
    {
        // Destroy is deferred, so the old buttons remain until the end of the frame.
        foreach (Transform child in contentPanel) { Destroy(child.gameObject); }
        MarketItem[] items = inventory[currentMarket];
        for (int i = 0; i < items.Length; ++i)
        {
            if(!items[i].hidden)
            {
                MarketButton button = Instantiate(buttonPrefab);
                // Passing false keeps the prefab's local layout rather than its world position.
                button.transform.SetParent(contentPanel, false);
                button.Init(this, items[i], i);
            }
        }
    }

    public void Refresh(MarketItem item)
    {
        selectedItem = null;
        // This rebuilds the list and stats without selecting an item, then shows the given item
        // again.
        ShowMarket(currentMarket, -1);
        InitItemData(item);
    }
}
