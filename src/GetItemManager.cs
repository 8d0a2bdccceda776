/*
 * A trigger zone that opens a GetItemUI window for m_index and this transform when something
 * enters, and destroys the window on exit. Outside a Photon room any collider triggers it. Inside
 * a room only the local player's hero counts, matched by PhotonView owner ID against
 * LobbyManager's hero, so other players passing through open nothing on this client. Any earlier
 * window is destroyed first, so each zone has at most one.
 */
using UnityEngine;

public class GetItemManager : MonoBehaviour
{
    public int m_index = 0;
    private GameObject m_object;

    void OnTriggerEnter(Collider other)
    {
        if (!PhotonNetwork.inRoom)
        {
            if (m_object != null)
                Destroy(m_object);

            m_object = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_WINDOW + "GetItemUI"));
            // The window is placed under the NGUI root with zero local position and unit scale.
            m_object.transform.parent = GameObject.FindObjectOfType<UIRoot>().transform;
            m_object.transform.localPosition = Vector3.zero;
            m_object.transform.localScale = Vector3.one;
            m_object.GetComponent<UI_GetItem>().SetData(m_index, this.transform);
        }
        else
        {
            HeroController _hero = other.GetComponent<HeroController>();

            // Colliders without a HeroController are ignored.
            if (_hero != null && _hero.PhotonView.ownerId == MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.ownerId)
            {
                if (m_object != null)
                    Destroy(m_object);

                m_object = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_WINDOW + "GetItemUI"));
                m_object.transform.parent = GameObject.FindObjectOfType<UIRoot>().transform;
                m_object.transform.localPosition = Vector3.zero;
                m_object.transform.localScale = Vector3.one;
                m_object.GetComponent<UI_GetItem>().SetData(m_index, this.transform);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!PhotonNetwork.inRoom)
        {
            if (m_object != null)
                Destroy(m_object);
        }
        else
        {
            HeroController _hero = other.GetComponent<HeroController>();

            if (_hero != null && _hero.PhotonView.ownerId == MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.ownerId)
            {
                if (m_object != null)
                    Destroy(m_object);
            }
        }
    }
}
