/*
 * On Start, opens the GLink home view and, when Google Play is connected, syncs a
 * playerId:nickname user ID, guarded by UserData.IsCafeLoad so it runs only once.
 */
using UnityEngine;
using SA.Common.Pattern;

public class CafeSDKManager : MonoBehaviour
{
    void Start()
    {
        if(!UserData.Instance.IsCafeLoad)
        {
            UserData.Instance.IsCafeLoad = true;
            GLink.sharedInstance().executeHome();

            if(Singleton<GooglePlayConnection>.Instance.IsConnected)
            {
                print("Set Game User ID : " + Singleton<GooglePlayManager>.Instance.player.name);
                GLink.sharedInstance().syncGameUserId(Singleton<GooglePlayManager>.Instance.player.playerId + ":" + UserData.Instance.NickName);
            }
        }
    }
}
