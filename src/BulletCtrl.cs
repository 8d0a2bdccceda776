/*
 * Straight-moving projectile. It travels forward at 30 units per second, turns itself off after 20
 * units, and each frame box-casts just behind itself for a target. The owner's CHARACTER_TYPE
 * decides which BattleManager dictionary a hit is looked up in. Hero shots damage monsters and
 * enemy shots damage the hero list. It deactivates rather than destroys itself, and Init rearms it
 * for reuse.
 */
using UnityEngine;

public class BulletCtrl : MonoBehaviour
{
    public GameObject m_objTrail;

    private int m_damage = 1;
    private CHARACTER_TYPE m_characterType;
    private float m_distance = 20.0f;
    private Vector3 m_distancePos;

    private RaycastHit m_hit;
    private Transform m_transform;

    /// <summary>
    /// Faces the bullet along _angle on the y axis and places it at height 1. It then steps it back
    /// one unit and records that point as the start for the range check. _transform is passed on as
    /// the damage source for hero shots.
    /// </summary>
    public void Init(CHARACTER_TYPE _characterType, Vector3 _pos, float _angle, int _damage, bool _trail, Transform _transform)
    {
        m_transform = _transform;

        transform.eulerAngles = new Vector3(0.0f, _angle, 0.0f);
        transform.position = new Vector3(_pos.x, 1.0f, _pos.z);
        transform.position = transform.position - (transform.forward * 1.0f);
        m_distancePos = transform.position;
        m_characterType = _characterType;
        m_damage = _damage;

        if (m_objTrail != null && m_objTrail.activeSelf != _trail)
        {
            m_objTrail.SetActive(_trail);
        }
    }

    /// <summary>
    /// Also records the start position here, for a bullet that is placed without Init.
    /// </summary>
    private void Start()
    {
        m_distancePos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * 30.0f, Space.Self);
        if (Vector3.Distance(m_distancePos, transform.position) > m_distance)
        {
            gameObject.SetActive(false);
        }
        else if (Physics.BoxCast(transform.position - (transform.forward * 2.0f), transform.lossyScale / 2.0f, transform.forward, out m_hit, transform.rotation, 1.0f))
        {
            if (m_characterType == CHARACTER_TYPE.HERO)
            {
                if (MonoSingleton<BattleManager>.Instance.MONSTER_LIST.ContainsKey(m_hit.transform))
                {
                    if (MonoSingleton<BattleManager>.Instance.MONSTER_LIST[m_hit.transform].IsAlive == false)
                    {
                        // A dead target does not use up the bullet. It stays active and keeps
                        // flying.
                        return;
                    }
                    MonoSingleton<BattleManager>.Instance.MONSTER_LIST[m_hit.transform].SetDamage(m_damage, m_transform, 0.0f);
                    gameObject.SetActive(false);
                }
            }
            else if (m_characterType == CHARACTER_TYPE.ENEMY)
            {
                if (MonoSingleton<BattleManager>.Instance.HERO_LIST.ContainsKey(m_hit.transform))
                {
                    if (MonoSingleton<BattleManager>.Instance.HERO_LIST[m_hit.transform].IsAlive == false)
                    {
                        return;
                    }
                    // Enemy hits pass no source transform, unlike hero hits.
                    MonoSingleton<BattleManager>.Instance.HERO_LIST[m_hit.transform].SetDamage(m_damage, null, 0.0f);
                    gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, transform.lossyScale / 2.0f);
    }
}
