/*
 * Lobby scene controller. Awake caches the scene's UIRoot, resets the time scale, spawns the
 * player character and starts lobby music. LoadCharacter points m_heroController at the new
 * instance, and the chat and campfire code use that field as the local hero for RPCs. The class
 * also looks up preset place entries by type and pools item-pickup popups.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyManager : MonoSingleton<LobbyManager> {

    public enum PLACE_TYPE { NONE, STORE, LOBBY_STORE }

    [System.Serializable]
    public class PlaceEntryData
    {
        public PLACE_TYPE m_placeType;

        public Vector3 m_position = Vector3.zero;
        public Vector3 m_rotation = Vector3.zero;
    }

    public HeroController m_heroController;

    public PLACE_TYPE m_PLACE_STATE;

    private UIRoot m_uiroot;

    public List<PlaceEntryData> m_placeEntryDataList = new List<PlaceEntryData>();

    private List<GetItemCtrl> m_getItemCtrlList = new List<GetItemCtrl>();


    public UIRoot UIRoot
    {
        get { return m_uiroot; }
    }

    public void SetPlaceState(PLACE_TYPE aPLACE_TYPE)
    {
        m_PLACE_STATE = aPLACE_TYPE;
    }

    public PlaceEntryData GetPlaceEntryDataByPlace(PLACE_TYPE aPLACE_TYPE)
    {
        // Linear search that returns the first entry with a matching type, or null when none is
        // configured. Any later duplicates are ignored.
        foreach (PlaceEntryData placeEntryData in m_placeEntryDataList)
        {
            if (placeEntryData.m_placeType == aPLACE_TYPE)
                return placeEntryData;
        }
        return null;
    }

    void Awake()
    {
        m_uiroot = FindObjectOfType<UIRoot>();

        Time.timeScale = 1.0f;

        LoadCharacter();
        MonoSingleton<SoundManager>.Instance.PlayBGM(BGM_SOUND_TYPE.LOBBY, "Lobby_5");
    }

    public void LoadCharacter()
    {
        // The character prefab is loaded from Resources and instantiated on every call.
        GameObject heroCharacter = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_HERO + "Character"));
        // When a controller is already assigned, the new character takes its position and
        // rotation; otherwise it keeps the prefab's pose.
        if (m_heroController != null)
        {
            heroCharacter.transform.position = m_heroController.transform.position;
            heroCharacter.transform.rotation = m_heroController.transform.rotation;
        }
        MonoSingleton<CameraManager>.Instance.HeroTarget = heroCharacter.transform;

        heroCharacter.name = "Character";

        // Assigned last, so from here on m_heroController refers to the spawned instance. The
        // previous object is not destroyed here.
        m_heroController = heroCharacter.GetComponent<HeroController>();
    }

    private void LoadNPC(int aIndex)
    {
        NPC_DATA npcData = DataManager.NpcDB.NPC_DATA.Find((NPC_DATA I) => { return I.Index == aIndex; });
    }

    public void ShowGetItem(int _index, int _cnt)
    {
        // Pool reuse: the first inactive popup is re-enabled and filled. A new one is created
        // under the UIRoot only when every popup is active, so the pool grows to the largest
        // number ever shown at once.
        for(int i = 0; i < m_getItemCtrlList.Count; ++i)
        {
            if(m_getItemCtrlList[i].gameObject.activeSelf == false)
            {
                m_getItemCtrlList[i].gameObject.SetActive(true);
                m_getItemCtrlList[i].SetData(_index, _cnt);
                return;
            }
        }

        // m_uiroot is set in Awake, so this relies on Awake having already run.
        GameObject obj = NGUITools.AddChild(m_uiroot.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI + "GetItem"));
        GetItemCtrl controller = obj.GetComponent<GetItemCtrl>();
        controller.SetData(_index, _cnt);

        m_getItemCtrlList.Add(controller);
    }
}
