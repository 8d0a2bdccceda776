using UnityEngine;

/// <summary>
/// Battle mode picker; each choice records the scene type before opening the next window.
/// </summary>
public class UI_BattleMode : UIWindow
{
    public GameObject m_objMessage;

    public override void DoInit()
    {
        base.DoInit();
    }
    
    public override void DoShow(int aDepth)
    {
        base.DoShow(aDepth);

        // The message shows only while in a Photon room.
        m_objMessage.SetActive(PhotonNetwork.inRoom);
    }

	public void OnClickDefenseMode()
    {
        UserData.Instance.SceneType = SCENE_TYPE.Defense;
        // Defense goes through the wave count window first; the other modes go straight to hero
        // selection.
        UIManager.Instance.ShowWindow(UIManager.WindowState.DefenseMode);
    }

    public void OnClickRaidMode()
    {
        UserData.Instance.SceneType = SCENE_TYPE.Raid;
        UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
    }

    public void OnClickRandomDungeon()
    {
        UserData.Instance.SceneType = SCENE_TYPE.RandomDungeon;
        UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
    }

    public void OnClickCarriageMode()
    {
        UserData.Instance.SceneType = SCENE_TYPE.Carriage;
        UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
    }

    public void OnClickMap()
    {
        MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Map);
    }

	public void OnClickClose()
    {
        DoHide();
    }
}
