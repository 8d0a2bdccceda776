/*
 * Shows a chat bubble that follows a world transform every frame, drawn 30 pixels above its
 * on-screen point, and hides itself two seconds after text is set.
 */
using UnityEngine;
using System.Collections;

public class BubbleChatUI : MonoBehaviour
{
    public UILabel m_label = null;

    private Transform m_transform = null;

    public void SetTransform(Transform _transform)
    {
        m_transform = _transform;
    }

    void Update()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(m_transform.position);
        pos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y + 30f, 0f));

        transform.position = pos;
    }

    public void SetText(string _text)
    {
        m_label.text = _text;
        // Each call starts another timer, so an earlier timer can hide a later text early.
        StartCoroutine("ChatEnd");
    }


    IEnumerator ChatEnd()
    {
        yield return new WaitForSeconds(2f);

        gameObject.SetActive(false);
    }
}
