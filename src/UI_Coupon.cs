/*
 * Redeems a coupon code typed into m_inputCoupon. The button handler requires a Google Play
 * connection, then runs a coroutine that posts the code and the player's ID to a coupon web
 * service and parses the JSON answer. The parsed COUPON_DATA comes back through a callback: a
 * result of 0 shows the server's error message, and any other result grants the first item's count
 * as cash and closes the window.
 */
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using SA.Common.Pattern;

public class UI_Coupon : UIWindow
{
    public UIInput m_inputCoupon;

    public void OnClickUseCoupon()
    {
        if(Singleton<GooglePlayConnection>.Instance.IsConnected == false)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("구글 로그인을 하여야 합니다.", "UI");
            return;
        }
        StartCoroutine(SendURL(m_inputCoupon.value, (_couponData) => 
        {
            // A result of 0 is the failure case; any other value is treated as success.
            if(_couponData.result == 0)
            {
                MonoSingleton<NoticeManager>.Instance.ShowMessage(_couponData.error_msg, "UI");
            }
            else
            {
                // Only the first item is read, and its count arrives as a string, so "10" grants
                // 10 units of CASH.
                int count = int.Parse(_couponData.items[0].item_count);
                MonoSingleton<NoticeManager>.Instance.ShowMessage(string.Format("쿠폰 사용으로 [00ABFFFF]보석 {0}개[-]를 얻으셨습니다.", count), "UI");
                UserData.Instance.SetCash(CASH_TYPE.CASH, count, true);
                MonoSingleton<TopUIPanel>.Instance.UpdateData();
                UIManager.Instance.HideWindow();
            }
        }));
    }

    IEnumerator SendURL(string _coupon, System.Action<COUPON_DATA> _callBack)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("key", "COUPON_SERVICE_KEY");
        _wwwForm.AddField("coupon", _coupon);
        _wwwForm.AddField("id", Singleton<GooglePlayManager>.Instance.player.playerId);
        WWW _www = new WWW("https://couponsystems.kr/api/UseCoupon.php", _wwwForm);

        // Yielding the WWW suspends the coroutine until the request finishes.
        yield return _www;

        string _strData = _www.text;

        JsonSerializerSettings settings = new JsonSerializerSettings();

        // TypeNameHandling.None keeps the JSON from choosing which .NET types get created.
        settings.TypeNameHandling = TypeNameHandling.None;

        // A failed request, or a body that is empty or not a coupon answer, gives no data.
        COUPON_DATA _couponData = null;
        try
        {
            if (string.IsNullOrEmpty(_www.error))
                _couponData = JsonConvert.DeserializeObject<COUPON_DATA>(_strData, settings);
        }
        catch (JsonException)
        {
        }

        // Every failure path ends here with a notice and the callback is never called, so the
        // window stays open.
        if (_couponData == null)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("쿠폰 서버 연결에 실패하였습니다.", "UI");
            yield break;
        }

        _callBack(_couponData);
    }
}

/// <summary>
/// Field names match the keys of the service's JSON answer.
/// </summary>
public class COUPON_DATA
{
    public int result;
    public string benefit;

    public string error_code;
    public string error_msg;

    public List<COUPON_DATA_ITEM> items;
}

public class COUPON_DATA_ITEM
{
    public string item_code;
    public string item_count;
}
