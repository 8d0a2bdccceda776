/*
 * Pools the floating battle UI: damage and heal numbers, cast timers, cast bars and chat bubbles.
 * Each Set method reactivates the first inactive pooled instance. If none is free, it instantiates
 * a prefab from Resources as a child of this object and adds it to the pool. Nothing is ever
 * removed, so a pool grows to the peak number shown at once. Reuse depends on instances going
 * inactive again, as BubbleChatUI does by itself after two seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIController : MonoSingleton<UIController>
{
    List<DamageFont> m_damageFontList = new List<DamageFont>();
   
    List<CastingUI> m_castingList = new List<CastingUI>();

    List<BubbleChatUI> m_bubbleChatList = new List<BubbleChatUI>();  
    
    /// <summary>
    /// Cooldown numbers share the damage-text pool and its DAMAGE prefab, so a slot freed by either
    /// kind can serve the other.
    /// </summary>
    public void SetCasting(Transform _transform, float _coolTime)
    {
        int count = m_damageFontList.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_damageFontList[i].gameObject.activeSelf == false)
            {
                m_damageFontList[i].gameObject.SetActive(true);
                m_damageFontList[i].CoolTime(_transform, _coolTime);
                return;
            }
        }


        GameObject obj = NGUITools.AddChild(this.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI + "DAMAGE"));
        DamageFont damageText = obj.GetComponent<DamageFont>();
        damageText.CoolTime(_transform, _coolTime);
        m_damageFontList.Add(damageText);
    }

    public void SetDamage(Vector3 _pos, int _damage, bool _critical = false, bool _poison = false, float _delay = 0f)
    {   
        // Keeps the world position for DamageFont, while _pos becomes the UI-camera point 30
        // pixels above the on-screen spot.
        Vector3 pos = _pos;
        _pos = Camera.main.WorldToScreenPoint(_pos);
        _pos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(_pos.x, _pos.y + 30f, 0f));
     
        int count = m_damageFontList.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_damageFontList[i].gameObject.activeSelf == false)
            {
                m_damageFontList[i].gameObject.SetActive(true);
                m_damageFontList[i].Damage(_pos, pos, _damage, _critical, _poison, false, _delay);
                return;
            }
        }


        GameObject obj = NGUITools.AddChild(this.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI + "DAMAGE"));
        DamageFont damageText = obj.GetComponent<DamageFont>();
        damageText.Damage(_pos, pos, _damage, _critical, _poison, false, _delay);
        m_damageFontList.Add(damageText);
    }

    /// <summary>
    /// Follows the same path as SetDamage, with the heal flag set and no critical, poison or delay.
    /// </summary>
    public void SetHeal(Vector3 _pos, int _value)
    {
        Vector3 pos = _pos;
        _pos = Camera.main.WorldToScreenPoint(_pos);
        _pos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(_pos.x, _pos.y + 30f, 0f));

        int count = m_damageFontList.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_damageFontList[i].gameObject.activeSelf == false)
            {
                m_damageFontList[i].gameObject.SetActive(true);
                m_damageFontList[i].Damage(_pos, pos, _value, false, false, true);
                return;
            }
        }

        GameObject obj = NGUITools.AddChild(this.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI + "DAMAGE"));
        DamageFont damageText = obj.GetComponent<DamageFont>();
        damageText.Damage(_pos, pos, _value, false, false, true);
        m_damageFontList.Add(damageText);      
    }

    /// <summary>
    /// Returns the bar so the caller can drive Casting with progress values. The bar stays taken
    /// until its object is deactivated.
    /// </summary>
    public CastingUI SetCasting(Transform _transform)
    {
        int count = m_castingList.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_castingList[i].gameObject.activeSelf == false)
            {
                m_castingList[i].gameObject.SetActive(true);
                m_castingList[i].SetTransform(_transform);
                return m_castingList[i];
            }
        }

        GameObject obj = NGUITools.AddChild(this.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI + "CASTING"));
        CastingUI castingUI = obj.GetComponent<CastingUI>();
        castingUI.SetTransform(_transform);
        m_castingList.Add(castingUI);
        return castingUI;
    }

    /// <summary>
    /// The transform is set before the text so the bubble follows the right target from its first
    /// Update.
    /// </summary>
    public void SetChat(Transform _transform, string _text)
    {
        int count = m_bubbleChatList.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_bubbleChatList[i].gameObject.activeSelf == false)
            {
                m_bubbleChatList[i].gameObject.SetActive(true);
                m_bubbleChatList[i].SetTransform(_transform);
                m_bubbleChatList[i].SetText(_text);
                return;
            }
        }

        GameObject obj = NGUITools.AddChild(this.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI + "BUBBLE_CHAT"));
        BubbleChatUI bubbleChatUI = obj.GetComponent<BubbleChatUI>();
        bubbleChatUI.SetTransform(_transform);
        bubbleChatUI.SetText(_text);
        m_bubbleChatList.Add(bubbleChatUI);
    }
}
