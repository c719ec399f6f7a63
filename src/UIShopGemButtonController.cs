/*
 * Gem pack button: Init writes the gem count and the price label, for example price 0.99 shows
 * "$0.99", then registers the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopGemButtonController : UIShopButtonController
{
    public int numGem;
    public float price;

    public Text numGemText;
    public Text priceText;

    public IAPProductIdEnum productId;

    public override void Init()
    {
        numGemText.text = numGem.ToString();
        priceText.text = "$" + price.ToString();
        button = GetComponent<Button>();
        base.Init();
    }
}
