/*
 * Base of every market entry. ShowItemDetails fills the shared MarketUI with the title,
 * description, light choice, a 3D preview, stat bars and the buy button. Subclasses override the
 * preview, stat bars, buy text and click handling, and OnClick ends by refreshing the market with
 * this item. owned is runtime state that the inventory classes set and the overrides read.
 */
using UnityEngine;

public class MarketItem : MonoBehaviour
{
    [Header("MARKET DATA")]
    public string title;
    [TextArea]
    public string description;
    public Sprite icon;

    [Header("3D PREVIEW")]
    public GameObject previewPrefab;
    public float scale;
    public Vector3 offset;
    public Vector3 rotation;
    public bool spotLight;

    public bool hidden;

    [Header("REQUIREMENTS")]
    public int level = 1;
    public int price = 1;
    public bool usesIce = true;


    [HideInInspector]
    public int owned;


    public void ShowItemDetails(MarketUI market)
    {
        // The anchor is cleared unless it already holds a child named after this preview.
        // Reselecting the same item therefore keeps its model, and Setup3DPreview then skips
        // creating it.
        if (previewPrefab == null || market.anchor.FindChild(previewPrefab.name) == null)
        {
            foreach (Transform child in market.anchor)
            {
                GameObject.DestroyImmediate(child.gameObject);
            }
        }
        market.title.text = title;
        market.description.text = description;

        if (spotLight)
        {
            market.spotLight.gameObject.SetActive(true);
            market.pointLight.gameObject.SetActive(false);
        }
        else
        {
            market.spotLight.gameObject.SetActive(false);
            market.pointLight.gameObject.SetActive(true);
        }
        Setup3DPreview(market);
        SetupStatBars(market);

        market.buyButton.Setup(this);
    }

    public virtual void Setup3DPreview(MarketUI market)
    {
        if (previewPrefab != null && market.anchor.FindChild(previewPrefab.name) == null)
        {
            GameObject mini = GameObject.Instantiate(previewPrefab);
            mini.transform.name = previewPrefab.name;

            mini.transform.SetParent(market.anchor);
            mini.transform.localPosition = offset;
            // The single scale value is applied on all three axes.
            mini.transform.localScale = Vector3.one * scale;
            mini.transform.localRotation = Quaternion.Euler(rotation);
            mini.SetActive(true);

            Animator anim = mini.GetComponent<Animator>();
            if (anim != null)
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;

            Transform[] allChildren = mini.GetComponentsInChildren<Transform>(true);

            foreach (Transform child in allChildren)
            {
                // Layer 5 is Unity's built-in UI layer, and every child, including inactive ones,
                // is moved onto it.
                child.gameObject.layer = 5;
            }
        }
    }

    public virtual void SetupStatBars(MarketUI market)
    {
        // The base behaviour hides every stat bar, and subclasses switch on the ones they fill.
        foreach (StatItemUI statItem in market.itemStatUI)
        {
            statItem.gameObject.SetActive(false);
        }
    }

    public virtual void SetBuyText(BuyButton buyButton)
    {
        buyButton.actionText.text = "BUY NOW!";

    }
    public virtual void OnClick()
    {

        UI.Instance.marketUI.Refresh(this);

    }
}
