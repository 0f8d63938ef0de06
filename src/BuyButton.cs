using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The market's buy button. Setup puts it back to its plain state (price in Ice, the level
/// requirement shown, clickable), refuses while the player's level is below the item's, then
/// lets the item change it (SetBuyText). A click goes to the item shown.
/// </summary>
public class BuyButton : MonoBehaviour
{
	public Text actionText;
	public Text priceText;
	public Image currencyImage;
	public Sprite cashSprite;
	public Sprite iceSprite;
	public GameObject required;     // the level requirement
	public Text requiredText;
	public GameObject price;
	public Button button;

	MarketItem item;

	void Start()
	{
		button.onClick.AddListener(OnClick);
	}

	public void Setup(MarketItem item)
	{
		this.item = item;

		required.SetActive(true);
		requiredText.text = "LEVEL " + item.level;
		price.SetActive(true);
		priceText.text = item.price.ToString();
		currencyImage.sprite = iceSprite;
		button.interactable = WL.Instance.Level >= item.level;

		item.SetBuyText(this);
	}

	void OnClick()
	{
		item.OnClick();
	}
}
