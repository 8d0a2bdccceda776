/*
 * Shows a floating number label in one of two modes, switched by m_damage. Damage starts a
 * coroutine that hides the label, optionally waits, spawns a hit effect unless healing, colors the
 * number, and tweens it upward before End resets and deactivates it. CoolTime clears m_damage, so
 * Update then counts the time down above a tracked transform each frame and deactivates the object
 * at zero.
 */
using UnityEngine;
using System.Collections;

public class DamageFont : MonoBehaviour
{
	UILabel				m_label;

	Transform			m_transform;

    /// <summary>
    /// True means Update skips all work; CoolTime sets it false and Update sets it true again once
    /// the countdown ends.
    /// </summary>
    bool				m_damage;
    float				m_coolTime;
    
    void Awake()
    {
		m_label = GetComponent<UILabel>();
    }

    public void Damage(Vector3 _pos, Vector3 _originPos, int _damage, bool _critical, bool _poison, bool _heal, float _delay = 0f)
    {
        m_damage = true;
        StartCoroutine(CoroutineDamage(_pos, _originPos, _damage, _critical, _poison, _heal, _delay));
    }

    IEnumerator CoroutineDamage(Vector3 _pos, Vector3 _originPos, int _damage, bool _critical, bool _poison, bool _heal, float _delay)
    {
        // Kept hidden through the optional delay so earlier text never shows before the new value
        // is set.
        if (m_label.enabled)
        {
            m_label.enabled = false;
        }
        if (_delay != 0f)
        {
            yield return new WaitForSeconds(_delay);
        }
		if(!_heal)
		{
			// The hit effect uses the origin's x and z but a fixed height of 1.
			ResourceManager.Instance.SetEffect(EFFECT_TYPE.HIT_EFFECT, new Vector3(_originPos.x,1f,_originPos.z), Vector3.zero, 0f);
		}
        if (!m_label.enabled)
        {
            m_label.enabled = true;
        }

		//죽지 않고 독에 중독 되었을때
		if(_poison)
		{	
			m_label.gradientTop = new Color32(208, 0, 255, 255);
			m_label.gradientBottom = new Color32(216, 63, 216, 255);
		}
		else
		{
	        // Poison is tested first, so a poisoned critical hit still gets the purple gradient.
	        if (_critical == true)
	        {
	            m_label.gradientTop = new Color32(208, 0, 0, 255);
	            m_label.gradientBottom = new Color32(255, 142, 21, 255);
	        }
	        else if (_heal == true)
	        {
	            m_label.gradientTop = new Color32(0, 255, 2, 255);
	            m_label.gradientBottom = new Color32(240, 255, 144, 255);

	        }
	        else
	        {
	            m_label.gradientTop = new Color32(255, 111, 0, 255);
	            m_label.gradientBottom = new Color32(255, 194, 103, 255);
	        }
		}

        transform.position = _pos;

        // Rises 20 local units over 0.5 seconds, then iTween calls End on this object.
        iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", transform.localPosition.y + 20f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "End"));
        m_label.text = _damage.ToString();
    }

    void End()
    {
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    public void CoolTime(Transform _transform, float _coolTime)
    {
		
		m_label.gradientTop = new Color32(0, 12, 255, 255);
		m_label.gradientBottom = new Color32(0, 139, 255, 255);

		m_transform = _transform;
        m_coolTime = _coolTime;

		m_damage = false;
    }

    void Update()
    {
        if (m_damage == true)
            return;

        if (m_coolTime > 0f)
        {
            m_coolTime -= Time.deltaTime;

            Vector3 pos = Camera.main.WorldToScreenPoint(m_transform.position);

			// Shifts the screen point 30 pixels up, then maps it into UI camera space.
			pos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y + 30f, 0f));
			
			transform.position = pos;
            // One decimal place, so 1.26 seconds left shows as "1.3".
            m_label.text = string.Format("{0:F1}", m_coolTime);
        }
        else
        {
            m_damage = true;
            gameObject.SetActive(false);
        }
    }
}
