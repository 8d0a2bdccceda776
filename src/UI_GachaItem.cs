/*
 * Draws one gacha prize as a face-down card that flips to reveal the item when clicked. SetData
 * stores the index and count, clears the name, and turns on a glow for grade 3 and above, tinted
 * magenta for grade 5. The icon, count, name and grade stars are filled in only in End. End is the
 * iTween completion callback of the first half turn, and it also turns the card back to face
 * front.
 */
using UnityEngine;

public class UI_GachaItem : MonoBehaviour
{
    public UITexture m_textureIcon;
    public UILabel m_labelCount;
    public UILabel m_labelItemName;
    public GameObject m_fxHidden;
    public GameObject m_objEnable;
    public GameObject[] m_objStarList;

    int m_index = 0;
    int m_itemCount = 0;

    public void SetData(int _itemIndex, int _itemCount)
    {
        m_index = _itemIndex;
        m_itemCount = _itemCount;

        // An index missing from ITEM_DATA is logged, and the card keeps whatever display it
        // already had.
        if (!DataManager.ItemDB.ITEM_DATA.ContainsKey(m_index))
        {
            Debug.Log("Index Error = " + m_index);
            return;
        }

        m_labelItemName.text = string.Empty;

        ITEM_DATA item_data = DataManager.ItemDB.ITEM_DATA[m_index];
        m_fxHidden.SetActive((int)item_data.Grade >= 3);
        if ((int)item_data.Grade == 5)
        {
            m_fxHidden.GetComponent<UI2DSprite>().color = new Color32(255, 0, 255, 255);
        }

    }

    void OnClick()
    {
        // Turns the card to -90 degrees so it is edge-on, letting End swap in the face before
        // rotating back to 0.
        iTween.RotateTo(gameObject, iTween.Hash("y", -90, "islocal", true, "time", 0.3f, "easeType", iTween.EaseType.easeOutBounce, "oncompletetarget", gameObject, "oncomplete", "End"));
    }

    void End()
    {
        iTween.RotateTo(gameObject, iTween.Hash("y", 0, "islocal", true, "time", 0.3f, "easeType", iTween.EaseType.easeOutBounce));

        ITEM_DATA item_data = DataManager.ItemDB.ITEM_DATA[m_index];

        m_objEnable.gameObject.SetActive(true);
        m_textureIcon.mainTexture = GlobalValue.GetItemTexture(item_data.SpriteName);
        m_labelCount.text = m_itemCount.ToString();
        m_labelItemName.text = item_data.Name;

        for (int i = 0; i < m_objStarList.Length; i++)
        {
            if (i < (int)item_data.Grade)
            {
                if (!m_objStarList[i].activeSelf)
                {
                    m_objStarList[i].SetActive(true);
                }
                // Centers the visible stars around zero, 13.5 units apart. For example, grade 3
                // places them at -13.5, 0 and 13.5; stars at or beyond the grade are hidden.
                m_objStarList[i].transform.localPosition = new Vector3(-6.75f * ((int)item_data.Grade - 1) + 13.5f * i, 0, 0);
            }
            else
            {
                if (m_objStarList[i].activeSelf)
                {
                    m_objStarList[i].SetActive(false);
                }
            }
        }
    }
}
