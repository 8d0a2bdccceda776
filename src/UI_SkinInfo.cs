/*
 * Shows a 3D preview of the selected character in its equipped skin parts, along with icons and
 * grade stars for each part and a scrolling list of the user's characters to choose from. When the
 * component is enabled, LoadCharacter builds the preview and SkinButtonLoad fills the list.
 * Picking a list entry sets UserData.Instance.SelectSkinIndex, rebuilds the preview through
 * EquipLoad and refreshes the list. The part buttons open the SkinEquip window for one EQUIP_TYPE,
 * but every part except armor first needs a nonzero Base_ID. All reads go through
 * UserData.Instance.UserCharacterData at SelectSkinIndex, so that index must be valid for the
 * list.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI component that turns the selected character's equipment IDs into a preview model and a set of
/// slot icons. It holds one piece of state across calls, the instantiated base model in m_baseObj.
/// </summary>
public class UI_SkinInfo : MonoBehaviour
{
    #region << Public Attribute >>
    /// <summary>
    /// Parent transform for the base model that EquipLoad creates. The model is placed at its local
    /// origin.
    /// </summary>
    public Transform m_heroParent;

    public UILabel m_labelShortAtkValue;

    public UILabel m_labelDistanceAtkValue;

    public UILabel m_labelMagicAtkValue;

    public UILabel m_labelHpValue;

    public UILabel m_labelEnergyValue;

    public UILabel m_labelDefValue;

    /// <summary>
    /// Icon slots by index: 0 hair, 1 head, 2 weapon, 3 armor, 4 back, 5 shield. At least six
    /// entries are needed, because EquipLoad writes to each index directly.
    /// </summary>
    public UITexture[] m_spriteEquipIcon;

    /// <summary>
    /// Grade stars for the hair slot. LoadCharacter clears indices 0 to 4 without a bounds check,
    /// so this array and the five other star arrays each need at least five entries.
    /// </summary>
    public GameObject[] m_hairStarList;

    public GameObject[] m_headStarList;

    public GameObject[] m_baseStarList;

    public GameObject[] m_backStarList;

    public GameObject[] m_weaponStarList;

    public GameObject[] m_shieldStarList;
    #endregion


    #region << Private Attribute >>
    /// <summary>
    /// SkilListView
    /// </summary>
    private CUIListView m_cuiListView = new CUIListView();

    /// <summary>
    /// 아이템 버튼
    /// </summary>
    public GameObject m_objItem;

    /// <summary>
    /// 캐릭터 변신목록이 들어가는 List
    /// </summary>
    public UIScrollView m_scrollView;

    /// <summary>
    /// 현재 캐릭터 베이스
    /// </summary>
    private GameObject m_baseObj;
    #endregion


    #region << Unity Events >>
    /// <summary>
    /// The preview is built before the list is set up, so the list's first draw and the model both
    /// reflect the current SelectSkinIndex.
    /// </summary>
    private void OnEnable()
    {
        LoadCharacter();
        SkinButtonLoad();
    }
    #endregion


    #region << Private Method >>
    /// <summary>
    /// Sets up the list view. The template, the container and both callbacks must be assigned
    /// before Init, which presumably uses them to create the entries.
    /// </summary>
    private void SkinButtonLoad()
    {
        m_cuiListView.m_Item = m_objItem;
        m_cuiListView.m_ItemList = m_scrollView.gameObject;
        // The entry count is read through a callback, so it reflects UserCharacterData whenever
        // the list asks for it.
        m_cuiListView.OnGetItemCount = () => { return UserData.Instance.UserCharacterData.Count; };
        m_cuiListView.OnUpdateItem = (_index, _go) =>
        {
            UI_SkinButtonInfo _itemButtonCS = _go.GetComponent<UI_SkinButtonInfo>();
            // Each entry gets its list index, which doubles as the character index, and
            // OnClickSkinBtn as its click handler.
            _itemButtonCS.SetData(_index, OnClickSkinBtn);
        };
        m_cuiListView.Init();
    }

    /// <summary>
    /// Rebuilds the preview from nothing: it clears every icon and star, destroys the old model,
    /// then loads each part of the selected character.
    /// </summary>
    private void LoadCharacter()
    {
        for (int i = 0; i < m_spriteEquipIcon.Length; i++)
        {
            m_spriteEquipIcon[i].mainTexture = null;
            if (m_spriteEquipIcon[i].gameObject.activeSelf == true)
            {
                m_spriteEquipIcon[i].gameObject.SetActive(false);
            }
        }
        // The fixed bound of 5 is separate from the arrays' lengths. An array with fewer entries
        // throws here, and any entries past index 4 are not cleared by this loop.
        for (int i = 0; i < 5; i++)
        {
            m_hairStarList[i].SetActive(false);
            m_headStarList[i].SetActive(false);
            m_baseStarList[i].SetActive(false);
            m_backStarList[i].SetActive(false);
            m_weaponStarList[i].SetActive(false);
            m_shieldStarList[i].SetActive(false);
        }
        // Destroying the old model takes its attached parts with it, because EquipLoad parents
        // them under its dummy transforms.
        if (m_baseObj != null)
        {
            Destroy(m_baseObj);
        }
        // ARMOR must load first, since it creates m_baseObj and the later calls attach their parts
        // to its dummy transforms. If Base_ID is 0, no model is created and every later call skips
        // its part.
        EquipLoad(EQUIP_TYPE.ARMOR);
        EquipLoad(EQUIP_TYPE.BACK);
        EquipLoad(EQUIP_TYPE.HAIR);
        EquipLoad(EQUIP_TYPE.HEAD);
        EquipLoad(EQUIP_TYPE.WEAPON);
        EquipLoad(EQUIP_TYPE.SHIELD);

        // Moves the model and all its descendants, including the parts attached above, onto the
        // "UI" layer.
        if (m_baseObj != null)
        {
            m_baseObj.layer = LayerMask.NameToLayer("UI");
            NGUITools.SetChildLayer(m_baseObj.transform, LayerMask.NameToLayer("UI"));
        }
    }

    /// <summary>
    /// 스킨 버튼을 눌렀을 때 선택된 캐릭터를 바꿔주는 부분
    /// </summary>
    /// <param name="_index"></param>
    private void OnClickSkinBtn(int _index)
    {
        // Clicking the entry that is already selected does nothing, so the preview is not rebuilt
        // for no change.
        if (UserData.Instance.SelectSkinIndex == _index)
        {
            return;
        }
        UserData.Instance.SelectSkinIndex = _index;
        // Closing the character panel then reloads the lobby hero in the new skin.
        UI_CharacterInfoPanel.Instance.Changed = true;
        LoadCharacter();
        // Redraws the list entries so they reflect the new SelectSkinIndex.
        m_cuiListView.Refresh(false);
    }

    /// <summary>
    /// Opens the equip window filtered to hair. The guard runs first: with no armor (Base_ID 0), it
    /// shows a notice ("You must equip armor first") and opens nothing.
    /// </summary>
    public void OnClickHair()
    {
        if ((int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Base_ID == 0)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("방어구를 먼저 착용하여야 합니다.", "UI");
            return;
        }
        UIWindow _window = UIManager.Instance.ShowWindow(UIManager.WindowState.SkinEquip, true);
        _window.GetComponent<UI_SkinSelectPanel>().SetData(EQUIP_TYPE.HAIR);
    }

    /// <summary>
    /// Same guard as OnClickHair, then opens the equip window for the head slot.
    /// </summary>
    public void OnClickHead()
    {
        if ((int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Base_ID == 0)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("방어구를 먼저 착용하여야 합니다.", "UI");
            return;
        }
        UIWindow _window = UIManager.Instance.ShowWindow(UIManager.WindowState.SkinEquip, true);
        _window.GetComponent<UI_SkinSelectPanel>().SetData(EQUIP_TYPE.HEAD);
    }

    /// <summary>
    /// Same guard as OnClickHair, then opens the equip window for the weapon slot.
    /// </summary>
    public void OnClickWeapon()
    {
        if ((int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Base_ID == 0)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("방어구를 먼저 착용하여야 합니다.", "UI");
            return;
        }
        UIWindow _window = UIManager.Instance.ShowWindow(UIManager.WindowState.SkinEquip, true);
        _window.GetComponent<UI_SkinSelectPanel>().SetData(EQUIP_TYPE.WEAPON);
    }

    /// <summary>
    /// Same guard as OnClickHair, then opens the equip window for the back slot.
    /// </summary>
    public void OnClickBack()
    {
        if ((int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Base_ID == 0)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("방어구를 먼저 착용하여야 합니다.", "UI");
            return;
        }
        UIWindow _window = UIManager.Instance.ShowWindow(UIManager.WindowState.SkinEquip, true);
        _window.GetComponent<UI_SkinSelectPanel>().SetData(EQUIP_TYPE.BACK);
    }

    /// <summary>
    /// Same guard as OnClickHair, then opens the equip window for the shield slot.
    /// </summary>
    public void OnClickShield()
    {
        if ((int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Base_ID == 0)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("방어구를 먼저 착용하여야 합니다.", "UI");
            return;
        }
        UIWindow _window = UIManager.Instance.ShowWindow(UIManager.WindowState.SkinEquip, true);
        _window.GetComponent<UI_SkinSelectPanel>().SetData(EQUIP_TYPE.SHIELD);
    }

    /// <summary>
    /// Armor is the one slot with no guard, since it supplies the Base_ID that the other slots
    /// check for.
    /// </summary>
    public void OnClickArmor()
    {
        UIWindow _window = UIManager.Instance.ShowWindow(UIManager.WindowState.SkinEquip, true);
        _window.GetComponent<UI_SkinSelectPanel>().SetData(EQUIP_TYPE.ARMOR);
    }

    /// <summary>
    /// Loads one part of the selected character. It looks up the item in DataManager.ItemDB by its
    /// ID, instantiates the prefab from the slot's resource path plus PrefabName, attaches it, then
    /// sets the slot's icon and stars. An ID of 0 means the slot is empty, and the part is skipped.
    /// </summary>
    private void EquipLoad(EQUIP_TYPE _equipType)
    {
        ITEM_DATA _itemData;
        // The ObscuredInt is cast to int before each comparison and lookup.
        ObscuredInt _baseID = UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Base_ID;
        switch (_equipType)
        {
            // This case has no try/catch, so any exception while building the base model
            // propagates out of LoadCharacter. The steps after EquipLoad(ARMOR), including the
            // other parts, then do not run.
            case EQUIP_TYPE.ARMOR:                
                if ((int)_baseID != 0)
                {
                    _itemData = DataManager.ItemDB.ITEM_DATA[(int)_baseID];
                    m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BASE + _itemData.PrefabName));
                    // The preview copy keeps the prefab's other components, but its
                    // PhotonAnimatorView is removed.
                    Destroy(m_baseObj.GetComponent<PhotonAnimatorView>());
                    m_baseObj.transform.parent = m_heroParent;
                    m_baseObj.transform.localPosition = Vector3.zero;
                    // A 180-degree yaw turns the model to face the opposite way along its parent's
                    // z axis. It is also scaled up by 1.5.
                    m_baseObj.transform.localEulerAngles = new Vector3(0, 180, 0);
                    m_baseObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    if (m_spriteEquipIcon[3].gameObject.activeSelf == false)
                    {
                        m_spriteEquipIcon[3].gameObject.SetActive(true);
                    }
                    m_spriteEquipIcon[3].mainTexture = GlobalValue.GetItemTexture(_itemData.SpriteName);
                    for (int i = 0; i < m_baseStarList.Length; i++)
                    {
                        if (i < (int)_itemData.Grade)
                        {
                            if (m_baseStarList[i].activeSelf == false)
                            {
                                m_baseStarList[i].SetActive(true);
                            }
                            // Centres the stars on x = 0, 13.5 units apart. For example, Grade 3
                            // gives -13.5, 0 and 13.5; Grade 1 puts a single star at 0. Stars at
                            // or past the grade are hidden.
                            m_baseStarList[i].transform.localPosition = new Vector3(-6.75f * ((int)_itemData.Grade - 1) + 13.5f * i, 0, 0);
                        }
                        else
                        {
                            if (m_baseStarList[i].activeSelf == true)
                            {
                                m_baseStarList[i].SetActive(false);
                            }
                        }
                    }
                }
                break;
            case EQUIP_TYPE.HAIR:
                // Checking Base_ID first ensures m_baseObj exists before the hair is parented to
                // it.
                if ((int)_baseID != 0 && (int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Hair_ID != 0)
                {
                    _itemData = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Hair_ID];
                    // Any exception in this block is caught and discarded. The steps after the
                    // failing one do not run, so the slot keeps whatever icon and star state it
                    // had reached, and the error is not reported.
                    try
                    {
                        GameObject _go = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HAIR + _itemData.PrefabName));
                        // Hair and head both attach to "Dummy Prop Head", so when both are
                        // equipped they share that anchor.
                        _go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Head");
                        _go.transform.localPosition = Vector3.zero;
                        // A -90 degree pitch is applied to head-mounted parts, and the same value
                        // is used in the HEAD case.
                        _go.transform.localEulerAngles = new Vector3(-90, 0, 0);
                        _go.transform.localScale = Vector3.one;
                        if (m_spriteEquipIcon[0].gameObject.activeSelf == false)
                        {
                            m_spriteEquipIcon[0].gameObject.SetActive(true);
                        }
                        m_spriteEquipIcon[0].mainTexture = GlobalValue.GetItemTexture(_itemData.SpriteName);
                        for (int i = 0; i < m_hairStarList.Length; i++)
                        {
                            if (i < (int)_itemData.Grade)
                            {
                                if (m_hairStarList[i].activeSelf == false)
                                {
                                    m_hairStarList[i].SetActive(true);
                                }
                                // Same centring formula as the armor stars: -6.75 × (Grade − 1) +
                                // 13.5 × i.
                                m_hairStarList[i].transform.localPosition = new Vector3(-6.75f * ((int)_itemData.Grade - 1) + 13.5f * i, 0, 0);
                            }
                            else
                            {
                                if (m_hairStarList[i].activeSelf == true)
                                {
                                    m_hairStarList[i].SetActive(false);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                break;
            case EQUIP_TYPE.HEAD:
                // Needs both a base model and a nonzero Head_ID, using the same skip-and-swallow
                // pattern as hair.
                if ((int)_baseID != 0 && (int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Head_ID != 0)
                {
                    _itemData = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Head_ID];
                    try
                    {
                        // Head parts load from their own resource path but attach to the same
                        // dummy as hair.
                        GameObject _go = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HEAD + _itemData.PrefabName));
                        _go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Head");
                        _go.transform.localPosition = Vector3.zero;
                        _go.transform.localEulerAngles = new Vector3(-90, 0, 0);
                        _go.transform.localScale = Vector3.one;
                        if (m_spriteEquipIcon[1].gameObject.activeSelf == false)
                        {
                            m_spriteEquipIcon[1].gameObject.SetActive(true);
                        }
                        m_spriteEquipIcon[1].mainTexture = GlobalValue.GetItemTexture(_itemData.SpriteName);
                        for (int i = 0; i < m_headStarList.Length; i++)
                        {
                            if (i < (int)_itemData.Grade)
                            {
                                if (m_headStarList[i].activeSelf == false)
                                {
                                    m_headStarList[i].SetActive(true);
                                }
                                // Same centring formula: with Grade 2, the stars sit at -6.75 and
                                // 6.75.
                                m_headStarList[i].transform.localPosition = new Vector3(-6.75f * ((int)_itemData.Grade - 1) + 13.5f * i, 0, 0);
                            }
                            else
                            {
                                if (m_headStarList[i].activeSelf == true)
                                {
                                    m_headStarList[i].SetActive(false);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                break;
            case EQUIP_TYPE.BACK:
                // The back part needs the base model, since it attaches to that model's "Dummy
                // Prop Back" transform.
                if ((int)_baseID != 0 && (int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID != 0)
                {
                    _itemData = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID];
                    try
                    {
                        GameObject _go = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BACK + _itemData.PrefabName));
                        _go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Back");
                        _go.transform.localPosition = Vector3.zero;
                        // Unlike the head parts, the back part keeps zero rotation and unit scale
                        // relative to its dummy.
                        _go.transform.localEulerAngles = Vector3.zero;
                        _go.transform.localScale = Vector3.one;
                        if (m_spriteEquipIcon[4].gameObject.activeSelf == false)
                        {
                            m_spriteEquipIcon[4].gameObject.SetActive(true);
                        }
                        m_spriteEquipIcon[4].mainTexture = GlobalValue.GetItemTexture(_itemData.SpriteName);
                        for (int i = 0; i < m_backStarList.Length; i++)
                        {
                            if (i < (int)_itemData.Grade)
                            {
                                if (m_backStarList[i].activeSelf == false)
                                {
                                    m_backStarList[i].SetActive(true);
                                }
                                // Same centring formula: with Grade 5, the stars run from -27 to
                                // 27 in steps of 13.5.
                                m_backStarList[i].transform.localPosition = new Vector3(-6.75f * ((int)_itemData.Grade - 1) + 13.5f * i, 0, 0);
                            }
                            else
                            {
                                if (m_backStarList[i].activeSelf == true)
                                {
                                    m_backStarList[i].SetActive(false);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                break;
            case EQUIP_TYPE.WEAPON:
                if ((int)_baseID != 0 && (int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID != 0)
                {
                    _itemData = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID];
                    try
                    {
                        GameObject _go = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_WEAPON + _itemData.PrefabName));
                        // The item type picks the hand. If the item is neither LEFT_WEAPON_SKIN
                        // nor RIGHT_WEAPON_SKIN, no parent is set, and the weapon stays wherever
                        // Instantiate placed it, outside the preview model.
                        if (_itemData.ItemType == ITEM_TYPE.LEFT_WEAPON_SKIN)
                        {
                            _go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Left");
                        }
                        if (_itemData.ItemType == ITEM_TYPE.RIGHT_WEAPON_SKIN)
                        {
                            _go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Right");
                        }
                        _go.transform.localPosition = Vector3.zero;
                        // Weapons use a +90 degree pitch and double scale, unlike the other
                        // attached parts.
                        _go.transform.localEulerAngles = new Vector3(90, 0, 0);
                        _go.transform.localScale = new Vector3(2, 2, 2);
                        if (m_spriteEquipIcon[2].gameObject.activeSelf == false)
                        {
                            m_spriteEquipIcon[2].gameObject.SetActive(true);
                        }
                        m_spriteEquipIcon[2].mainTexture = GlobalValue.GetItemTexture(_itemData.SpriteName);
                        for (int i = 0; i < m_weaponStarList.Length; i++)
                        {
                            if (i < (int)_itemData.Grade)
                            {
                                if (m_weaponStarList[i].activeSelf == false)
                                {
                                    m_weaponStarList[i].SetActive(true);
                                }
                                // Same centring formula, using the weapon item's Grade.
                                m_weaponStarList[i].transform.localPosition = new Vector3(-6.75f * ((int)_itemData.Grade - 1) + 13.5f * i, 0, 0);
                            }
                            else
                            {
                                if (m_weaponStarList[i].activeSelf == true)
                                {
                                    m_weaponStarList[i].SetActive(false);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                break;
            case EQUIP_TYPE.SHIELD:
                // The shield attaches to "Dummy Prop Left", the same dummy used by a
                // LEFT_WEAPON_SKIN weapon.
                if ((int)_baseID != 0 && (int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Shield_ID != 0)
                {
                    _itemData = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Shield_ID];
                    try
                    {
                        GameObject _go = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_SHIELD + _itemData.PrefabName));
                        _go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Left");
                        _go.transform.localPosition = Vector3.zero;
                        // The shield keeps zero rotation and unit scale relative to the left-hand
                        // dummy.
                        _go.transform.localEulerAngles = Vector3.zero;
                        _go.transform.localScale = Vector3.one;
                        if (m_spriteEquipIcon[5].gameObject.activeSelf == false)
                        {
                            m_spriteEquipIcon[5].gameObject.SetActive(true);
                        }
                        m_spriteEquipIcon[5].mainTexture = GlobalValue.GetItemTexture(_itemData.SpriteName);
                        for (int i = 0; i < m_shieldStarList.Length; i++)
                        {
                            if (i < (int)_itemData.Grade)
                            {
                                if (m_shieldStarList[i].activeSelf == false)
                                {
                                    m_shieldStarList[i].SetActive(true);
                                }
                                // Same centring formula, using the shield item's Grade.
                                m_shieldStarList[i].transform.localPosition = new Vector3(-6.75f * ((int)_itemData.Grade - 1) + 13.5f * i, 0, 0);
                            }
                            else
                            {
                                if (m_shieldStarList[i].activeSelf == true)
                                {
                                    m_shieldStarList[i].SetActive(false);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Any EQUIP_TYPE without a case here falls through and leaves the preview
                // unchanged.
                break;
        }
    }
    #endregion
}
