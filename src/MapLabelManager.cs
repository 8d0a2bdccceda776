/*
 * Drives a clickable map label in two modes: a plain map entry whose click forwards its index to a
 * caller-supplied callback, and a dungeon entry whose click runs SetDungeon. Awake caches the
 * UILabel that both SetData overloads restyle, so neither overload can run before Awake. The
 * dungeon overload finds the player's record for that dungeon type and position and shows the
 * clear marker from it. It then routes clicks into battle setup, which picks a scene type and
 * opens a window.
 */
using UnityEngine;

public class MapLabelManager : MonoBehaviour
{
    /// <summary>
    /// Clear marker: always hidden by the map overload, mirrors the record's Clear flag in the
    /// dungeon overload.
    /// </summary>
    public GameObject m_objClear;
    UILabel m_label = null;
    USER_DUNGEON_DATA m_userDungeonData = null;
    /// <summary>
    /// Receives m_index on click; when null, OnClick does nothing.
    /// </summary>
    DelegateInt m_callBack = null;

    DUNGEON_TYPE m_dungeonType = 0;
    int m_index = 0;

    private void Awake()
    {
        m_label = GetComponent<UILabel>();
    }


    public void SetData(int _index, MAP_TYPE _mapType, string _label, DelegateInt _callBack = null)
    {
        m_index = _index;
        m_callBack = _callBack;

        // Hides the marker that an earlier dungeon setup may have shown.
        if (m_objClear.activeSelf)
        {
            m_objClear.SetActive(false);
        }

        // COUNTRY labels get size 40; every other map type gets 25.
        switch (_mapType)
        {
            case MAP_TYPE.COUNTRY:
                {
                    m_label.fontSize = 40;
                }
                break;
            default:
                {
                    m_label.fontSize = 25;
                }    
                break;
        }

        m_label.text = StringManager.ParseString(_label);
    }

    public void SetData(DUNGEON_TYPE _dungeonType, int _index,  int _positionIndex, string _label)
    {
        m_dungeonType = _dungeonType;
        m_index = _index;
        //던전별 유저데이터
        m_userDungeonData = UserData.Instance.DungeonData.Find((USER_DUNGEON_DATA I) => { return I.DungeonType == m_dungeonType && I.PositionIndex == _positionIndex; });

        //클리어 체크
        if (m_userDungeonData != null && m_objClear.activeSelf != m_userDungeonData.Clear)
        {
            // Changes only when a record exists; with no match the marker keeps its previous
            // state.
            m_objClear.SetActive(m_userDungeonData.Clear);
        }

        m_label.fontSize = 20;
        m_label.text = StringManager.ParseString(_label);
        // Replaces any earlier callback, so OnClick passes m_index into SetDungeon.
        m_callBack = SetDungeon;
    }

    public void OnClick()
    {
        if (m_callBack != null)
        {
            m_callBack(m_index);
        }
    }

    private void SetDungeon(int _index)
    {
        //최초클리어 확인
        if(m_userDungeonData == null || m_userDungeonData.Clear)
        {
            // A missing record and an already cleared dungeon both end here with the same notice.
            MonoSingleton<NoticeManager>.Instance.ShowMessage("이미 던전을 클리어 하였습니다.", "UI");
            return;
        }

        //던전 데이터 셋팅
        UserData.Instance.BattleInit.StageIndex = _index;
        // The stage index is m_index, supplied through OnClick.
        UserData.Instance.BattleInit.DungeonType = m_dungeonType;

        // Types other than these four set BattleInit but change no scene and open no window.
        switch (m_dungeonType)
        {
            case DUNGEON_TYPE.RANDOM_DUNGEON:
                {
                    //씬 보냄
                    UserData.Instance.SceneType = SCENE_TYPE.RandomDungeon;

                    //캐릭터 선택창 오픈
                    UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
                }
                break;

            // DEFENSE is the only case that opens the defense-mode window instead of character
            // select.
            case DUNGEON_TYPE.DEFENSE:
                {
                    //씬 보냄
                    UserData.Instance.SceneType = SCENE_TYPE.Defense;

                    //방어모드 선택창 오픈
                    UIManager.Instance.ShowWindow(UIManager.WindowState.DefenseMode);
                }
                break;

            case DUNGEON_TYPE.CARRIAGE:
                {
                    //씬 보냄
                    UserData.Instance.SceneType = SCENE_TYPE.Carriage;

                    //캐릭터 선택창 오픈
                    UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
                }
                break;

            case DUNGEON_TYPE.RAID:
                {
                    //씬 보냄
                    UserData.Instance.SceneType = SCENE_TYPE.Raid;

                    //캐릭터 선택창 오픈
                    UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
                }
                break;

        }
    }

}
