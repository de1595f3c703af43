/*
 * Wraps TalkingData Game Analytics calls for accounts, virtual-currency charges and rewards, item
 * use, missions and custom events, reached through the static Instance set in Start. The session
 * starts with a platform-dependent channel and an account keyed by the device's unique identifier.
 * It ends when the app pauses and starts again on resume.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDef;

public class TDGAManager : MonoBehaviour
{
    public static TDGAManager Instance;

    private TDGAAccount _Account;

    private void Start()
    {
        Instance = this;
        InitTalkingData();
    }

    private void InitTalkingData()
    {
        // Each platform starts its session under its own channel name. On any other platform no
        // session is started, but the account is still set.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "魂世界iOS");
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "play.google.com");
        }
        // SetLevel depends on this assignment, so it must not be called before Start has run.
        _Account = TDGAAccount.SetAccount(SystemInfo.deviceUniqueIdentifier);
    }

    public void SetLevel(int level)
    {
        _Account.SetLevel(level);
    }

    #region 充值相关

    public void OnChargeRequest(string orderId, string iapId, double currencyAmount, double virtualCurrencyAmount)
    {
        // Reported with a fixed currency code and payment-type string, plus the real price and the
        // virtual coin amount from the caller.
        TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, "USD", virtualCurrencyAmount, "Google");
    }
    public void OnChargeSuccess(string orderId)
    {
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }

    #endregion
    #region 货币奖励

    public void OnReward(double virtualCurrencyAmount, string reason)
    {
        TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
    }

    #endregion

    #region 物品相关

    public void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }
    public void OnUse(string item, int itemNumber)
    {
        TDGAItem.OnUse(item, itemNumber);
    }

    #endregion

    #region 关卡相关

    public void OnMissionBegin(int missionID)
    {
        // Mission IDs are sent as strings; begin, completed and failed events pair up by the same
        // converted ID.
        TDGAMission.OnBegin(missionID.ToString());
    }
    public void OnMissionCompleted(int missionID)
    {
        TDGAMission.OnCompleted(missionID.ToString());
    }
    public void OnMissionFailed(int missionID, string failCause)
    {
        TDGAMission.OnFailed(missionID.ToString(), failCause);
    }

    #endregion

    #region 自定义事件


    public void OnEvent(string reason, string infoReason, object info)
    {
        // Sends one key/value pair under the given event name.
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add(infoReason, info);
        TalkingDataGA.OnEvent(reason, map);
    }

    #endregion

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            TalkingDataGA.OnEnd();
        }
        else
        {
            // Resuming reruns the full start-up, including setting the account again.
            InitTalkingData();
        }
    }
}
