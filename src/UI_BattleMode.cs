/*
 * Each handler writes its mode into the shared UserData.SceneType and BattleInit before opening a
 * window. UI_CharacterSelect later loads the scene held in SceneType. Defense goes through the
 * wave-count window first, while raid, random dungeon and carriage go straight to character
 * select.
 */
using UnityEngine;

/// <summary>
/// Battle mode picker; each choice records the scene type and the mode's first stage (row 0 of each
/// spawn table is empty) before opening the next window.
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

        // The message object is visible only while the client is in a Photon room. It is set again
        // each time the window is shown.
        m_objMessage.SetActive(PhotonNetwork.inRoom);
    }

	public void OnClickDefenseMode()
    {
        // Defense is the only mode that opens DefenseMode instead of CharacterSelect, so a wave
        // count is chosen before the character.
        UserData.Instance.SceneType = SCENE_TYPE.Defense;
        UserData.Instance.BattleInit.StageIndex = 1;
        UserData.Instance.BattleInit.DungeonType = DUNGEON_TYPE.DEFENSE;
        UIManager.Instance.ShowWindow(UIManager.WindowState.DefenseMode);
    }

    public void OnClickRaidMode()
    {
        // Same steps as defense, but this opens CharacterSelect directly, so WaveCount keeps
        // whatever value an earlier choice left in BattleInit.
        UserData.Instance.SceneType = SCENE_TYPE.Raid;
        UserData.Instance.BattleInit.StageIndex = 1;
        UserData.Instance.BattleInit.DungeonType = DUNGEON_TYPE.RAID;
        UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
    }

    public void OnClickRandomDungeon()
    {
        UserData.Instance.SceneType = SCENE_TYPE.RandomDungeon;
        UserData.Instance.BattleInit.StageIndex = 1;
        UserData.Instance.BattleInit.DungeonType = DUNGEON_TYPE.RANDOM_DUNGEON;
        UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
    }

    public void OnClickCarriageMode()
    {
        UserData.Instance.SceneType = SCENE_TYPE.Carriage;
        UserData.Instance.BattleInit.StageIndex = 1;
        UserData.Instance.BattleInit.DungeonType = DUNGEON_TYPE.CARRIAGE;
        UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
    }

    public void OnClickMap()
    {
        // Map loads its scene directly. It writes nothing to SceneType or BattleInit.
        MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Map);
    }

	public void OnClickClose()
    {
        DoHide();
    }
}
