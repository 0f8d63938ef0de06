/*
 * Car entry for the market: it fills the shared stat bars from its speed, handling and durability.
 * Once the car is owned, the buy button becomes a gas purchase priced in cash.
 */
using UnityEngine;

public class CarItem : MarketItem
{
    [Header("ITEM DATA")]
    public GameObject carPrefab;
    public CarLogic carLogic;
    public float speed;
    public float handling;
    public float durability;
    public int gasPrice = 0;

    public override void SetupStatBars(MarketUI market)
    {
        market.itemStatUI[0].gameObject.SetActive(true);
        // CeilToInt rounds each stat up for its bar, so a speed of 3.2 shows as 4.
        market.itemStatUI[0].Init("SPEED",Mathf.CeilToInt(speed));

        market.itemStatUI[1].gameObject.SetActive(false);
        market.itemStatUI[1].Init("HANDLING", Mathf.CeilToInt(handling));

        market.itemStatUI[2].gameObject.SetActive(true);
        market.itemStatUI[2].Init("DURABILITY", Mathf.CeilToInt(durability));
    }

    public override void SetBuyText(BuyButton buyButton)
    {
        // An owned car offers gas at gasPrice, which defaults to 0, with the cash sprite. An
        // unowned car only gets its action label changed here.
        if (owned > 0)
        {
            buyButton.actionText.text = "BUY GAS!";
            buyButton.priceText.text = gasPrice.ToString();
            buyButton.currencyImage.sprite = buyButton.cashSprite;
        }
        else
        {
            buyButton.actionText.text = "BUY NOW!";
        }
    }
}
