// The scenes the game loads, one method a scene: the scene's root objects, their scripts and the
// inspector references those scripts read (what Unity's scene files hold).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Registers every scene: each is the public static method named as the scene (SCENE_TYPE),
    /// in whichever partial file of this class it is written.
    /// </summary>
    public static void Register()
    {
        foreach (string scene in Enum.GetNames(typeof(SCENE_TYPE)))
        {
            MethodInfo build = typeof(Scenes).GetMethod(scene, BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
            if (build != null)
                EngineHost.RegisterScene(scene, (Action)build.CreateDelegate(typeof(Action)));
        }
    }

    #region Shared helpers (for every scene and prefab builder)

    /// <summary>A new GameObject, under parent when one is given.</summary>
    public static GameObject Node(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        if (!active)
            go.SetActive(false);
        return go;
    }

    /// <summary>A new GameObject carrying a T, under parent when one is given.</summary>
    public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Node(parent, name, active).AddComponent<T>();
    }

    public static UILabel Label(GameObject parent, string name, string text = "", bool active = true)
    {
        UILabel label = Add<UILabel>(parent, name, active);
        label.text = text;
        return label;
    }

    /// <summary>A text box whose label shows what is typed.</summary>
    public static UIInput Input(GameObject parent, string name)
    {
        UIInput input = Add<UIInput>(parent, name);
        input.label = Label(input.gameObject, name);
        return input;
    }

    /// <summary>An NGUI tween that waits for the script to play it (disabled, as in the scene).</summary>
    public static T Tween<T>(GameObject go) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        tween.enabled = false;
        return tween;
    }

    /// <summary>
    /// What every scene has: "UI Root" (UIRoot, UIPanel) with its "Camera" (Camera, UICamera) and
    /// the NoticeManager, whose label shows for the length of a notice. Returns the UI root: the
    /// scene's panels go under it.
    /// </summary>
    public static GameObject UIRootWithNotice()
    {
        GameObject root = Node(null, "UI Root");
        root.AddComponent<UIRoot>();
        root.AddComponent<UIPanel>();
        GameObject camera = Node(root, "Camera");
        camera.AddComponent<Camera>().orthographic = true;
        camera.AddComponent<UICamera>();

        NoticeManager notice = Add<NoticeManager>(root, "NoticeManager");
        notice.m_labelMessage = Label(notice.gameObject, "label_notice", "", false);
        notice.m_tweenAlpha = Tween<TweenAlpha>(notice.m_labelMessage.gameObject);
        return root;
    }

    /// <summary>The camera that follows the hero: CameraManager with its "Main Camera".</summary>
    public static void FollowCamera()
    {
        CameraManager cameraManager = Add<CameraManager>(null, "CameraManager");
        GameObject mainCamera = Node(cameraManager.gameObject, "Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
    }

    /// <summary>The top bar: gold, gems, stamina, level and name (TopUIPanel).</summary>
    public static void TopBar(GameObject ui)
    {
        TopUIPanel top = Add<TopUIPanel>(ui, "TopUIPanel");
        top.m_labelGold = Label(top.gameObject, "label_gold");
        top.m_labelGem = Label(top.gameObject, "label_gem");
        top.m_labelStamina = Label(top.gameObject, "label_stamina");
        top.m_labelLevel = Label(top.gameObject, "label_level");
        top.m_labelName = Label(top.gameObject, "label_name");
        top.m_spriteExpGage = Add<UISprite>(top.gameObject, "sprite_expGage");
    }

    #endregion

    #region Scenes

    /// <summary>
    /// The first scene: the story pages and the logo (LogoManager), and the managers that live
    /// across scenes (LoadingManager, SoundManager, StaminaManager keep themselves on load).
    /// </summary>
    public static void Logo()
    {
        GameObject ui = UIRootWithNotice();

        LogoManager logo = Add<LogoManager>(null, "LogoManager");
        logo.m_objLogo = Node(ui, "Logo");
        logo.m_objLogo.transform.localPosition = new Vector3(0, 500, 0);
        logo.m_objIntro = Node(ui, "Intro", false);
        logo.m_labelComment = Label(logo.m_objIntro, "label_comment");
        logo.m_tweenColor = Tween<TweenColor>(logo.m_labelComment.gameObject);
        logo.m_panelGoogleDownload = Node(ui, "panel_googleDownload", false);
        logo.m_labelTest = Label(logo.m_panelGoogleDownload, "label_test");
        logo.m_panelUpdate = Node(ui, "panel_update", false);
        Label(logo.m_panelUpdate, "label_update", "새로운 버전이 있습니다. 업데이트 해주세요.");

        LoadingManager loading = Add<LoadingManager>(null, "LoadingManager");
        loading.m_objLoadingPanel = Node(loading.gameObject, "LoadingPanel", false);
        loading.m_objLoadingPanel.AddComponent<UIPanel>();

        SoundManager sound = Add<SoundManager>(null, "SoundManager");
        sound.m_bgmSource = sound.gameObject.AddComponent<AudioSource>();
        sound.m_bgmSource.loop = true;
        sound.m_sfxSource = new[] { sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>() };

        Add<StaminaManager>(null, "StaminaManager");
    }

    /// <summary>Between two scenes: a random tip (SceneChange).</summary>
    public static void SceneChange()
    {
        GameObject ui = UIRootWithNotice();
        SceneChange change = Add<SceneChange>(ui, "SceneChange");
        change.m_labelComment = Label(change.gameObject, "label_comment");
    }

    /// <summary>Hero creation: IntroManager spawns the hero and asks for a name.</summary>
    public static void Intro()
    {
        GameObject ui = UIRootWithNotice();

        IntroManager intro = Add<IntroManager>(null, "IntroManager");
        intro.m_objNickname = Node(ui, "Nickname", false);
        intro.m_inputNickname = Input(intro.m_objNickname, "input_nickname");
        intro.m_objCheckBorder = Node(ui, "CheckBorder", false);
        intro.m_labelComment = Label(intro.m_objCheckBorder, "label_comment");
        intro.m_objLoading = Node(ui, "Loading", false);
    }

    /// <summary>
    /// The town: LobbyManager spawns the hero (camera, name tag, joystick walking), the top bar,
    /// the main menu, chat, the cafe and the multiplayer connection.
    /// </summary>
    public static void Lobby()
    {
        GameObject ui = UIRootWithNotice();

        FollowCamera();

        LobbyManager lobby = Add<LobbyManager>(null, "LobbyManager");
        lobby.m_placeEntryDataList = new List<LobbyManager.PlaceEntryData>
        {
            new LobbyManager.PlaceEntryData { m_placeType = LobbyManager.PLACE_TYPE.STORE, m_position = new Vector3(0, 0, 60), m_rotation = new Vector3(0, 180, 0) },
            new LobbyManager.PlaceEntryData { m_placeType = LobbyManager.PLACE_TYPE.LOBBY_STORE, m_position = new Vector3(0, 0, 5), m_rotation = Vector3.zero },
        };

        TopBar(ui);

        UI_MainMenu menu = Add<UI_MainMenu>(ui, "MainMenu");
        menu.m_objMotionPanel = Node(menu.gameObject, "MotionPanel");
        menu.m_objMotionPanel.transform.localScale = new Vector3(0, 1, 1);
        menu.m_objChatMode = Node(menu.gameObject, "ChatMode", false);
        menu.m_spriteChatBtn = Add<UISprite>(menu.gameObject, "btn_chat");
        menu.m_spriteChatBtn.gameObject.AddComponent<UIButton>().normalSprite = "btn_chat_n";
        menu.m_labelAdsTimer = Label(menu.gameObject, "label_adsTimer", "", false);

        ChatSystem chat = Add<ChatSystem>(ui, "ChatSystem");
        chat.m_objChatBorder = Node(chat.gameObject, "ChatBorder");
        chat.m_objChatBorder.transform.localPosition = new Vector3(280, 0, 0);
        chat.m_inputChat = Input(chat.m_objChatBorder, "input_chat");
        chat.m_labelMessage = Label(chat.m_objChatBorder, "label_message");
        chat.m_inputChat_Mode = Input(menu.m_objChatMode, "input_chatMode");

        // The move joystick: MoveController finds it by this name.
        Add<UISprite>(ui, "sprite_move").gameObject.AddComponent<ControllerManager>();

        Add<CafeSDKManager>(null, "CafeSDKManager");
        Add<PhotonManager>(null, "PhotonManager");
        Add<IAPManager>(null, "IAPManager");

        LobbyTown(ui);
    }

    /// <summary>The town's places (portals, NPCs, gathering spots, …), written in their own file.</summary>
    static partial void LobbyTown(GameObject ui);

    #endregion
}
