/*
 * Shows the fishing level name, the experience percent and a gauge in a panel that follows the
 * fishing spot on screen, and starts fishing on request. SetData stores the spot's transform and
 * fills the labels once. Update then places the panel each frame by projecting that transform
 * through the main camera into the UI camera's space. OnClickStart checks the selected character's
 * weapon id and an item count before starting fishing, and otherwise shows a notice.
 */
using UnityEngine;

public class UI_EnterFishing : MonoSingleton<UI_EnterFishing>
{
    public UILabel m_labelLevel;
    public UISprite m_spriteExpGage;
    public GameObject m_objButton;

    /// <summary>
    /// World anchor set by SetData; while it is null, Update leaves the panel where it is.
    /// </summary>
    Transform m_transform = null;

    public void SetData(Transform _transform)
    {
        m_transform = _transform;
        UpdateData();
    }

    public void UpdateData()
    {
        if (DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA.ContainsKey(UserData.Instance.FishingLevel))
        {
            USER_ETC_LEVEL_DATA user_level_data = DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA[UserData.Instance.FishingLevel];
            // The percent truncates exp / MaxExp * 100, and the gauge scales a 174-pixel width by
            // the same ratio. For example, exp 50 of 200 gives 25% and a width of 43.
            m_labelLevel.text = string.Format("{0} ({1}%)", user_level_data.Name, (int)((float)UserData.Instance.FishingExp / (float)user_level_data.MaxExp * 100f));
            m_spriteExpGage.width = (int)(174f * ((float)UserData.Instance.FishingExp / (float)user_level_data.MaxExp));
        }
        else
        {
            // When the current level is not a key in the table, the entry keyed Count - 1 names
            // the level and the gauge is set to zero width.
            m_labelLevel.text = string.Format("{0} (0%)", DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA[DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA.Count - 1].Name);
            m_spriteExpGage.width = 0;
        }
    }

    void Update()
    {
        if(m_transform == null)
        {
            return;
        }

        Vector3 vec3 = Camera.main.WorldToScreenPoint(m_transform.position);
        // Shifts the projected screen point up 30 pixels before converting it into UI camera world
        // space; z is then zeroed so the panel stays on the UI plane.
        vec3 = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(vec3.x, vec3.y + 30f, 0));
        vec3 = new Vector3(vec3.x, vec3.y, 0);

        transform.position = vec3;
    }

    public void OnClickStart()
    {
        if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID == 70000 || 
            UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID == 70001 ||
            UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID == 70002 ||
            UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID == 70003 ||
            UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID == 70004)
        {
            // Fishing starts only when the selected character holds one of the five listed weapon
            // ids and item 117 has a positive count. SetItemCount is then called for item 117 with
            // count 1 and flag false before FishingSystem starts.
            if (UserData.Instance.GetItemCount(117) > 0)
            {
                UserData.Instance.SetItemCount(117, 1, false);
                FishingSystem.Instance.FishingStart();
            }
            else
            {
                NoticeManager.Instance.ShowMessage("낚싯바늘이 부족합니다. 낚시 상점에서 구입 가능합니다.", "UI");
            }
        }
        else
        {
            NoticeManager.Instance.ShowMessage("낚싯대를 착용하여야 낚시를 할 수 있습니다.\n낚싯대는 낚시 상인에게서 구입 가능합니다.", "UI");
        }
    }

    public void OnClickHelp()
    {
        GLink.sharedInstance().executeArticle(7);
    }

    /// <summary>
    /// Shows or hides only the button object, leaving the rest of the panel visible.
    /// </summary>
    public void OnEnableButton(bool _enable)
    {
        m_objButton.SetActive(_enable);
    }
}
