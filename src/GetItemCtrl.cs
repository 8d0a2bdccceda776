/*
 * Shows a pickup notice with an item's icon and a label giving its name and count. The notice
 * slides and fades through the two tweens and hides itself after 1.8 seconds. Each SetData
 * restarts both tweens from the beginning and resets the position and colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetItemCtrl : MonoBehaviour
{
    public UITexture m_textureIcon;
    public UILabel m_labelComment;
    public TweenAlpha m_tweenAlpha;
    public TweenPosition m_tweenPosition;


    public void SetData(int _index, int _cnt)
    {
        ITEM_DATA data = DataManager.ItemDB.ITEM_DATA[_index];


        m_textureIcon.mainTexture = GlobalValue.GetItemTexture(data.SpriteName);
        m_labelComment.text = string.Format("{0} {1}개 획득!", data.Name, _cnt);

        transform.localPosition = new Vector3(0f, 150f, 0f);
        GetComponent<UISprite>().color = Color.white;

        m_tweenPosition.ResetToBeginning();
        m_tweenPosition.PlayForward();
        m_tweenAlpha.ResetToBeginning();
        m_tweenAlpha.PlayForward();

        StartCoroutine(End());

	}

    IEnumerator End()
    {
        yield return new WaitForSeconds(1.8f);
        // Puts the notice back at its start position so the next show begins there.
        transform.localPosition = new Vector3(0f, 150f, 0f);
        gameObject.SetActive(false);
    }
}
