/*
 * An item slot widget filled by four SetData overloads that follow the same steps. Index 0 clears
 * the count, icon and stars, then returns. Any other index looks up ITEM_DATA and sets the icon,
 * count label, equip marker, selection highlight and one star per grade. The overloads differ in
 * where the count comes from and in which callback they store. OnClick passes the stored index or
 * reward type back to whichever callback is set.
 */
using UnityEngine;

public class UI_EquipItem : MonoBehaviour
{
    public UITexture m_textureIcon;
    public UILabel m_labelCount;

    public GameObject[] m_objStarList;
    public GameObject m_objSelectFX;

    public GameObject m_objEquip;

    /// <summary>
    /// Set by the int-callback overloads. OnClick tries it before m_rewardTypeCallBack.
    /// </summary>
    DelegateInt m_callBack;

    DelegateRewardTypeInt m_rewardTypeCallBack;
    REWARD_TYPE m_rewardType;
    int m_index;
    
    /// <summary>
    /// Calls the three-argument overload with a null callback, then replaces the held count with
    /// the caller's count. A count of 0 leaves the label blank.
    /// </summary>
    public void SetData(int _index, int _count)
    {
        SetData(_index, 0, null);

        if (_count != 0)
        {
            m_labelCount.text = _count.ToString();
        }
        else
        {
            m_labelCount.text = string.Empty;
        }
    }

