/*
 * Lets the player pick which unlocked skills the selected character takes into battle, up to
 * three. DoInit gathers the level-1 skills of that character's job that UserData.Instance.Skill
 * contains, selects the first and builds a list view of them. OnClickSkill, also the list entries'
 * callback, shows one skill's details, and OnClickEquip adds it to or removes it from the
 * character's JobSkill list. RefreshSkill mirrors that list into the slot icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_SkillSelect : UIWindow 
{
    public UITexture[]          m_textrueSkillSlot;
    public GameObject           m_objSkillItem;
    public UIScrollView         m_scrollView;

    public UILabel              m_labelName;
    public UILabel              m_labelComment;
    public UITexture            m_textureSkillIcon;
    public UILabel              m_labelBtnName;
    public UISprite             m_spriteBtn;

    /// <summary>
    /// Index value of the selected skill; list entries compare against it to show their highlight.
    /// </summary>
    int                         m_index;
    List<SKILL_DATA>            m_skillData;
    CUIListView                 m_cuiListView = new CUIListView();

    public override void DoInit()
    {
        // 스킬리스트를 가져옴.
        m_skillData = DataManager.SkillDB.SKILL_DATA.FindAll(I => 
                        I.Level == 1 &&
                        I.JobType == UserData.Instance.BattleInit.BattleSelectCharacter &&
                        UserData.Instance.Skill.Contains((int)I.Index) == true
                    );

        // The first skill is selected before the list view is set up, so Init builds entries
        // against a set m_index.
        OnClickSkill(m_skillData[0]);

        m_cuiListView.OnGetItemCount = () =>
        {
            return m_skillData.Count;
        };
        m_cuiListView.OnUpdateItem = (int _index, GameObject _obj) =>
        {
            _obj.GetComponent<UI_SkillSelectItem>().SetData(m_skillData[_index], m_index, OnClickSkill);
        };
        m_cuiListView.m_ItemPadding = new Vector2(2.0f, 2.0f);
        m_cuiListView.m_Item = m_objSkillItem;
        m_cuiListView.m_ItemList = m_scrollView.gameObject;
        m_cuiListView.Init();

        // Slots are filled on open so they show skills already equipped.
        RefreshSkill();

        base.DoInit();
    }

    public override void DoShow(int aDepth)
    {
        base.DoShow(aDepth);
    }

    public void OnClickSkill(SKILL_DATA _skillData)
    {
        m_index                     = (int)_skillData.Index;
        m_labelName.text            = _skillData.Name;
        m_labelComment.text         = _skillData.Comment;
        m_textureSkillIcon.mainTexture = Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_SKILL_ICON + _skillData.TextureName);

        // The button reflects whether the character's JobSkill list already holds this skill:
        // orange with the unequip label if so, green with the equip label if not.
        if( UserData.Instance.BattleInit.JobSkill[ UserData.Instance.BattleInit.BattleSelectCharacter ].Contains(m_index) )
        {
            m_spriteBtn.spriteName = "button_orange";
            m_spriteBtn.GetComponent<UIButton>().normalSprite = "button_orange";
            m_labelBtnName.text = "해제";
        }
        else
        {
            m_spriteBtn.spriteName = "button_green";
            m_spriteBtn.GetComponent<UIButton>().normalSprite = "button_green";
            m_labelBtnName.text = "장착";
        }

        // Redraws entries so the highlight moves to the new m_index.
        m_cuiListView.Refresh();
    }

    public void OnClickEquip()
    {
        if(m_index == 0)
        {
            return;
        }

        // At three equipped skills the add is skipped and the button keeps the equip look.
        if( UserData.Instance.BattleInit.JobSkill[ UserData.Instance.BattleInit.BattleSelectCharacter ].Contains(m_index) == false )
        {
            if( UserData.Instance.BattleInit.JobSkill[ UserData.Instance.BattleInit.BattleSelectCharacter ].Count < 3 )
            {
                UserData.Instance.BattleInit.JobSkill[ UserData.Instance.BattleInit.BattleSelectCharacter ].Add(m_index);
                m_spriteBtn.spriteName = "button_orange";
                m_spriteBtn.GetComponent<UIButton>().normalSprite = "button_orange";
                m_labelBtnName.text = "해제";
            }
        }
        else
        {
            // Remove drops the matching entry and later skills shift down one slot, as
            // RefreshSkill draws them in list order.
            UserData.Instance.BattleInit.JobSkill[ UserData.Instance.BattleInit.BattleSelectCharacter ].Remove(m_index);
            m_spriteBtn.spriteName = "button_green";
            m_spriteBtn.GetComponent<UIButton>().normalSprite = "button_green";
            m_labelBtnName.text = "장착";
        }

        RefreshSkill();
    }

    public void RefreshSkill()
    {
        for (int i = 0; i < m_textrueSkillSlot.Length; i++) 
        {
            // Slot i shows the i-th equipped skill; with two equipped, slots 0 and 1 show icons
            // and the rest are hidden with their texture cleared.
            if (UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Count > i )
            {
                m_textrueSkillSlot[i].gameObject.SetActive(true);
                // The stored skill index is used as the position in SKILL_DATA to find the icon
                // name.
                m_textrueSkillSlot[i].mainTexture = Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_SKILL_ICON + DataManager.SkillDB.SKILL_DATA[ UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][i] ].TextureName );
            }
            else
            {
                m_textrueSkillSlot[i].gameObject.SetActive(false);
                m_textrueSkillSlot[i].mainTexture = null;
            }
        }
    }
}
