/*
 * Builds the player character and keeps it in sync over Photon. Awake branches on the current
 * scene, and every branch except Map builds the model. In an online lobby the owner sends its part
 * IDs through a buffered RPC, so every other client rebuilds the same look in RPC_CharacterLoad.
 * Both builders create a base prefab named Character_Base, attach parts to named dummy bones, and
 * add its PhotonAnimatorView to the view's observed components. Chat and firepit RPCs forward
 * their data to UI singletons.
 */
using UnityEngine;

public class HeroController : MonoBehaviour
{
    private Animator m_animator;

    public GameObject m_frontCamera;
    public Transform m_objShadow;
    private GameObject m_objNameTag;
    private GameObject m_baseObj;

    private Network_MoveController m_networkMoveController;
    private PhotonView m_photonView;
    private CharacterNameTag m_characterNameTag;

    public Animator Animator { get { return m_animator; } }
    public Network_MoveController NetworkMoveCtrl { get { return m_networkMoveController; } }
    public PhotonView PhotonView { get { return m_photonView; } }
    public CharacterNameTag CharacterNameTag { get { return m_characterNameTag; } }

    public void Awake()
    {
        SCENE_TYPE _type = MonoSingleton<LoadingManager>.Instance.GetCurrentScene();
        if (_type == SCENE_TYPE.Lobby)
        {
            // Offline lobby: local movement through MoveController and a name tag under the lobby
            // UI root. No PhotonView is fetched here, so m_photonView stays null.
            if (!PhotonNetwork.connected)
            {
                CharacterLoad();
                gameObject.AddComponent<MoveController>();

                GameObject _nameTag = NGUITools.AddChild(MonoSingleton<LobbyManager>.Instance.UIRoot.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_ITEM + "CharacterNameTag"));
                m_characterNameTag = _nameTag.GetComponent<CharacterNameTag>();
                m_characterNameTag.SetData(this.transform);
            }
            else
            {
                // Serializes the selected skin as Base,Hair,Head,Back,Weapon IDs, for example
                // 101,0,205,0,310, and RPC_CharacterLoad reads them in this order. Shield_ID is
                // not sent, and the receiver builds no shield.
                string _characterData = string.Format("{0},{1},{2},{3},{4}",
                    UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Base_ID,
                    UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Hair_ID,
                    UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Head_ID,
                    UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Back_ID,
                    UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Weapon_ID);

                // The PhotonView must already be on the prefab, because it is looked up here, not
                // added. It is registered in the shared list that RPC_SendMessage searches by
                // owner ID.
                m_networkMoveController = gameObject.AddComponent<Network_MoveController>();
                m_photonView = gameObject.GetComponent<PhotonView>();
                PhotonManager.Instance.m_photonViewList.Add(m_photonView);

                if (m_photonView.isMine)
                {
                    CharacterLoad();
                    // OthersBuffered keeps the call on the server, so players who join later also
                    // receive it and build this hero's look.
                    m_photonView.RPC("RPC_CharacterLoad", PhotonTargets.OthersBuffered, _characterData);

                    GameObject _nameTag = NGUITools.AddChild(MonoSingleton<LobbyManager>.Instance.UIRoot.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_ITEM + "CharacterNameTag"));
                    m_characterNameTag = _nameTag.GetComponent<CharacterNameTag>();
                    m_characterNameTag.SetData(this.transform);
                }
                else
                {
                    // A remote hero's copy removes its child Camera, so this client keeps only its
                    // own hero's camera.
                    Transform _camera = gameObject.transform.Find("Camera");
                    if (_camera != null)
                        Destroy(_camera.gameObject);
                }
            }
            
        }
        else if(_type == SCENE_TYPE.Fishing)
        {
            CharacterLoad();
            GameObject _nameTag = NGUITools.AddChild(MonoSingleton<LobbyManager>.Instance.UIRoot.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_ITEM + "CharacterNameTag"));
            m_characterNameTag = _nameTag.GetComponent<CharacterNameTag>();
            m_characterNameTag.SetData(this.transform);
        }
        else if(_type == SCENE_TYPE.Intro)
        {
            CharacterLoad();
        }
        else if(_type == SCENE_TYPE.Map)
        {

        }
        else
        {
            // Every other scene type loads the model, adds HeroCtrl and registers the hero with
            // BattleManager.
            CharacterLoad();
            gameObject.AddComponent<HeroCtrl>();
            MonoSingleton<BattleManager>.Instance.SetHero();
        }
    }


    /// <summary>
    /// Rebuilds the local hero from the selected skin and can run again after a skin change to
    /// replace the model. The previous Character_Base is destroyed, and when online and owned, its
    /// PhotonAnimatorView is first removed from the observed list.
    /// </summary>
    public void CharacterLoad()
    {
        if(m_baseObj != null)
        {
            // PhotonNetwork.connected is checked first, so the offline path, where m_photonView is
            // never set, never dereferences it.
            if(PhotonNetwork.connected && m_photonView.isMine)
            {
                m_photonView.ObservedComponents.Remove(m_baseObj.GetComponent<PhotonAnimatorView>());
            }
            Destroy(m_baseObj);
        }

        // Load Base Charater
        ITEM_DATA _item = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Base_ID];
        // The base becomes a child of this object with zero local offset and double scale.
        // Character_Base is the name RPC_CharacterLoad searches for when replacing a model.
        m_baseObj = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BASE + _item.PrefabName), this.transform);
        // SetAnimationTrigger and SetAnimationBool drive this Animator, so they need a loaded
        // model.
        m_animator = m_baseObj.GetComponent<Animator>();
        m_baseObj.transform.localPosition = Vector3.zero;
        m_baseObj.transform.localEulerAngles = Vector3.zero;
        m_baseObj.transform.localScale = new Vector3(2, 2, 2);
        m_baseObj.name = "Character_Base";

        if(PhotonNetwork.connected && m_photonView.isMine)
        {
            m_photonView.ObservedComponents.Add(m_baseObj.GetComponent<PhotonAnimatorView>());
        }

        
        // A part ID of 0 means an empty slot. Each part's instantiation and attachment is wrapped
        // in its own try, so a failure there skips only that part.
        if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Hair_ID != 0)
        {
            _item = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Hair_ID];
            try
            {
                GameObject _hair = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HAIR + _item.PrefabName));
                // Hair and head items share the Dummy Prop Head bone, found by name under the
                // base, and both use a -90 X rotation.
                _hair.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Head");
                _hair.transform.localPosition = Vector3.zero;
                _hair.transform.localEulerAngles = new Vector3(-90, 0, 0);
                _hair.transform.localScale = Vector3.one;
            }
            catch { }
        }

        if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Head_ID != 0)
        {
            _item = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Head_ID];
            try
            {
                GameObject _head = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HEAD + _item.PrefabName));
                _head.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Head");
                _head.transform.localPosition = Vector3.zero;
                _head.transform.localEulerAngles = new Vector3(-90, 0, 0);
                _head.transform.localScale = Vector3.one;
            }
            catch { }
        }

        if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID != 0)
        {
            _item = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID];
            try
            {
                GameObject _back = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BACK + _item.PrefabName));
                _back.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Back");
                _back.transform.localPosition = Vector3.zero;
                _back.transform.localEulerAngles = Vector3.zero;
                _back.transform.localScale = Vector3.one;
            }
            catch { }
        }

        if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID != 0)
        {
            _item = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID];
            try
            {
                GameObject _weapon = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_WEAPON + _item.PrefabName));
                // LEFT_WEAPON_SKIN goes to Dummy Prop Left and RIGHT_WEAPON_SKIN to Dummy Prop
                // Right. A weapon of any other type gets no parent.
                if (_item.ItemType == ITEM_TYPE.LEFT_WEAPON_SKIN)
                {
                    _weapon.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Left");
                }
                if (_item.ItemType == ITEM_TYPE.RIGHT_WEAPON_SKIN)
                {
                    _weapon.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Right");
                }
                _weapon.transform.localPosition = Vector3.zero;
                _weapon.transform.localEulerAngles = new Vector3(90, 0, 0);
                _weapon.transform.localScale = new Vector3(2, 2, 2);
            }
            catch { }
        }
        if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Shield_ID != 0)
        {
            _item = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Shield_ID];
            try
            {
                GameObject _shield = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_SHIELD + _item.PrefabName));
                // The shield shares Dummy Prop Left with left-hand weapons.
                _shield.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Left");
                _shield.transform.localPosition = Vector3.zero;
                _shield.transform.localEulerAngles = Vector3.zero;
                _shield.transform.localScale = Vector3.one;
            }
            catch { }
        }
    }
    /// <summary>
    /// Runs on each receiving client for a remote hero. All input is checked before anything is
    /// destroyed: fewer than five fields, a non-integer field, an unknown base ID, or a non-zero
    /// part ID with no item data returns early and leaves the current model untouched. Fields after
    /// the fifth are ignored.
    /// </summary>
    [PunRPC]
    public void RPC_CharacterLoad(string _data, PhotonMessageInfo _info)
    {
        string[] _fields = _data == null ? new string[0] : _data.Split(',');
        if (_fields.Length < 5)
            return;

        int[] _ids = new int[5];
        for (int i = 0; i < _ids.Length; i++)
        {
            if (!int.TryParse(_fields[i], out _ids[i]))
                return;
            // Index 0 is the base and must always resolve, while other slots may be 0 for empty.
            // Example: 101,0,205,0,310 passes only if 101, 205 and 310 all have item data.
            if ((i == 0 || _ids[i] != 0) && !HasItemData(_ids[i]))
                return;
        }

        GameObject _obj = null;
        Debug.Log("ID : " + _info.photonView.ownerId + "Object : " + _info.photonView.gameObject.name);
        // Finds any existing Character_Base under the sending view, so a repeated RPC replaces the
        // model instead of duplicating it.
        for (int i = 0; i < _info.photonView.transform.childCount; i++)
        {
            if(_info.photonView.transform.GetChild(i).name == "Character_Base")
            {
                _obj = _info.photonView.transform.GetChild(i).gameObject;
                break;
            }
        }

        if(_obj != null)
        {
           
            // The animator view is unregistered before destruction, so the PhotonView stops
            // observing it.
            _info.photonView.ObservedComponents.Remove(_obj.GetComponent<PhotonAnimatorView>());
            Destroy(_obj);
        }
        
        // One name tag per hero: the previous tag is destroyed before a new one shows the owner's
        // nickname from the Photon actor table.
        if (m_objNameTag != null)
            Destroy(m_objNameTag);

        m_objNameTag = NGUITools.AddChild(MonoSingleton<LobbyManager>.Instance.UIRoot.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_ITEM + "CharacterNameTag"));
        m_characterNameTag = m_objNameTag.GetComponent<CharacterNameTag>();
        m_characterNameTag.NetworkSetData(_info.photonView.transform, PhotonNetwork.networkingPeer.mActors[_info.photonView.ownerId].NickName);

        ITEM_DATA _item = DataManager.ItemDB.ITEM_DATA[_ids[0]];
        // The model is assembled as in CharacterLoad but without try blocks, so an exception while
        // loading one part stops the parts after it.
        _obj = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BASE + _item.PrefabName), this.transform);
        _obj.transform.localPosition = Vector3.zero;
        _obj.transform.localEulerAngles = Vector3.zero;
        _obj.transform.localScale = new Vector3(2, 2, 2);
        _obj.name = "Character_Base";

        // Animation sync for the remote copy comes from adding its PhotonAnimatorView to the
        // observed components.
        _info.photonView.ObservedComponents.Add(_obj.GetComponent<PhotonAnimatorView>());

        int _id = _ids[1];
        if (_id != 0)
        {
            _item = DataManager.ItemDB.ITEM_DATA[_id];
            GameObject _hair = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HAIR + _item.PrefabName));
            _hair.transform.parent = Utils.GetTransformByName(_obj.transform, "Dummy Prop Head");
            _hair.transform.localPosition = Vector3.zero;
            _hair.transform.localEulerAngles = new Vector3(-90, 0, 0);
            _hair.transform.localScale = Vector3.one;
        }

        _id = _ids[2];
        if (_id != 0)
        {
            _item = DataManager.ItemDB.ITEM_DATA[_id];
            GameObject _head = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HEAD + _item.PrefabName));
            _head.transform.parent = Utils.GetTransformByName(_obj.transform, "Dummy Prop Head");
            _head.transform.localPosition = Vector3.zero;
            _head.transform.localEulerAngles = new Vector3(-90, 0, 0);
            _head.transform.localScale = Vector3.one;
        }

        _id = _ids[3];
        if (_id != 0)
        {
            _item = DataManager.ItemDB.ITEM_DATA[_id];
            GameObject _back = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BACK + _item.PrefabName));
            _back.transform.parent = Utils.GetTransformByName(_obj.transform, "Dummy Prop Back");
            _back.transform.localPosition = Vector3.zero;
            _back.transform.localEulerAngles = Vector3.zero;
            _back.transform.localScale = Vector3.one;
        }

        _id = _ids[4];
        if (_id != 0)
        {
            _item = DataManager.ItemDB.ITEM_DATA[_id];
            GameObject _weapon = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_WEAPON + _item.PrefabName));
            if (_item.ItemType == ITEM_TYPE.LEFT_WEAPON_SKIN)
            {
                _weapon.transform.parent = Utils.GetTransformByName(_obj.transform, "Dummy Prop Left");
            }
            if (_item.ItemType == ITEM_TYPE.RIGHT_WEAPON_SKIN)
            {
                _weapon.transform.parent = Utils.GetTransformByName(_obj.transform, "Dummy Prop Right");
            }
            _weapon.transform.localPosition = Vector3.zero;
            _weapon.transform.localEulerAngles = new Vector3(90, 0, 0);
            _weapon.transform.localScale = new Vector3(2, 2, 2);
        }
    }

    /// <summary>
    /// Returns false when the lookup throws or yields null, so RPC_CharacterLoad can reject an ID
    /// without handling exceptions itself.
    /// </summary>
    private static bool HasItemData(int _id)
    {
        try
        {
            object _entry = DataManager.ItemDB.ITEM_DATA[_id];
            return _entry != null;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    public void SetAnimationTrigger(string _name)
    {
        m_animator.SetTrigger(_name);
    }
    public void SetAnimationBool(string _name, bool _enable)
    {
        m_animator.SetBool(_name, _enable);
    }
    /// <summary>
    /// Puts the message in the speech bubble of the first registered view whose owner ID matches
    /// the sender, then appends it on a new line to the chat log. If no view matches, only the log
    /// changes.
    /// </summary>
    [PunRPC]
    public void RPC_SendMessage(string _message, PhotonMessageInfo _info)
    {
        for (int i = 0; i < PhotonManager.Instance.m_photonViewList.Count; i++)
        {
            if (PhotonManager.Instance.m_photonViewList[i].ownerId == _info.photonView.ownerId)
            {
                PhotonManager.Instance.m_photonViewList[i].GetComponent<HeroController>().m_characterNameTag.SetChat(_message);
                break;
            }
        }
        MonoSingleton<ChatSystem>.Instance.AddMessage("\n" + _message);
    }

    /// <summary>
    /// Copies the timer string and player name into FirepitManager and refreshes it, so every
    /// receiving client applies the same values.
    /// </summary>
    [PunRPC]
    void RPC_SetFirepit(string _timer, string _name, PhotonMessageInfo _info)
    {
        MonoSingleton<FirepitManager>.Instance.MaxTimer = _timer;
        MonoSingleton<FirepitManager>.Instance.PlayerName = _name;
        MonoSingleton<FirepitManager>.Instance.Refresh();
    }
}
