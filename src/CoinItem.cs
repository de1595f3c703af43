/*
 * Binds one coin-pack button in the shop. The constructor finds the Number and Amount labels and
 * the Button on the given transform, and a click starts a purchase of the pack's product id
 * through IAPManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class CoinItem
{
    private Text _Money;
    private Text _Coin;
    private Button _Button;

    private GameDef.CoinDefine _CoinDefine;

    public CoinItem(Transform parent, GameDef.CoinDefine coinDefine)
    {
        _CoinDefine = coinDefine;
        _Money = parent.Find("Number").GetComponent<Text>();
        _Coin = parent.Find("Amount").GetComponent<Text>();
        _Button = parent.GetComponent<Button>();
        _Button.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Writes the configured price and amount, then UpdatePrice replaces the price with the store's
    /// localized string when one is available.
    /// </summary>
    public void SetInformation()
    {
        _Money.text = _CoinDefine.Price.ToString();
        _Coin.text = _CoinDefine.Num.ToString();
        UpdatePrice();
    }

    private void OnClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        IAPManager.Instance.OnPurchase(_CoinDefine.ProductID);
    }

    public void UpdatePrice()
    {
        ProductMetadata data = IAPManager.Instance.GetProductMetadataByID(_CoinDefine.ProductID);
        // Without store metadata for the product, the configured price stays in place.
        if (data != null)
        {
            _Money.text = data.localizedPriceString;
        }
    }
}
