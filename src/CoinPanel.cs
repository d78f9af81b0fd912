/*
 * Displays the player's coin count and the free-coin timer. While enabled, it registers three
 * callbacks with the coin manager (count changed, timer tick, limit reached) and removes them on
 * disable. It also takes currency-earn callbacks, formats counts into short strings such as 1.23K,
 * and spawns a banner when coins are spent.
 */
using System;
using UnityEngine;
using Lanretor.Util;
using UnityEngine.UI;

public class CoinPanel : MonoBehaviour, ICurrencyCallback {

  public CoinTimer coinTimer;
  public Text coinCountText;
  public Button buyButton;
  public JellyBouncer bouncer;
  public bool willUpdateImmediately = true;
  public GameObject coinBannerPrefab;
  public Transform coinTransfer;
  public RectTransform bannerParent;

  private void OnEnable()
  {
    SetCoinCount(Grid.coinManager.Coins);
    // RemoveReference in OnDisable must receive these same three method groups to undo the
    // registration.
    Grid.coinManager.AddReference(OnUpdateCoin, OnCoinTimerCount, OnCoinLimitReached);
  }

  private void OnDisable()
  {
    Grid.coinManager.RemoveReference(OnUpdateCoin, OnCoinTimerCount, OnCoinLimitReached);
  }

  public void SetCoinTimer(int remainingTime)
  {
    coinTimer.ShowTimer(true);
    // The "00" format pads to two digits, so 5 shows as "05".
    coinTimer.SetTimeRemaining(remainingTime.ToString("00"));
  }

  public void SetCoinCount(int coinCount)
  {
    if (coinCountText != null)
      coinCountText.text = GetCoinString(coinCount);
  }

  public void HideTimer ()
  {
    coinTimer.ShowTimer(false);
  }

  public void OnUpdateCoin()
  {
    // When willUpdateImmediately is false, a coin-change notification leaves the displayed count
    // unchanged.
    if (willUpdateImmediately)
    {
        SetCoinCount(Grid.coinManager.Coins);
    }
  }

  public void OnCoinTimerCount(int remainingTime)
  {
    SetCoinTimer(remainingTime);
  }

  public void OnCoinLimitReached ()
  {
    HideTimer();
  }

  public void DidEarnCurrency (string type, float amount)
  {
    // The float amount is truncated to int before display, so 12.9 shows as 12.
    SetCoinCount( (int)amount);
  }


  public void DidFinishEarn (string type)
  {
    OnUpdateCoin();
  }

  private string GetCoinString(int coinCount) {

    return FormatNumber(coinCount);
  }

  static string FormatNumber(long number)
  {
     // For number 0 or less, Log10 is -Infinity or NaN. Math.Max returns 0 for -Infinity, giving
     // roundingUnit = 1.
     long roundingUnit = (long)
      Math.Pow(10, (int)Math.Max(0, Math.Log10(number) - 2));
     // Integer division keeps only the three leading digits. For 1234: Log10 is 3.09, minus 2
     // gives unit 10, so the number becomes 1230 and displays as 1.23K. For 123456: unit 1000
     // gives 123000, which displays as 123K.
     number = number / roundingUnit * roundingUnit; 
     if(number >= 1000000000)
             return (number / 1000000000D).ToString("0.##") + "B";
     if(number >= 1000000)
             return (number / 1000000D).ToString("0.##") + "M";
     if(number >= 1000)
             return (number / 1000D).ToString("0.##") + "K";
     // Values below 1000 get group separators only.
     return number.ToString("#,0");
  }

  public void EnableBuyButton (bool enabled)
  {
    buyButton.interactable = enabled;
  }

  public void SpendCoin (int amount)
  {
    GameObject banner = Instantiate(coinBannerPrefab);
    // The banner is given the parent and the transfer point along with the amount, then resized to
    // 36.
    banner.GetComponent<CoinBanner>().SpendAt(bannerParent, coinTransfer,amount);
    banner.GetComponent<CoinBanner>().Resize(36);
    banner.transform.localRotation = Quaternion.identity;
  }

}
