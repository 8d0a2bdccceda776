/*
 * Lists the user's owned skin items for one equipment slot, shows the chosen one as a turning 3D
 * preview, and writes the choice into the selected character's slot IDs. SetData filters
 * UserData's item list by the item types that belong to the slot and wires the CUIListView
 * callbacks, which read that filtered list. Clicking a row stores its item key in m_index, updates
 * the equip button caption, rebuilds the preview through EquipLoad and refreshes the rows. The
 * equip button then toggles or replaces the slot ID and closes the window. m_index, m_baseObj and
 * the offset fields are shared by these handlers and by Update, which turns the preview each frame
 * at the speed set by the last drag.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UI_SkinSelectPanel : UIWindow
{
    /// <summary>
    /// Title text is set per slot in SetData and left as it was for any EQUIP_TYPE the switch does
    /// not handle.
    /// </summary>
    public UILabel m_labelTitle = null;
    /// <summary>
    /// Equip button caption, rewritten on each row click to 장착 or 해제 to match what OnClickEquip
    /// will do.
    /// </summary>
    public UILabel m_labelEquipName = null;
    public GameObject m_objItem = null;
    public UIScrollView m_scrollView = null;
    /// <summary>
    /// Anchor for the preview model; EquipLoad rescales it and moves it in Y per slot, so the child
    /// model keeps near-unit local values.
    /// </summary>
    public Transform m_trParent = null;   
    /// <summary>
    /// Drag surface; Start routes its NGUI drag events to OnDrag, which sets the preview's spin
    /// speed.
    /// </summary>
    public GameObject m_buttonItemDrag = null;

    EQUIP_TYPE m_equipType = EQUIP_TYPE.NONE;
    CUIListView m_cuiListView = new CUIListView();
    /// <summary>
    /// Owned items matching m_equipType, rebuilt by SetData; row i of the list view shows entry i.
    /// </summary>
    List<UserItemData> m_userItemData = new List<UserItemData>(); 

    /// <summary>
    /// Preview model created by EquipLoad; null until the first row click, destroyed on hide or
    /// when another row is picked.
    /// </summary>
    GameObject m_baseObj = null;
    /// <summary>
    /// Selected item's ITEM_DATA key; 0 means nothing is picked, and 0 is also the value that
    /// clears a character slot.
    /// </summary>
    int m_index = 0;
    /// <summary>
    /// Spin rate in degrees per second used by Update; it keeps the last drag's value, so the model
    /// goes on turning after the drag ends.
    /// </summary>
    float m_speed = 0.0f;

    /// <summary>
    /// Per-slot values written by EquipLoad: the X tilt forced each frame, and the Y position and
    /// uniform scale of m_trParent.
    /// </summary>
    float m_rotateXOffset = 0.0f;
    float m_positionYOffset = 0.0f;
    float m_scale = 0.0f;

	public override void DoHide()
	{
		base.DoHide();
        // Removes the preview so a later showing does not start with an old model.
        if(m_baseObj != null)
        {
            Destroy(m_baseObj);
        }
	}

    public override void DoShow(int aDepth)
    {
        base.DoShow(aDepth);
        // Reset so OnClickEquip does nothing until a row is clicked during this showing.
        m_index = 0;
    }

    void Start()
	{
        UIEventListener.Get(m_buttonItemDrag).onDrag = OnDrag;
	}

    public void SetData(EQUIP_TYPE _equipType)
	{
        m_equipType = _equipType;
        // Cleared first so calling SetData again for another slot does not keep the previous
        // slot's items.
        m_userItemData.Clear();

        int listCount = UserData.Instance.UserItemList.Count;

        // Each case keeps only items whose ITEM_DATA type matches the slot; WEAPON accepts both
        // left- and right-hand skins. Any other EQUIP_TYPE leaves the list empty and the title
        // unchanged.
        switch (_equipType)
        {
            case EQUIP_TYPE.WEAPON:
                m_labelTitle.text = "무기 장착 정보";
                for (int i = 0; i < listCount; i++)
                {
                    // ITEM_DATA is indexed by the owned item's Index cast to int.
                    ITEM_DATA item = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserItemList[i].Index];
                    if(item.ItemType == ITEM_TYPE.LEFT_WEAPON_SKIN || item.ItemType == ITEM_TYPE.RIGHT_WEAPON_SKIN)
                    {
                        m_userItemData.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
            case EQUIP_TYPE.HEAD:
                m_labelTitle.text = "머리 장착 정보";
                for (int i = 0; i < listCount; i++)
                {
                    ITEM_DATA item = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserItemList[i].Index];
                    if(item.ItemType == ITEM_TYPE.HEAD_SKIN)
                    {
                        m_userItemData.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
            case EQUIP_TYPE.HAIR:
                m_labelTitle.text = "헤어 장착 정보";
                for (int i = 0; i < listCount; i++)
                {
                    ITEM_DATA item = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserItemList[i].Index];
                    if(item.ItemType == ITEM_TYPE.HAIR_SKIN)
                    {
                        m_userItemData.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
            case EQUIP_TYPE.ARMOR:
                m_labelTitle.text = "스킨 장착 정보";
                for (int i = 0; i < listCount; i++)
                {
                    ITEM_DATA item = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserItemList[i].Index];
                    if (item.ItemType == ITEM_TYPE.ARMOR_SKIN)
                    {
                        m_userItemData.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
            case EQUIP_TYPE.BACK:
                m_labelTitle.text = "뒷장식 장착 정보";
                for (int i = 0; i < listCount; i++)
                {
                    ITEM_DATA item = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserItemList[i].Index];
                    if(item.ItemType == ITEM_TYPE.BACK_SKIN)
                    {
                        m_userItemData.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
            case EQUIP_TYPE.SHIELD:
                m_labelTitle.text = "방패 장착 정보";
                for (int i = 0; i < listCount; i++)
                {
                    ITEM_DATA item = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserItemList[i].Index];
                    if (item.ItemType == ITEM_TYPE.SHIELD_SKIN)
                    {
                        m_userItemData.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
        }

        // The list view is initialised only here, so rows exist only after SetData; its callbacks
        // read m_userItemData.
        m_cuiListView.m_Item = m_objItem;
        m_cuiListView.m_ItemList = m_scrollView.gameObject;
        m_cuiListView.OnGetItemCount = OnGetItemCount;
        m_cuiListView.OnUpdateItem = OnUpdateItem;
        m_cuiListView.Init();
    }

	private void Update()
	{
        if(m_baseObj == null)
            return;
        
		// Only Y accumulates; X is forced to m_rotateXOffset every frame, so the X angle EquipLoad
		// sets (such as -90 for hair) lasts only until the next frame. Example: m_speed -30 at 60
		// fps turns Y by -0.5 degrees per frame.
		m_baseObj.transform.localEulerAngles = new Vector3(m_rotateXOffset, m_baseObj.transform.localEulerAngles.y + (m_speed * Time.deltaTime), m_baseObj.transform.localEulerAngles.z);
	}

    void OnDrag(GameObject go, Vector2 delta)
    {
        // A drag of 3 pixels to the right gives -30, so the model turns 30 degrees per second in
        // the negative Y direction.
        m_speed = -(delta.x * 10.0f);
    }

    void OnUpdateItem(int _index, GameObject _go)
    {
        // Passes the row's item key, the current selection and the click callback; whatever value
        // the row hands back becomes m_index in OnClickItem.
        _go.GetComponent<UI_EquipItem>().SetData((int)m_userItemData[_index].Index, m_index, OnClickItem);
    }

    int OnGetItemCount()
    {
        return m_userItemData.Count;
    }

    void OnClickItem(int _index)
    {
        // The clicked key becomes the selection used by EquipLoad and OnClickEquip.
        m_index = _index;

        // Caption mirrors OnClickEquip: 해제 when the key is already in the selected character's
        // slot, because pressing equip would clear it, else 장착. ARMOR always shows 장착 because
        // OnClickEquip never clears Base_ID.
        switch (m_equipType)
        {
            case EQUIP_TYPE.ARMOR:
                m_labelEquipName.text = "장착";
                break;
            case EQUIP_TYPE.BACK:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID == m_index)
                {
                    m_labelEquipName.text = "해제";
                }
                else
                {
                    m_labelEquipName.text = "장착";
                }
                break;
            case EQUIP_TYPE.HAIR:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Hair_ID == m_index)
                {
                    m_labelEquipName.text = "해제";
                }
                else
                {
                    m_labelEquipName.text = "장착";
                }
                break;
            case EQUIP_TYPE.HEAD:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Head_ID == m_index)
                {
                    m_labelEquipName.text = "해제";
                }
                else
                {
                    m_labelEquipName.text = "장착";
                }
                break;
            case EQUIP_TYPE.WEAPON:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID == m_index)
                {
                    m_labelEquipName.text = "해제";
                }
                else
                {
                    m_labelEquipName.text = "장착";
                }
                break;
            case EQUIP_TYPE.SHIELD:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Shield_ID == m_index)
                {
                    m_labelEquipName.text = "해제";
                }
                else
                {
                    m_labelEquipName.text = "장착";
                }
                break;
        }

        // Rebuilds the preview for the new key, then refreshes the rows; OnUpdateItem hands each
        // redrawn row the new m_index.
        EquipLoad(m_equipType);
        m_cuiListView.Refresh(false);
    }

    public void OnClickEquip()
    {
        // 0 means no selection; this check also keeps 0 from being written into ARMOR's Base_ID.
        if (m_index == 0)
            return;

        // Set before the switch, so it is set even when m_equipType matches no case and nothing is
        // written.
        UI_CharacterInfoPanel.Instance.Changed = true;

        // Slots other than ARMOR toggle: picking the key already equipped writes 0, anything else
        // equips it. Example: Hair_ID 12 with m_index 12 gives Hair_ID 0; with m_index 15 it gives
        // 15.
        switch(m_equipType)
        {
            case EQUIP_TYPE.ARMOR:
                UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Base_ID = m_index;
                break;
            case EQUIP_TYPE.BACK:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID == m_index)
                {
                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID = 0;
                }
                else
                {
                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID = m_index;
                }
                break;
            case EQUIP_TYPE.HAIR:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Hair_ID == m_index)
                {
                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Hair_ID = 0;
                }
                else
                {
                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Hair_ID = m_index;
                }
                break;
            case EQUIP_TYPE.HEAD:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Head_ID == m_index)
                {
                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Head_ID = 0;
                }
                else
                {
                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Head_ID = m_index;
                }
                break;
            case EQUIP_TYPE.WEAPON:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID == m_index)
                {
                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID = 0;
                }
                else
                {
                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID = m_index;
                    // A left-hand weapon takes the shield's hand, so it clears the shield slot.
                    if (DataManager.ItemDB.ITEM_DATA[m_index].ItemType == ITEM_TYPE.LEFT_WEAPON_SKIN)
                    {
                        UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Shield_ID = 0;
                    }
                }
                break;
            case EQUIP_TYPE.SHIELD:
                if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Shield_ID == m_index)
                {
                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Shield_ID = 0;
                }
                else
                {
                    // Equipping a shield also removes a left-hand weapon, the counterpart of the
                    // WEAPON case; a right-hand weapon stays.
                    if(UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID != 0)
                    {
                        ITEM_DATA weaponData = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID];

                        if (weaponData.ItemType == ITEM_TYPE.LEFT_WEAPON_SKIN)
                        {
                            UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID = 0;
                        }
                    }

                    UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Shield_ID = m_index;
                }
                break;
            default:
                break;
        }
        
        // The window closes after every press that passes the 0 check.
        UIManager.Instance.HideWindow();
    }

    void EquipLoad(EQUIP_TYPE _equipType)
    {
        // The old model is destroyed before m_baseObj is reassigned, so only one preview sits
        // under m_trParent.
        if(m_baseObj != null)
        {
            Destroy(m_baseObj);
        }

        ITEM_DATA item;

        switch(_equipType)
        {
            case EQUIP_TYPE.ARMOR:
                item = DataManager.ItemDB.ITEM_DATA[m_index];
                // Prefab path is the slot's resource folder plus the item's PrefabName.
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BASE + item.PrefabName));
                // Only the ARMOR preview copy has its PhotonAnimatorView component removed.
                Destroy(m_baseObj.GetComponent<PhotonAnimatorView>());

                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                // Turned 180 degrees in Y; Update's spin then adds to this Y angle.
                m_baseObj.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                m_baseObj.transform.localScale = Vector3.one;

                m_rotateXOffset = 0.0f;
                m_positionYOffset = -70.0f;
                m_scale = 100.0f;
                break;
            case EQUIP_TYPE.HAIR:
                item = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HAIR + item.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                // This -90 X angle is replaced by m_rotateXOffset (40) on the next Update.
                m_baseObj.transform.localEulerAngles = new Vector3(-90.0f, 0.0f, 0.0f);
                m_baseObj.transform.localScale = Vector3.one;

                m_rotateXOffset = 40.0f;
                m_positionYOffset = 20.0f;
                m_scale = 200.0f;
                break;
            case EQUIP_TYPE.HEAD:
                item = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HEAD + item.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                m_baseObj.transform.localEulerAngles = new Vector3(-90.0f, 0.0f, 0.0f);
                m_baseObj.transform.localScale = Vector3.one;

                m_rotateXOffset = -40.0f;
                m_positionYOffset = 0.0f;
                m_scale = 200.0f;
                break;
            case EQUIP_TYPE.BACK:
                item = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BACK + item.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                m_baseObj.transform.localEulerAngles = Vector3.zero;
                m_baseObj.transform.localScale = Vector3.one;

                m_rotateXOffset = 40.0f;
                m_positionYOffset = -40.0f;
                m_scale = 200.0f;
                break;
            case EQUIP_TYPE.WEAPON:
                item = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_WEAPON + item.PrefabName));
                m_baseObj.transform.parent = m_trParent;

                // A left-hand weapon sits 0.3 higher in local space; under m_trParent scaled 200
                // that is 60 units in the anchor's parent space, and its 1.5 scale makes it 300
                // times its prefab size there.
                if (item.ItemType == ITEM_TYPE.RIGHT_WEAPON_SKIN)
                {
                    m_baseObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                }
                else
                {
                    m_baseObj.transform.localPosition = new Vector3(0.0f, 0.3f, 0.0f);
                }
                m_baseObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                m_baseObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                m_rotateXOffset = 40.0f;
                m_positionYOffset = -40.0f;
                m_scale = 200.0f;
                break;
            case EQUIP_TYPE.SHIELD:
                item = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_SHIELD + item.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                m_baseObj.transform.localEulerAngles = Vector3.zero;
                m_baseObj.transform.localScale = Vector3.one;

                m_rotateXOffset = 40.0f;
                m_positionYOffset = -40.0f;
                m_scale = 200.0f;
                break;
        }

        // Applied after the switch so the anchor takes the values of the slot just loaded.
        // Example: ARMOR gives scale 100 and Y -70, HAIR gives scale 200 and Y 20; X and Z keep
        // their current values.
        m_trParent.localScale = new Vector3(m_scale, m_scale, m_scale);
        m_trParent.localPosition = new Vector3(m_trParent.localPosition.x, m_positionYOffset, m_trParent.localPosition.z);

        // The root and all its children move to the Building_Hero layer, so the camera that draws
        // that layer shows the preview.
        m_baseObj.layer = LayerMask.NameToLayer("Building_Hero");
        NGUITools.SetChildLayer(m_baseObj.transform, LayerMask.NameToLayer("Building_Hero"));
    }
}
