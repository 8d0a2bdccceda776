// The prefabs the lobby town loads: the portal window, the NPCs' enter buttons, the gathering
// button and its item pop-up, and the chat bubble.
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterLobby()
    {
        string window = ResourcePath.PATH_RESOURCE_UI_WINDOW;
        EngineHost.RegisterPrefab(window + "PortalUI", PortalWindow);
        EngineHost.RegisterPrefab(window + "StoreEnterUI", () => EnterButton<UI_StoreEnter>("StoreEnterUI", "상점"));
        EngineHost.RegisterPrefab(window + "ComposeEnterUI", () => EnterButton<UI_ComposeEnter>("ComposeEnterUI", "제작"));
        EngineHost.RegisterPrefab(window + "QuestEnterUI", () => EnterButton<UI_QuestEnter>("QuestEnterUI", "퀘스트"));
        EngineHost.RegisterPrefab(window + "EnterUI", EnterUI);
        EngineHost.RegisterPrefab(window + "GetItemUI", GetItemUI);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI + "GetItem", GetItemPopup);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI + "BUBBLE_CHAT", BubbleChat);
    }

    static GameObject PortalWindow()
    {
        UI_Portal portal = Window<UI_Portal>(UIManager.WindowState.Portal);
        portal.m_GoLabel = Scenes.Label(portal.gameObject, "label_go");
        return portal.gameObject;
    }

    /// <summary>An NPC's enter button over its head (its script opens the NPC's window), with its name.</summary>
    static GameObject EnterButton<T>(string name, string button) where T : Component
    {
        T enter = Scenes.Add<T>(null, name);
        Scenes.Label(enter.gameObject, "label_btnName", button);
        return enter.gameObject;
    }

    /// <summary>The sell store NPC's prompt: its comment and its button's name.</summary>
    static GameObject EnterUI()
    {
        UI_Enter enter = Scenes.Add<UI_Enter>(null, "EnterUI");
        enter.m_labelComment = Scenes.Label(enter.gameObject, "label_comment");
        enter.m_labelBtnName = Scenes.Label(enter.gameObject, "label_btnName");
        return enter.gameObject;
    }

    static GameObject GetItemUI()
    {
        UI_GetItem getItem = Scenes.Add<UI_GetItem>(null, "GetItemUI");
        getItem.m_labelComment = Scenes.Label(getItem.gameObject, "label_comment");
        getItem.m_labelBtnName = Scenes.Label(getItem.gameObject, "label_btnName");
        return getItem.gameObject;
    }

    /// <summary>"{item} N개 획득!": icon and text on a sprite that rises and fades.</summary>
    static GameObject GetItemPopup()
    {
        GetItemCtrl popup = Scenes.Add<GetItemCtrl>(null, "GetItem");
        popup.gameObject.AddComponent<UISprite>();
        popup.m_textureIcon = Scenes.Add<UITexture>(popup.gameObject, "texture_icon");
        popup.m_labelComment = Scenes.Label(popup.gameObject, "label_getItem");
        popup.m_tweenAlpha = Scenes.Tween<TweenAlpha>(popup.gameObject);
        popup.m_tweenPosition = Scenes.Tween<TweenPosition>(popup.gameObject);
        return popup.gameObject;
    }

    static GameObject BubbleChat()
    {
        BubbleChatUI bubble = Scenes.Add<BubbleChatUI>(null, "BUBBLE_CHAT");
        bubble.m_label = Scenes.Label(bubble.gameObject, "label_chat");
        return bubble.gameObject;
    }
}
