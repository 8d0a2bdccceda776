/*
 * Drives one lobby NPC. On Start it picks an animation flag from m_Index, reads the NPC table row
 * with that same index and spawns a name tag under the lobby UI root. OnEnter and OnExit are
 * called from outside as a pair: entering shows a random chat line on the tag and opens the entry
 * popup for the NPC's type, and exiting stops the tag from following and destroys that popup.
 * m_obj is the only link between the two calls, since it holds the popup spawned by the latest
 * OnEnter.
 */
using UnityEngine;

public class NPCManager : MonoBehaviour
{
    /// <summary>
    /// Serves both as the animation selector in Start and as the key into the NPC table, so it must
    /// match a row there.
    /// </summary>
    public int m_Index;
    public Animator m_animator;

    private NPC_DATA m_npcData;
    private CharacterNameTag m_characterNameTag;

    private GameObject m_obj;

    void Start()
    {
        // Only indices 1 and 2 set an animator flag; any other index leaves the animator in its
        // default state.
        switch (m_Index)
        {
            case 1:
                {
                    m_animator.SetBool("Talking", true);
                    break;
                }
            case 2:
                {
                    m_animator.SetBool("Digging", true);
                    break;
                }
        }

        m_npcData = DataManager.NpcDB.NPC_DATA[m_Index];

        // The tag is made a child of the lobby UI root, not of the NPC; SetData is handed this
        // transform and the NPC's name.
        GameObject inst = NGUITools.AddChild(MonoSingleton<LobbyManager>.Instance.UIRoot.gameObject, (GameObject)Resources.Load(ResourcePath.PATH_RESOURCE_UI_ITEM + "CharacterNameTag"));
        m_characterNameTag = inst.GetComponent<CharacterNameTag>();
        m_characterNameTag.SetData(transform, m_npcData.NpcName);
    }

    public void OnEnter()
    {
        // Random.Range with int arguments excludes the upper bound, so with 3 chat lines
        // chat_index is 0, 1 or 2.
        int chat_index = Random.Range(0, m_npcData.NpcChat.Count);
        m_characterNameTag.FollowTag(true);
        m_characterNameTag.SetChat(m_npcData.NpcChat[chat_index]);

        switch (m_npcData.Type)
        {
            case NPC_TYPE.RandomStore:
            // Both store types share one popup; the type and the row's Value are passed along to
            // it.
            case NPC_TYPE.NormalStore:
            {
                // Any popup with this name, left by an earlier OnEnter of this or another NPC, is
                // destroyed first so only one exists; the new one is renamed below so the next
                // Find matches it.
                m_obj = GameObject.Find("StoreEnterUI");
                if(m_obj != null)
                {
                    Destroy(m_obj);
                }

                m_obj = (GameObject)Instantiate(Resources.Load(ResourcePath.PATH_RESOURCE_UI_WINDOW + "StoreEnterUI"));
                m_obj.transform.parent = MonoSingleton<LobbyManager>.Instance.UIRoot.gameObject.transform;
                m_obj.transform.localPosition = Vector3.zero;
                m_obj.transform.localScale = Vector3.one;

                m_obj.GetComponent<UI_StoreEnter>().SetData(transform, m_npcData.Type, m_npcData.Value);

                m_obj.name = "StoreEnterUI";

                break;
            }
            case NPC_TYPE.Compose:
            {
                m_obj = GameObject.Find("ComposeEnterUI");
                if (m_obj != null)
                {
                    Destroy(m_obj);
                }

                m_obj = (GameObject)Instantiate(Resources.Load(ResourcePath.PATH_RESOURCE_UI_WINDOW + "ComposeEnterUI"));
                m_obj.transform.parent = MonoSingleton<LobbyManager>.Instance.UIRoot.gameObject.transform;
                m_obj.transform.localPosition = Vector3.zero;
                m_obj.transform.localScale = Vector3.one;

                m_obj.GetComponent<UI_ComposeEnter>().SetData(transform);

                m_obj.name = "ComposeEnterUI";

                break;
            }
            case NPC_TYPE.Quest:
            {
                m_obj = GameObject.Find("QuestEnterUI");
                if (m_obj != null)
                {
                    Destroy(m_obj);
                }

                m_obj = (GameObject)Instantiate(Resources.Load(ResourcePath.PATH_RESOURCE_UI_WINDOW + "QuestEnterUI"));
                m_obj.transform.parent = MonoSingleton<LobbyManager>.Instance.UIRoot.gameObject.transform;
                m_obj.transform.localPosition = Vector3.zero;
                m_obj.transform.localScale = Vector3.one;

                m_obj.GetComponent<UI_QuestEnter>().SetData(transform);

                m_obj.name = "QuestEnterUI";

                break;
            }
            // The sell store uses the generic EnterUI popup with a fixed message and button label,
            // and OnClickSellStore as its action.
            case NPC_TYPE.SellStore:
            {
                m_obj = GameObject.Find("EnterUI");
                if (m_obj != null)
                {
                    Destroy(m_obj);
                }

                m_obj = (GameObject)Instantiate(Resources.Load(ResourcePath.PATH_RESOURCE_UI_WINDOW + "EnterUI"));
                m_obj.transform.parent = MonoSingleton<LobbyManager>.Instance.UIRoot.gameObject.transform;
                m_obj.transform.localPosition = Vector3.zero;
                m_obj.transform.localScale = Vector3.one;

                m_obj.GetComponent<UI_Enter>().SetData("물건을 팔 수 있습니다.", "팔기", transform, OnClickSellStore);

                m_obj.name = "EnterUI";
                break;
            }
        }
        
    }

    /// <summary>
    /// Destroys only the popup this instance last spawned; if another NPC's OnEnter already
    /// destroyed it, Unity's null comparison is true and the call is skipped.
    /// </summary>
    public void OnExit()
    {
        m_characterNameTag.FollowTag(false);
        if(m_obj != null)
        {
            Destroy(m_obj);
        }
    }

    /// <summary>
    /// Opens the sell store window with USER_WINDOW_TYPE.EQUIP.
    /// </summary>
    void OnClickSellStore()
    {
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.SellStore, false);
        window.GetComponent<UI_SellStore>().SetData(UI_SellStore.USER_WINDOW_TYPE.EQUIP);
    }
}