    public void SetData(int _index, int _selectIndex, DelegateInt _callBack)
    {
        // The empty case leaves m_index, the callback, the equip marker and the highlight as they
        // were. Only the count, icon and stars are cleared.
        if (_index == 0)
        {
            m_labelCount.text = string.Empty;
            m_textureIcon.mainTexture = null;

            for (int i = 0; i < m_objStarList.Length; i++)
            {
                if(m_objStarList[i].activeSelf)
                {
                    m_objStarList[i].SetActive(false);
                }
            }

            return;
        }

        m_index = _index;

        //callBack
        m_callBack = _callBack;
        
        ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA[_index];

        // The count label shows the quantity held in UserData. A quantity of 0 leaves the label
        // blank.
        int findCount = UserData.Instance.GetItemCount(_index);

        m_textureIcon.mainTexture = GlobalValue.GetItemTexture(itemData.SpriteName);

        if (findCount != 0)
        {
            m_labelCount.text = findCount.ToString();
        }
        else
        {
            m_labelCount.text = string.Empty;
        }
        
        var equipCheck = UserData.Instance.EquipCheck(_index);

        // activeSelf is compared first, so SetActive runs only when the state actually changes.
        if (m_objEquip.activeSelf != equipCheck)
        {
            m_objEquip.SetActive(equipCheck);
        }

        // The highlight is on only when the caller's selected index matches this item. Callers
        // pass 0 for no selection.
        var selectCheck = _selectIndex == _index;

        if (m_objSelectFX.activeSelf != selectCheck)
        {
            m_objSelectFX.SetActive(selectCheck);
        }

        for (int i = 0; i < m_objStarList.Length; i++)
        {
            if (i < itemData.Grade)
            {
                if (!m_objStarList[i].activeSelf)
                {
                    m_objStarList[i].SetActive(true);
                }

                // Stars are 13.5 apart and centred on 0. For Grade 3 they sit at -13.5, 0 and
                // 13.5; for Grade 2, at -6.75 and 6.75. No more stars are shown than m_objStarList
                // holds.
                m_objStarList[i].transform.localPosition = new Vector3((-6.75f * (itemData.Grade - 1)) + (13.5f * i), 0f, 0f);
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

    /// <summary>
    /// Same as the three-argument overload, but the count comes from the caller and is shown only
    /// when it is above 0.
    /// </summary>
    public void SetData(int _index, int _selectIndex, int _count, DelegateInt _callBack)
    {
        if (_index == 0)
        {
            m_labelCount.text = string.Empty;
            m_textureIcon.mainTexture = null;

            for (int i = 0; i < m_objStarList.Length; i++)
            {
                if (m_objStarList[i].activeSelf)
                {
                    m_objStarList[i].SetActive(false);
                }
            }

            return;
        }

        m_index = _index;

        //callBack
        m_callBack = _callBack;

        ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA[_index];

        m_textureIcon.mainTexture = GlobalValue.GetItemTexture(itemData.SpriteName);

        if (_count > 0)
        {
            m_labelCount.text = _count.ToString();
        }
        else
        {
            m_labelCount.text = string.Empty;
        }

        var equipCheck = UserData.Instance.EquipCheck(_index);

        if (m_objEquip.activeSelf != equipCheck)
        {
            m_objEquip.SetActive(equipCheck);
        }

        var selectCheck = _selectIndex == _index;

        if (m_objSelectFX.activeSelf != selectCheck)
        {
            m_objSelectFX.SetActive(selectCheck);
        }

        for (int i = 0; i < m_objStarList.Length; i++)
        {
            if (i < itemData.Grade)
            {
                if (!m_objStarList[i].activeSelf)
                {
                    m_objStarList[i].SetActive(true);
                }

                m_objStarList[i].transform.localPosition = new Vector3((-6.75f * (itemData.Grade - 1)) + (13.5f * i), 0f, 0f);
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

    public void SetData(REWARD_TYPE _rewardType, int _index, int _count, DelegateRewardTypeInt _callBack)
    {
        // The reward callback is stored before the index check, so even an empty slot keeps the
        // new callback. m_callBack is left as it was, and OnClick tries it first.
        m_rewardTypeCallBack = _callBack;

        if (_index == 0)
        {
            m_labelCount.text = string.Empty;
            m_textureIcon.mainTexture = null;

            for (int i = 0; i < m_objStarList.Length; i++)
            {
                if (m_objStarList[i].activeSelf)
                {
                    m_objStarList[i].SetActive(false);
                }
            }

            return;
        }

        m_index = _index;
        m_rewardType = _rewardType;

        // Name-title rewards skip ITEM_DATA. They use the shared "NameTitle" icon, a blank count
        // and no stars, and they leave the equip marker and highlight untouched.
        if(_rewardType == REWARD_TYPE.NAMETITLE)
        {
            for (int i = 0; i < m_objStarList.Length; i++)
            {
                if (m_objStarList[i].activeSelf)
                {
                    m_objStarList[i].SetActive(false);
                }

                m_labelCount.text = string.Empty;

                m_textureIcon.mainTexture = GlobalValue.GetItemTexture("NameTitle");
            }
        }
        else
        {
            ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA[_index];

            m_textureIcon.mainTexture = GlobalValue.GetItemTexture(itemData.SpriteName);

            // Unlike the other overloads, this one shows the count even when it is 0, as "0".
            m_labelCount.text = _count.ToString();
            
            var equipCheck = UserData.Instance.EquipCheck(_index);

            if (m_objEquip.activeSelf != equipCheck)
            {
                m_objEquip.SetActive(equipCheck);
            }
            
            // The selection highlight is always off for reward slots.
            if (m_objSelectFX.activeSelf)
            {
                m_objSelectFX.SetActive(false);
            }

            for (int i = 0; i < m_objStarList.Length; i++)
            {
                if (i < itemData.Grade)
                {
                    if (!m_objStarList[i].activeSelf)
                    {
                        m_objStarList[i].SetActive(true);
                    }

                    m_objStarList[i].transform.localPosition = new Vector3((-6.75f * (itemData.Grade - 1)) + (13.5f * i), 0f, 0f);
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

    void OnClick()
    {
        // The int callback takes priority. The return keeps the reward callback from also firing.
        if (m_callBack != null)
        {
            m_callBack(m_index);
            return;
        }

        if(m_rewardTypeCallBack != null)
        {
            m_rewardTypeCallBack(m_rewardType, m_index);
        }
    }
}
