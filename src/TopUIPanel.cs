/*
 * Keeps the top status bar in step with UserData. UpdateData fills the level, experience
 * percentage, gauge, stamina, gold, gem and name labels, and caches the level-table entry for the
 * current level. Update reads that cached entry every frame to redraw the stamina label with a
 * countdown. Start runs UpdateData once before the first Update, so the entry is set before Update
 * reads it. Other windows call UpdateData after they change user data, as UI_FishingStore does
 * after a purchase.
 */
using UnityEngine;

public class TopUIPanel : MonoSingleton<TopUIPanel>
{
    public UILabel m_labelGold;
    public UILabel m_labelGem;
    public UILabel m_labelStamina;
    public UILabel m_labelLevel;
    public UILabel m_labelName;

    public UISprite m_spriteExpGage;

    /// <summary>
    /// Level-table entry for the current level, or for key 59 when the level has none. Only
    /// UpdateData sets it; Update reads its Stamina cap.
    /// </summary>
    USER_LEVEL_DATA m_userLevelData;

	void Start()
    {
        UpdateData();
    }

    void Update()
    {
        // At or above the level's stamina cap there is no countdown: the label shows the count
        // alone, as UpdateData does (also when the last point came back after the last countdown).
        if(UserData.Instance.Stamina >= m_userLevelData.Stamina)
        {
            m_labelStamina.text = string.Format("{0}/{1}", UserData.Instance.Stamina, m_userLevelData.Stamina);
            return;
        }

        // Time left until StaminaManager's next stamina time, measured on the unbiased clock. Only
        // the Minutes and Seconds parts are shown, so 1h05m03s shows as 05:03.
        System.TimeSpan staminaTime = (MonoSingleton<StaminaManager>.Instance.StaminaTime - UnbiasedTime.Instance.Now());

        m_labelStamina.text = string.Format("{0}/{1}\n{2}:{3}", UserData.Instance.Stamina,
                                                                m_userLevelData.Stamina,
                                                                staminaTime.Minutes.ToString("00"),
                                                                staminaTime.Seconds.ToString("00"));
    }

    public void UpdateData()
    {
        if (DataManager.UserLevelDB.USER_LEVEL_DATA.ContainsKey(UserData.Instance.Level))
        {
            m_userLevelData = DataManager.UserLevelDB.USER_LEVEL_DATA[UserData.Instance.Level];

            // The percentage is truncated by the int cast. For example, Exp 45 of MaxExp 120 gives
            // 37.5, shown as 37%.
            m_labelLevel.text = string.Format("LV.{0} ({1}%)", UserData.Instance.Level, (int)(((float)UserData.Instance.Exp / (float)m_userLevelData.MaxExp) * 100f));

            m_labelStamina.text = string.Format("{0}/{1}", UserData.Instance.Stamina, m_userLevelData.Stamina);

            // The full gauge is 180 wide, scaled by the same ratio: 45/120 gives 67.5, so the
            // width is 67.
            m_spriteExpGage.width = (int)(180 *((float)UserData.Instance.Exp / (float)m_userLevelData.MaxExp));
        }
        else
        {
            // For a level missing from the table, the stamina cap comes from the entry keyed 59,
            // and the level shows 0% with an empty gauge.
            m_userLevelData = DataManager.UserLevelDB.USER_LEVEL_DATA[59];

            m_labelLevel.text = string.Format("LV.{0} (0%)", UserData.Instance.Level);
            m_labelStamina.text = string.Format("{0}/{1}", UserData.Instance.Stamina, m_userLevelData.Stamina);
            m_spriteExpGage.width = 0;
        }

        m_labelGold.text = string.Format("{0:N0}", UserData.Instance.Gold);
        m_labelGem.text = string.Format("{0:N0}", UserData.Instance.Cash);

        // A negative SelectTitleIndex means no title. Otherwise the title's name is put before the
        // nickname.
        if(UserData.Instance.SelectTitleIndex >= 0)
        {
            m_labelName.text = string.Format("{0} {1}", DataManager.NameTitleDB.NAME_TITLE_DATA[UserData.Instance.SelectTitleIndex].Name, UserData.Instance.NickName);
        }
        else
        {
            m_labelName.text = UserData.Instance.NickName;
        }
    }
}
