/*
 * Shows a fishing entry panel while a hero is inside this object's trigger and destroys it when
 * the hero leaves. Outside a Photon room any collider opens or closes it. Inside a room only a
 * hero whose PhotonView owner matches the lobby's own hero does, so other players' heroes leave
 * the local panel alone. The panel is anchored to this transform so it can follow the spot on
 * screen.
 */
using UnityEngine;

public class FishingManager : MonoBehaviour 
{
    /// <summary>
    /// The current panel instance, kept so a second enter replaces the old panel instead of
    /// stacking, and so exit can destroy it.
    /// </summary>
    GameObject m_object;

    void OnTriggerEnter(Collider other)
    {
        if(!PhotonNetwork.inRoom)
        {
            if (m_object != null)
            {
                Destroy(m_object);
            }

            // The prefab is parented under the scene's UIRoot with local position and scale reset,
            // so it starts at the root's origin at unit size before SetData hands it this
            // transform to track.
            m_object = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_WINDOW + "FishingEnterUI"));
            m_object.transform.parent = FindObjectOfType<UIRoot>().transform;
            m_object.transform.localPosition = Vector3.zero;
            m_object.transform.localScale = Vector3.one;
            m_object.GetComponent<UI_EnterFishing>().SetData(transform);
        }
        else
        {
            // A collider without a HeroController is ignored.
            HeroController hero = other.GetComponent<HeroController>();
            if (hero != null && hero.PhotonView.ownerId == LobbyManager.Instance.m_heroController.PhotonView.ownerId)
            {
                if (m_object != null)
                {
                    Destroy(m_object);
                }

                m_object = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_WINDOW + "FishingEnterUI"));
                m_object.transform.parent = FindObjectOfType<UIRoot>().transform;
                m_object.transform.localPosition = Vector3.zero;
                m_object.transform.localScale = Vector3.one;
                m_object.GetComponent<UI_EnterFishing>().SetData(transform);
            }
        }


    }

    void OnTriggerExit(Collider other)
    {

        if (!PhotonNetwork.inRoom)
        {
            if (m_object != null)
            {
                Destroy(m_object);
            }
        }
        else
        {
            HeroController hero = other.GetComponent<HeroController>();
            if (hero != null && hero.PhotonView.ownerId == LobbyManager.Instance.m_heroController.PhotonView.ownerId)
            {
                if (m_object != null)
                {
                    Destroy(m_object);
                }
            }

        }
    }
}
