/*
 * On the first trigger entry it shakes the camera and shows the raid's spawn comment; the flag
 * makes every later entry do nothing.
 */
using UnityEngine;

public class RaidChatManager : MonoBehaviour
{
    private bool _isChat;

    public void OnTriggerEnter(Collider other)
    {
        if (_isChat) return;

        _isChat = true;
        MonoSingleton<CameraManager>.Instance.SetState(CAMERA_STATE.SHAKE);
        MonoSingleton<NoticeManager>.Instance.ShowMessage(MonoSingleton<RaidManager>.Instance.RaidSpawnData.Comment, "UI");
    }
}
