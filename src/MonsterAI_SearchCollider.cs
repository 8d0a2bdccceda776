/*
 * Passes trigger contacts with objects tagged Player or Building_Player to the parent MonsterAI,
 * which picks or drops its target; contacts are ignored unless that monster's type is ENEMY.
 */
using UnityEngine;

public class MonsterAI_SearchCollider : MonoBehaviour
{
    MonsterAI m_MonsterAI;

    private void Awake()
    {
        // Looks up the MonsterAI on this object or a parent once; the trigger callbacks assume it
        // exists.
        m_MonsterAI = GetComponentInParent<MonsterAI>();
    }

    public void OnTriggerEnter(Collider other)
    {
        if (m_MonsterAI.CHARACTER_TYPE != CHARACTER_TYPE.ENEMY)
            return;

        if (other.CompareTag("Building_Player"))
        {
            m_MonsterAI.ColliderEnter(other.transform);
            return;
        }
        if (other.CompareTag("Player"))
        {
            m_MonsterAI.ColliderEnter(other.transform);
            return;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (m_MonsterAI.CHARACTER_TYPE == CHARACTER_TYPE.ENEMY)
        {
            if (other.CompareTag("Player") || other.CompareTag("Building_Player"))
            {
                m_MonsterAI.ColliderExit(other.transform);
            }
        }
    }
}
