/*
 * Wraps Unity Ads for two flows that both start at Advertisement.Show, with the result arriving
 * later in a callback. ShowAds plays a rewarded ad only once the cooldown saved in
 * UserData.AdsTimer has passed, and OnShowResult grants the reward and starts the next cooldown.
 * StatusInitShowAds plays an ad and then runs a caller-supplied delegate. Load initializes the
 * Advertisement service that both flows use.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Globalization;

public delegate void DelegateVoid();
public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Holds only the delegate from the latest StatusInitShowAds call, since each call overwrites
    /// it. OnShowResultStatusInit invokes whichever delegate was stored last.
    /// </summary>
    private static DelegateVoid m_callBack;

    public static void Load()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    public static void ShowAds()
    {
        ShowOptions options = new ShowOptions();

        options.resultCallback = OnShowResult;

        try
        {
            // AdsTimer holds the end of the cooldown as a yyyyMMddHHmmss string, and UnbiasedTime
            // supplies both clocks. If parsing throws, the catch below plays the ad without any
            // cooldown check.
            DateTime ads_clean_time = DateTime.ParseExact(UserData.Instance.AdsTimer, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            TimeSpan cTime = UnbiasedTime.Instance.Now() - ads_clean_time;

            // Example: a reward finished at 12:00:00 stores 12:02:00. A call at 12:01 then shows
            // nothing, while one at 12:02 or later plays the ad.
            if (ads_clean_time <= UnbiasedTime.Instance.Now())
            {
                Advertisement.Show(options);
            }
        }
        catch (Exception ex)
        {
            Advertisement.Show(options);
        }
    }
    public static void StatusInitShowAds(DelegateVoid _callBack)
    {
        m_callBack = _callBack;
        ShowOptions options = new ShowOptions();
        options.resultCallback = OnShowResultStatusInit;

        Advertisement.Show(options);
    }

    private static void OnShowResult(ShowResult _result)
    {
        switch (_result)
        {
            case ShowResult.Finished:
                {
                    Debug.Log("Finished");
                    // Grants 20 CASH-type currency, shows a notice and refreshes TopUIPanel.
                    MonoSingleton<NoticeManager>.Instance.ShowMessage("광고 보상으로 [00ABFFFF]보석 20개[-]를 얻었습니다.", "UI");
                    UserData.Instance.SetCash(CASH_TYPE.CASH, 20, true);
                    MonoSingleton<TopUIPanel>.Instance.UpdateData();

                    // Starts the two-minute cooldown that ShowAds checks.
                    UserData.Instance.AdsTimer = UnbiasedTime.Instance.Now().AddMinutes(2).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                    MonoSingleton<UI_MainMenu>.Instance.SetAdsTimer(true);
                    break;
                }
            case ShowResult.Skipped:
                {
                    Debug.Log("Skipped");
                    break;
                }
            case ShowResult.Failed:
                {
                    Debug.Log("Failed");
                    MonoSingleton<NoticeManager>.Instance.ShowMessage("더 이상 광고를 볼 수 없습니다.", "UI");
                    break;
                }
        }
    }
    private static void OnShowResultStatusInit(ShowResult _result)
    {
        switch (_result)
        {
            case ShowResult.Finished:
                {
                    // Failed runs the callback too, so the caller continues even when no ad could
                    // play. Skipped never calls it.
                    m_callBack();
                    break;
                }
            case ShowResult.Skipped:
                {
                    break;
                }
            case ShowResult.Failed:
                {
                    m_callBack();
                    break;
                }
        }
    }
}
