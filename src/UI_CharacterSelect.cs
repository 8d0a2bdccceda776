/*
 * Shows the loadout for the job held in BattleInit.BattleSelectCharacter and starts the battle.
 * The job buttons write that job and call Refresh. Refresh rebuilds the job name, the single
 * visible character model, the skill icons from BattleInit.JobSkill and the potion slots from
 * BattleInit.PotionIndex. OnClickBattle runs its checks, records the entry and stamina change,
 * then loads the scene that UI_BattleMode stored in SceneType.
 */
using UnityEngine;

public class UI_CharacterSelect : UIWindow
{
    public UILabel m_labelJobType;
    public UITexture[] m_textureSkill;

    public UI_EquipItem[] m_equipItem;

    public GameObject[] m_objCharacter;

    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow(int aDepth)
    {
        // Refresh runs before base.DoShow, so the labels and slots are filled from BattleInit
        // before the base show step.
        Refresh();

        base.DoShow(aDepth);
    }

    public void OnClickClose()
    {
        DoHide();
    }

    public void OnClickBattle()
    {
        // With zero or less stamina, a notice is shown and nothing is recorded or loaded.
        if(UserData.Instance.Stamina <= 0)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("스테미너가 부족합니다.", "UI");
            return;
        }

        // When the inventory slot check fails, a generic error message is shown and nothing is
        // recorded or loaded.
        if (UserData.Instance.GetInventorySlotCheck() == false)
        {
            GlobalValue.ErrorMessage("UI");
            return;
        }

        // These two updates run only after both checks pass, and before the scene load.
        UserData.Instance.SetCountBattleEnter(1);

        UserData.Instance.SetStamina(1, false);

        MonoSingleton<LoadingManager>.Instance.LoadScene(UserData.Instance.SceneType);
    }

    public void OnClickKnight()
    {
        UserData.Instance.BattleInit.BattleSelectCharacter = JOB_TYPE.KNIGHT;
        Refresh();
    }

    public void OnClickArcher()
    {
        UserData.Instance.BattleInit.BattleSelectCharacter = JOB_TYPE.ARCHER;
        Refresh();
    }

    public void OnClickWizard()
    {
        UserData.Instance.BattleInit.BattleSelectCharacter = JOB_TYPE.WIZARD;
        Refresh();
    }

    public void OnClickPotion()
    {
        UIManager.Instance.ShowWindow(UIManager.WindowState.PotionSelect);
    }

    public void OnClickSkillChange()
    {
        UIManager.Instance.ShowWindow(UIManager.WindowState.SkillSelect);
    }

    public void OnClickSkinChange()
    {
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterInfo);
        window.GetComponent<UI_CharacterInfoPanel>().SetData(UI_CharacterInfoPanel.USER_WINDOW_TYPE.SKIN_CHANGE);
    }

    void Refresh()
    {
        // JobName is indexed by the raw enum value of the selected job.
        m_labelJobType.text = GlobalValue.JobName[(int)UserData.Instance.BattleInit.BattleSelectCharacter];

        // This is the offset from KNIGHT that picks one of the three models. An offset outside
        // 0..2 leaves all three hidden.
        int index = (int)UserData.Instance.BattleInit.BattleSelectCharacter - (int)JOB_TYPE.KNIGHT;

        for(int i = 0; i < 3; i++)
        {
            if(i == index)
            {
                m_objCharacter[i].SetActive(true);
            }
            else
            {
                m_objCharacter[i].SetActive(false);
            }
        }

        for (int i = 0; i < m_textureSkill.Length; i++)
        {
            // Slot i shows only if the job has more than i skills. With 2 skills and 4 textures,
            // slots 0 and 1 show, and slots 2 and 3 are hidden with their texture cleared.
            if(UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Count > i)
            {
                m_textureSkill[i].gameObject.SetActive(true);
                m_textureSkill[i].mainTexture = Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_SKILL_ICON + DataManager.SkillDB.SKILL_DATA[UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][i]].TextureName);
            }
            else
            {
                m_textureSkill[i].gameObject.SetActive(false);
                m_textureSkill[i].mainTexture = null;
            }
        }

        for(int i = 0; i < m_equipItem.Length; i++)
        {
            // PotionIndex is read per equip slot, so it needs at least m_equipItem.Length entries.
            // A value of 0 means an empty slot.
            if(UserData.Instance.BattleInit.PotionIndex[i] == 0)
            {
                m_equipItem[i].SetData(0, 0, null);
            }
            else
            {
                UserItemData userItem = UserData.Instance.UserItemList.Find(I => I.Index == UserData.Instance.BattleInit.PotionIndex[i]);
                
                // A potion no longer held, or with no item data, shows as an empty slot.
                if(userItem != null && DataManager.ItemDB.ITEM_DATA.ContainsKey(userItem.Index))
                {
                    ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA[userItem.Index];
                    // This overload fills the count label with the quantity held in UserData. It
                    // has no selection and no callback.
                    m_equipItem[i].SetData(itemData.Index, 0, null);
                }
                else
                {
                    m_equipItem[i].SetData(0, 0, null);
                }
            }
        }
    }

    public void OnClickHelp()
    {
        // Opens help article 10 through the shared instance.
        GLink.sharedInstance().executeArticle(10);
    }
}
