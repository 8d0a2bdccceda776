/*
 * Drives the world map screen: it draws a house and a name label for each settlement-type map
 * entry and places three randomly rolled dungeons on dungeon-type map slots. The dungeon set and
 * its refresh deadline are kept in UserData as timestamp strings, so they outlive this scene;
 * Start reads the stored deadline, Update counts down to it, and SetData(true) rolls a new set and
 * a new deadline once it passes or the player pays to refresh. SetData must fill the candidate
 * slot list before DungeonLoad runs, because DungeonLoad draws its positions from it. Spawned
 * objects are tracked so a rebuild can destroy the old ones first.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public GameObject m_obj3DParent = null;
    public GameObject m_obj2DParent = null;
    public UILabel m_labelTime = null;
    public UIToggle m_toggleMatch = null;

    /// <summary>
    /// Positions in MapDB.MAP_DATA (list indices, not the Index field) of DUNGEON-type entries;
    /// DungeonLoad removes each one it uses, so the three dungeons land on different slots.
    /// </summary>
    List<int> m_dungeonIndexList = new List<int>();
    /// <summary>
    /// Every house, label and dungeon model created by SetData and DungeonSetting, kept so the next
    /// SetData can destroy them before drawing again.
    /// </summary>
    List<GameObject> m_objGameObjectList = new List<GameObject>();

    /// <summary>
    /// Moment the current dungeon set expires; Update compares against it each frame and refreshes
    /// once it has passed.
    /// </summary>
    DateTime m_nextDateTime;

    #region UNITY_CALLBACK

    void Start()
    {
        try
        {
            // The stored deadline is a yyyyMMddHHmmss string; if it is missing or malformed the
            // parse throws and the catch forces a fresh roll, which writes a valid deadline back.
            m_nextDateTime = DateTime.ParseExact((string)UserData.Instance.DungeonRefreshNextTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            // Time comes from UnbiasedTime rather than DateTime.Now; an expired deadline means the
            // saved dungeons are stale, while a future one keeps them and only rebuilds the
            // visuals.
            if (UnbiasedTime.Instance.Now() > m_nextDateTime)
            {
                SetData(true);
            }
            else
            {
                SetData(false);
            }
        }
        catch
        {
            SetData(true);
        }

        // Restores the toggle from the saved matching option; OnClickMatchMonster writes changes
        // back.
        m_toggleMatch.value = UserData.Instance.MatchMonster;
    }

    void Update()
    {
        // Remaining time; it can be negative on the frame before the check below resets the
        // deadline.
        TimeSpan timeSpan = m_nextDateTime - UnbiasedTime.Instance.Now();
        // Above one hour the hour component is shown; at an hour or less the hour column is
        // written as a fixed 00.
        if (timeSpan.TotalHours > 1)
        {
            m_labelTime.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            m_labelTime.text = string.Format("00:{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
        }

        // SetData(true) moves the deadline about one cycle ahead, so this fires once per cycle
        // rather than every frame.
        if (UnbiasedTime.Instance.Now() > m_nextDateTime)
        {
            SetData(true);
        }
    }

    #endregion


    #region DATA

    /// <summary>
    /// Rebuilds the map; with _refresh it first discards the saved dungeons and computes a new
    /// deadline aligned to the cycle that began at DungeonRefreshFirstTime.
    /// </summary>
    void SetData(bool _refresh = false)
    {
        if (_refresh)
        {
            // Seconds already spent in the current cycle; stays 0 when the first time can't be
            // parsed or no more than one cycle has passed.
            int _second = 0;
            UserData.Instance.DungeonData.Clear();

            try
            {
                DateTime dateTimePrev = DateTime.ParseExact((string)UserData.Instance.DungeonRefreshFirstTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                TimeSpan timeSpan = UnbiasedTime.Instance.Now() - dateTimePrev;
                // Example with a 3600-second cycle: 8000 seconds since the first time gives 8000 %
                // 3600 = 800, so the deadline lands 3600 - 800 = 2800 seconds from now and
                // refreshes stay on the original schedule. With 2000 seconds elapsed the test
                // fails, _second stays 0 and a full cycle starts now.
                if (timeSpan.TotalSeconds > GlobalValue.DUNGEON_REFRESH_TIME)
                {
                    _second = (int)(timeSpan.TotalSeconds % GlobalValue.DUNGEON_REFRESH_TIME);
                }
            }
            catch
            {

            }

            m_nextDateTime = UnbiasedTime.Instance.Now().AddSeconds(GlobalValue.DUNGEON_REFRESH_TIME - _second);
            // The first time moves to the start of the current cycle, so the next modulo is measured
            // on the same cycle.
            UserData.Instance.DungeonRefreshFirstTime = (ObscuredString)UnbiasedTime.Instance.Now().AddSeconds(-_second).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            // Persisting both strings lets a later Start restore the countdown and decide whether
            // the saved dungeons are still valid.
            UserData.Instance.DungeonRefreshNextTime = (ObscuredString)m_nextDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        // Clear the candidate slots and destroy everything drawn earlier so repeated calls don't
        // stack duplicate objects.
        m_dungeonIndexList.Clear();
        int _listCount = m_objGameObjectList.Count;
        for (int i = 0; i < _listCount; i++)
        {
            Destroy(m_objGameObjectList[i]);
        }
        m_objGameObjectList.Clear();

        // Dungeon slots are only recorded as candidates here; every other entry gets a clickable
        // label, and the four settlement types also get a 3D house.
        _listCount = DataManager.MapDB.MAP_DATA.Count;
        for (int i = 0; i < _listCount; i++)
        {
            MAP_DATA mapData = DataManager.MapDB.MAP_DATA[i];
            if (mapData.MapType == MAP_TYPE.DUNGEON)
            {
                m_dungeonIndexList.Add(i);
            }
            else
            {
                if (mapData.MapType == MAP_TYPE.CAPITAL
                    || mapData.MapType == MAP_TYPE.CITY
                    || mapData.MapType == MAP_TYPE.TOWN
                    || mapData.MapType == MAP_TYPE.FISHING
                    )
                {
                    // The house prefab is loaded by the MapType enum name, so each settlement type
                    // needs a prefab of that name under the etc resource path.
                    GameObject _objMapHouse = NGUITools.AddChild(m_obj3DParent, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_ETC + mapData.MapType.ToString()));
                    _objMapHouse.transform.localPosition = new Vector3((int)mapData.X, (int)mapData.Y, 0.1f);
                    m_objGameObjectList.Add(_objMapHouse);
                }

                GameObject _objMapLabel = NGUITools.AddChild(m_obj2DParent, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_ITEM + "item_mapLabel"));
                _objMapLabel.transform.localPosition = new Vector3((int)mapData.X, (int)mapData.Y, 0.1f);
                // Labels are tilted -45 degrees on X, overriding the prefab's rotation; dungeon
                // models below use 90 degrees instead.
                _objMapLabel.transform.localEulerAngles = new Vector3(-45f, 0, 0);
                // The label reports back the entry's Index field, which OnClickMapLabel looks up
                // with Find rather than by list position.
                _objMapLabel.GetComponent<MapLabelManager>().SetData((int)mapData.Index, mapData.MapType, mapData.Name, OnClickMapLabel);
                m_objGameObjectList.Add(_objMapLabel);
            }
        }

        // On the refresh path this is always true, because DungeonData was cleared above;
        // otherwise saved dungeons are kept.
        if (UserData.Instance.DungeonData.Count == 0)
        {
            DungeonLoad();
        }

        // Runs even when DungeonLoad didn't, so saved dungeons are redrawn after every rebuild.
        DungeonSetting();
    }

    /// <summary>
    /// Only FISHING labels act, by loading the fishing scene; clicks on other map types fall
    /// through the switch and do nothing.
    /// </summary>
    void OnClickMapLabel(int _index)
    {
        MAP_DATA mapData = DataManager.MapDB.MAP_DATA.Find(I => I.Index == _index);

        switch (mapData.MapType)
        {
            case MAP_TYPE.FISHING:
                MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Fishing);
                break;
        }
    }

    /// <summary>
    /// 레벨에 해당 하는 던전을 3개 뽑음
    /// </summary>
    void DungeonLoad()
    {
        // Monster indices allowed for the player's current level; consulted only while the match
        // option is on.
        List<ObscuredInt> _spawnIndexList = UserData.Instance.GetUserLevelData().MatchMonster;

        // Rolls three dungeons, each taking a random remaining slot and a random type in 0..MAX-1,
        // so the slot list needs at least three entries.
        for (int i = 0; i < 3; i++)
        {
            USER_DUNGEON_DATA userDungeonData = new USER_DUNGEON_DATA();
            int dungeonIndexIndex = UnityEngine.Random.Range(0, m_dungeonIndexList.Count);
            userDungeonData.PositionIndex = m_dungeonIndexList[dungeonIndexIndex];
            userDungeonData.DungeonType = (DUNGEON_TYPE)UnityEngine.Random.Range(0, (int)DUNGEON_TYPE.MAX);
            userDungeonData.Clear = false;

            // Removing by value works because slot indices are unique; it keeps later rolls off
            // this position.
            m_dungeonIndexList.Remove(m_dungeonIndexList[dungeonIndexIndex]);

            // Counts rerolls for the current dungeon; reset for each of the three.
            int _breakCount = 0;
            while (true)
            {
                SPAWN_DATA spawnData = new SPAWN_DATA();
                MONSTER_DATA monsterData = new MONSTER_DATA();

                switch (userDungeonData.DungeonType)
                {
                    case DUNGEON_TYPE.RANDOM_DUNGEON:
                        {
                            // Range's upper bound is exclusive, so the row is picked from 1 to
                            // Count-1 and row 0 of each spawn table is not chosen.
                            userDungeonData.DungeonIndex = UnityEngine.Random.Range(1, DataManager.RandomDungeonSpawnDB.RANDOM_DUNGEON_SPAWN_DATA.Count);
                            spawnData = DataManager.RandomDungeonSpawnDB.RANDOM_DUNGEON_SPAWN_DATA[userDungeonData.DungeonIndex];
                            break;
                        }
                    case DUNGEON_TYPE.DEFENSE:
                        {
                            userDungeonData.DungeonIndex = UnityEngine.Random.Range(1, DataManager.DefenseSpawnDB.DEFENSE_SPAWN_DATA.Count);
                            spawnData = DataManager.DefenseSpawnDB.DEFENSE_SPAWN_DATA[userDungeonData.DungeonIndex];
                            break;
                        }
                    case DUNGEON_TYPE.CARRIAGE:
                        {
                            userDungeonData.DungeonIndex = UnityEngine.Random.Range(1, DataManager.CarriageSpawnDB.CARRIAGE_SPAWN_DATA.Count);
                            spawnData = DataManager.CarriageSpawnDB.CARRIAGE_SPAWN_DATA[userDungeonData.DungeonIndex];
                            break;
                        }
                    case DUNGEON_TYPE.RAID:
                        {
                            userDungeonData.DungeonIndex = UnityEngine.Random.Range(1, DataManager.RaidSpawnDB.RAID_SPAWN_DATA.Count);
                            RAID_SPAWN_DATA raidSpawnData = DataManager.RaidSpawnDB.RAID_SPAWN_DATA[userDungeonData.DungeonIndex];
                            // Raids take their monster from the raid row's boss index, a position
                            // in MONSTER_DATA; other types use the first entry of the first spawn
                            // group below.
                            monsterData = DataManager.MonsterDB.MONSTER_DATA[raidSpawnData.BossMonsterIndex];
                            break;
                        }
                }

                if (userDungeonData.DungeonType != DUNGEON_TYPE.RAID)
                {
                    monsterData = DataManager.MonsterDB.MONSTER_DATA[(int)spawnData.SpawnList[0][0].Index];
                }

                // With matching on, the loop rerolls until the monster is in the player's level
                // list, at most 100 times; then the last roll is kept.
                if (_spawnIndexList.Contains(monsterData.Index) && UserData.Instance.MatchMonster)
                {
                    break;
                }

                // With matching off this exits after the first roll, whatever the monster.
                if (!UserData.Instance.MatchMonster || _breakCount >= 100)
                {
                    break;
                }

                _breakCount++;
            }

            // Only type, table row, slot and cleared flag are saved; DungeonSetting re-derives the
            // monster from them.
            UserData.Instance.DungeonData.Add(userDungeonData);
        }
    }

    /// <summary>
    /// 로드 된 던전을 생성
    /// </summary>
    void DungeonSetting()
    {
        // If every saved dungeon is cleared, or none exist, the set is rerolled at once without
        // waiting for or moving the deadline; this relies on SetData having just refilled the slot
        // list.
        USER_DUNGEON_DATA uncleardungeonData = UserData.Instance.DungeonData.Find(I => I.Clear == false);
        if (uncleardungeonData == null)
        {
            UserData.Instance.DungeonData.Clear();
            DungeonLoad();
        }

        // Each dungeon gets two objects: a monster model on the 3D parent, built per type, then a
        // label on the 2D parent.
        int _count = UserData.Instance.DungeonData.Count;
        for (int i = 0; i < _count; i++)
        {
            USER_DUNGEON_DATA userDungeonData = UserData.Instance.DungeonData[i];
            GameObject _dungeonObj;
            // PositionIndex is a MAP_DATA list position, matching what DungeonLoad stored.
            MAP_DATA mapData = DataManager.MapDB.MAP_DATA[(int)userDungeonData.PositionIndex];
            string _dungeonName = string.Empty;

            SPAWN_DATA spawnData = new SPAWN_DATA();
            MONSTER_DATA monsterdata = new MONSTER_DATA();
            switch (userDungeonData.DungeonType)
            {
                // The four cases differ only in the table that supplies the monster and the
                // bracketed prefix of the label text; placement, 90/180 rotation, 200x scale and
                // layer are the same.
                case DUNGEON_TYPE.RANDOM_DUNGEON:
                    {
                        spawnData = DataManager.RandomDungeonSpawnDB.RANDOM_DUNGEON_SPAWN_DATA[userDungeonData.DungeonIndex];
                        monsterdata = DataManager.MonsterDB.MONSTER_DATA[(int)spawnData.SpawnList[0][0].Index];
                        _dungeonName = string.Format("[랜덤 던전]\n{0}", monsterdata.MonsterName);
                        _dungeonObj = NGUITools.AddChild(m_obj3DParent, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_MONSTER + monsterdata.PrefabName));
                        _dungeonObj.transform.localPosition = new Vector3((int)mapData.X, (int)mapData.Y, 0.1f);
                        _dungeonObj.transform.localEulerAngles = new Vector3(90f, 180f, 0f);
                        _dungeonObj.transform.localScale = new Vector3(200f, 200f, 200f);
                        _dungeonObj.layer = LayerMask.NameToLayer("Item_3D_UI");
                        NGUITools.SetChildLayer(_dungeonObj.transform, LayerMask.NameToLayer("Item_3D_UI"));
                        m_objGameObjectList.Add(_dungeonObj);
                        break;
                    }
                case DUNGEON_TYPE.DEFENSE:
                    {
                        spawnData = DataManager.DefenseSpawnDB.DEFENSE_SPAWN_DATA[userDungeonData.DungeonIndex];
                        monsterdata = DataManager.MonsterDB.MONSTER_DATA[(int)spawnData.SpawnList[0][0].Index];
                        _dungeonName = string.Format("[디펜스]\n{0}", monsterdata.MonsterName);
                        _dungeonObj = NGUITools.AddChild(m_obj3DParent, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_MONSTER + monsterdata.PrefabName));
                        _dungeonObj.transform.localPosition = new Vector3((int)mapData.X, (int)mapData.Y, 0.1f);
                        _dungeonObj.transform.localEulerAngles = new Vector3(90f, 180f, 0f);
                        _dungeonObj.transform.localScale = new Vector3(200f, 200f, 200f);
                        _dungeonObj.layer = LayerMask.NameToLayer("Item_3D_UI");
                        NGUITools.SetChildLayer(_dungeonObj.transform, LayerMask.NameToLayer("Item_3D_UI"));
                        m_objGameObjectList.Add(_dungeonObj);
                        break;
                    }
                case DUNGEON_TYPE.CARRIAGE:
                    {
                        spawnData = DataManager.CarriageSpawnDB.CARRIAGE_SPAWN_DATA[userDungeonData.DungeonIndex];
                        monsterdata = DataManager.MonsterDB.MONSTER_DATA[(int)spawnData.SpawnList[0][0].Index];
                        _dungeonName = string.Format("[마차 호송]\n{0}", monsterdata.MonsterName);
                        _dungeonObj = NGUITools.AddChild(m_obj3DParent, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_MONSTER + monsterdata.PrefabName));
                        _dungeonObj.transform.localPosition = new Vector3((int)mapData.X, (int)mapData.Y, 0.1f);
                        _dungeonObj.transform.localEulerAngles = new Vector3(90f, 180f, 0f);
                        _dungeonObj.transform.localScale = new Vector3(200f, 200f, 200f);
                        _dungeonObj.layer = LayerMask.NameToLayer("Item_3D_UI");
                        NGUITools.SetChildLayer(_dungeonObj.transform, LayerMask.NameToLayer("Item_3D_UI"));
                        m_objGameObjectList.Add(_dungeonObj);
                        break;
                    }
                case DUNGEON_TYPE.RAID:
                    {
                        RAID_SPAWN_DATA raidSpawnData = DataManager.RaidSpawnDB.RAID_SPAWN_DATA[userDungeonData.DungeonIndex];
                        monsterdata = DataManager.MonsterDB.MONSTER_DATA[raidSpawnData.BossMonsterIndex];
                        _dungeonName = string.Format("[레이드]\n{0}", monsterdata.MonsterName);
                        _dungeonObj = NGUITools.AddChild(m_obj3DParent, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_MONSTER + monsterdata.PrefabName));
                        _dungeonObj.transform.localPosition = new Vector3((int)mapData.X, (int)mapData.Y, 0.1f);
                        _dungeonObj.transform.localEulerAngles = new Vector3(90f, 180f, 0f);
                        _dungeonObj.transform.localScale = new Vector3(200f, 200f, 200f);
                        _dungeonObj.layer = LayerMask.NameToLayer("Item_3D_UI");
                        NGUITools.SetChildLayer(_dungeonObj.transform, LayerMask.NameToLayer("Item_3D_UI"));
                        m_objGameObjectList.Add(_dungeonObj);
                        break;
                    }
            }

            // The variable is reused for the label; the model was already added to the tracking
            // list inside the switch.
            _dungeonObj = NGUITools.AddChild(m_obj2DParent, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_ITEM + "item_mapLabel"));
            _dungeonObj.transform.localPosition = new Vector3((int)mapData.X, (int)mapData.Y, 0.1f);
            _dungeonObj.transform.localEulerAngles = new Vector3(-45f, 0, 0);
            // This overload takes dungeon type, table row and slot instead of the map Index used
            // by settlement labels.
            _dungeonObj.GetComponent<MapLabelManager>().SetData(userDungeonData.DungeonType, userDungeonData.DungeonIndex, (int)userDungeonData.PositionIndex, _dungeonName);
            m_objGameObjectList.Add(_dungeonObj);
        }
    }

    #endregion

    #region UI

    public void OnClickClose()
    {
        MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Lobby);
    }

    /// <summary>
    /// Only stores the flag; it affects the next DungeonLoad roll, not dungeons already shown.
    /// </summary>
    public void OnClickMatchMonster(bool _enable)
    {
        UserData.Instance.MatchMonster = _enable;
    }

    /// <summary>
    /// Asks for confirmation first; OnClick_Yes does the refresh and OnClick_No only closes the
    /// dialog.
    /// </summary>
    public void OnClickRefresh()
    {
        UIWindow _win = UIManager.Instance.ShowWindow(UIManager.WindowState.Message, false);
        _win.GetComponent<UI_Message>().SetData("[00ABFFFF]보석 5개[-]를 소모하여 던전을 갱신 하시겠습니까?", "갱신", "취소", OnClick_Yes, OnClick_No);
    }

    void OnClick_Yes()
    {
        // The dialog closes before the cash check, so it goes away even when the player can't pay.
        UIManager.Instance.HideWindow();

        // With fewer than 5 gems the shortage message is shown and dungeons and deadline stay
        // untouched.
        if (UserData.Instance.GetCash(CASH_TYPE.CASH) < 5)
        {
            GlobalValue.LackCashMessage(CASH_TYPE.CASH, "UI");
            return;
        }

        // Reached only after the balance check passes; then the set is cleared and SetData(true)
        // rolls new dungeons and recomputes the deadline from DungeonRefreshFirstTime.
        UserData.Instance.SetCash(CASH_TYPE.CASH, 5, false);

        UserData.Instance.DungeonData.Clear();

        SetData(true);
    }

    void OnClick_No()
    {
        UIManager.Instance.HideWindow();
    }

    public void OnClickHelp()
    {
        GLink.sharedInstance().executeArticle(12);
    }

    #endregion
}
