/*
 * A floating store button kept 30 pixels above an NPC transform, positioned the same way as
 * UI_Enter. SetData stores the transform, the NPC type and the store index. A click opens the
 * store window for that type and passes the store index to it.
 */
using UnityEngine;

public class UI_StoreEnter : MonoBehaviour
{
    Transform m_transform;
    NPC_TYPE m_npcType;
    int m_storeIndex;

	void Update ()
    {
	    if(m_transform == null)
        {
            return;
        }

        Vector3 worldPos = Camera.main.WorldToScreenPoint(m_transform.position);

        worldPos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(worldPos.x, worldPos.y + 30, 0f));

        worldPos = new Vector3(worldPos.x, worldPos.y, 0f);

        transform.position = worldPos;
    }

    public void SetData(Transform _tr, NPC_TYPE _npcType, int _storeIndex)
    {
        m_transform = _tr;
        m_npcType = _npcType;
        m_storeIndex = _storeIndex;
    }

    public void OnClickStoreEnter()
    {
        UIWindow window;

        // RandomStore opens the Store window and NormalStore opens the FishingStore window. Any
        // other NPC type does nothing.
        switch(m_npcType)
        {
            case NPC_TYPE.RandomStore:
                window = UIManager.Instance.ShowWindow(UIManager.WindowState.Store, false);
                // SetData runs on the window after ShowWindow returns it. UI_FishingStore.SetData
                // builds its item list from this index.
                window.GetComponent<UI_Store>().SetData(m_storeIndex);
                break;

            case NPC_TYPE.NormalStore:
                window = UIManager.Instance.ShowWindow(UIManager.WindowState.FishingStore, false);
                window.GetComponent<UI_FishingStore>().SetData(m_storeIndex);
                break;
        }
    }
}
