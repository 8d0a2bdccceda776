/*
 * Horse that starts with 100 hit points, also its maximum.
 */
using UnityEngine;

public class HorseCtrl : CharacterCtrl
{
    private void Start()
    {
        m_hp = 100;
        m_maxHp = m_hp;
    }
}
