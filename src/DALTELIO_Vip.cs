using DD;
using System;
using UnityEngine;

/// <summary>
/// The VIP screen (scene "vip"): a week, month or year subscription through billing. While it is
/// open, taps don't reach the runner.
/// </summary>
public class DALTELIO_Vip : MonoBehaviour
{
    void Awake()
    {
        GameRoot.Instance.Is_Load_Vip = true;
    }

    public void Func_点击周订阅()
    {
        Func_购买("item02", () => GamePref.sInstance.WeekSubscription = true);
    }

    public void Func_点击月订阅()
    {
        Func_购买("item03", () => GamePref.sInstance.MonthSubscription = true);
    }

    public void Func_点击年订阅()
    {
        Func_购买("item04", () => GamePref.sInstance.YearSubscription = true);
    }

    /// <summary>
    /// Only a purchase without an error saves the subscription and tells the ad characters.
    /// </summary>
    void Func_购买(string item, Action save)
    {
        GamePool.Spawn按钮点击(this);
        DDIap.sInstance.Buy(item, (string aItemID, string errInfo) =>
        {
            if (!String.IsNullOrEmpty(errInfo))
            {
                DDLog.LogError(errInfo);
                return;
            }
            save();
            DDEvent.SendEvent(GameEventType.购买vip更新UI, null);
        });
    }

    public void Func_点击Exit()
    {
        GamePool.Spawn按钮点击(this);
        GameRoot.Instance.Is_Load_Vip = false;
        DDLoadLevel.PopScene(1);
    }
}
