using UnityEngine;

public class NPC_Collider : MonoBehaviour
{
    NPCManager m_npcManager;

    #region UNITY_CALLBACK

    public void Awake()
    {
        m_npcManager = GetComponentInParent<NPCManager>();
    }

    /// <summary>
    /// Offline, any collider triggers the NPC. Online, only the local player's own hero counts,
    /// matched by owner id; a collider with no HeroController is ignored.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(PhotonNetwork.connected == false)
        {
            m_npcManager.OnEnter();
        }
        else
        {
            HeroController _heroController = other.GetComponent<HeroController>();
            if (_heroController != null && _heroController.PhotonView.ownerId == MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.ownerId)
            {
                m_npcManager.OnEnter();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (PhotonNetwork.connected == false)
        {
            m_npcManager.OnExit();
        }
        else
        {
            HeroController _heroController = other.GetComponent<HeroController>();
            if (_heroController != null && _heroController.PhotonView.ownerId == MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.ownerId)
            {
                m_npcManager.OnExit();
            }
        }
    }

    #endregion
}
