/*
 * Shows the end-of-battle result and applies its rewards to the user data. The m_end flag lets WIN
 * and DEFEAT run only once per panel. WIN also counts a daily dungeon mission and adds the
 * experience reward for the current dungeon type; both then call SetItem. SetItem adds the
 * battle's experience, gold and dropped items to UserData and fills the labels and the item grid.
 * OnClickExit returns to the lobby.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Defense_ResultPanel : MonoBehaviour
{
    public UILabel m_labelExp;
    public UILabel m_labelTitle;
    public UILabel m_labelGold;
    public UIProgressBar m_progressExp;
    public UIGrid m_grid;
    public GameObject m_item;
    public GameObject m_winParticle;
    public GameObject m_loseParticle;
    public GameObject m_objLevelUp;

    /// <summary>
    /// Set by the first WIN or DEFEAT call, so a second result call of either kind returns before
    /// granting anything again.
    /// </summary>
    private bool m_end;

    public void WIN()
    {
        if (m_end)
            return;

        m_end = true;
        UserData.Instance.SetDailyQuest(MISSION_TYPE.DUNGEON, 1);
        gameObject.SetActive(true);

        // Each dungeon type reads its experience reward from its own manager's spawn data. A type
        // not listed here adds no reward, and the panel still continues. This runs before SetItem,
        // which then reads BattleManager.m_exp.
        switch (UserData.Instance.BattleInit.DungeonType)
        {
            case DUNGEON_TYPE.RAID:
                MonoSingleton<BattleManager>.Instance.SetAddExp((int)MonoSingleton<RaidManager>.Instance.RaidSpawnData.Exp);
                break;
            case DUNGEON_TYPE.DEFENSE:
                MonoSingleton<BattleManager>.Instance.SetAddExp((int)MonoSingleton<DefenseManager>.Instance.m_spawnManager.SPAWN_DATA.Exp);
                break;
            case DUNGEON_TYPE.CARRIAGE:
                MonoSingleton<BattleManager>.Instance.SetAddExp((int)MonoSingleton<CarriageManager>.Instance.SPAWN_DATA.Exp);
                break;
            case DUNGEON_TYPE.RANDOM_DUNGEON:
                MonoSingleton<BattleManager>.Instance.SetAddExp((int)MonoSingleton<RandomDungeonManager>.Instance.SPAWN_DATA.Exp);
                break;
        }

        m_labelTitle.text = "게임 종료";
        SetItem();
    }

    public void DEFEAT()
    {
        if (m_end)
            return;

        m_end = true;
        gameObject.SetActive(true);
        m_labelTitle.text = "게임 종료";

        SetItem();
    }

    private void SetItem()
    {
        // Clears the grid first, so a refill does not stack slots from an earlier fill.
        NGUITools.DestroyChildren(m_grid.transform);

        // 경험치
        bool levelUp = UserData.Instance.AddExp(MonoSingleton<BattleManager>.Instance.m_exp);

        // 레벨업 했다면...
        if (levelUp)
            m_objLevelUp.SetActive(true);

        // Read after AddExp, so the bar and label show the level and experience after this
        // battle's gain. Example: 30 of 120 gives a bar at 0.25.
        USER_LEVEL_DATA data = UserData.Instance.GetUserLevelData();
        m_progressExp.value = (float)(int)UserData.Instance.Exp / (float)(int)data.MaxExp;
        m_labelExp.text = string.Format("LV.{0} ({1}/{2}) + {3}", UserData.Instance.Level, UserData.Instance.Exp, data.MaxExp, MonoSingleton<BattleManager>.Instance.m_exp);
        m_labelGold.text = string.Format("{0:N0}", MonoSingleton<BattleManager>.Instance.m_dropGold);

        // Gold is credited here, and m_end limits it to once per result.
        UserData.Instance.SetCash(CASH_TYPE.GOLD, MonoSingleton<BattleManager>.Instance.m_dropGold, true);

        // 아이템
        UIScrollView scrollview = m_grid.GetComponentInParent<UIScrollView>();
        foreach (var item in MonoSingleton<BattleManager>.Instance.DROP_ITEM_LIST)
        {
            // 유저 데이터에 설정
            UserData.Instance.SetItemCount(item.Key, item.Value, true);

            // 아이템 생성
            GameObject obj = NGUITools.AddChild(m_grid.gameObject, m_item);
            obj.SetActive(true);
            // Each slot is a copy of the m_item template, with the dropped item's key as its index
            // and its value as the count. The drag component lets the slot scroll the enclosing
            // scroll view.
            obj.GetComponent<UI_EquipItem>().SetData(item.Key, 0, item.Value, OnClickItemDetail);
            obj.AddComponent<UIDragScrollView>().scrollView = scrollview;
        }
        // Lays out the slots and resets the scroll view only after every slot has been added.
        m_grid.Reposition();
        scrollview.ResetPosition();
    }

    private void OnClickItemDetail(int _index)
    {
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.ItemDetail);
        window.GetComponent<UI_ItemDetail>().SetData(_index);
    }

    public void OnClickExit()
    {
        MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Lobby);
    }
}
