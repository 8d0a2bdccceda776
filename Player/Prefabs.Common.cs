// Prefab parts that windows of every area share: a window's frame, its close button, the item slot
// (UI_EquipItem) and the two-button message window (MessageUI).
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterCommon()
    {
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "MessageUI", MessageWindow);
    }

    /// <summary>A window prefab: its panel and its script, for UIManager to show by state.</summary>
    public static T Window<T>(UIManager.WindowState state) where T : UIWindow
    {
        GameObject go = new GameObject(state + "UI");
        go.AddComponent<UIPanel>();
        T window = go.AddComponent<T>();
        window.m_WindowState = state;
        return window;
    }

    /// <summary>The close button (CloseButton): pops the top window.</summary>
    public static GameObject AddCloseButton(GameObject window)
    {
        return Scenes.Add<CloseButton>(window, "btn_close").gameObject;
    }

    /// <summary>A list's scroll view under a window: rows are made under it.</summary>
    public static UIScrollView ScrollView(GameObject parent, string name = "ScrollView")
    {
        return Scenes.Add<UIScrollView>(parent, name);
    }

    /// <summary>A grid inside its own scroll view (the scripts reset the view around the grid).</summary>
    public static UIGrid GridInScrollView(GameObject parent)
    {
        return Scenes.Add<UIGrid>(ScrollView(parent).gameObject, "Grid");
    }

    /// <summary>A tab button: its sprite and the button whose normal sprite the window swaps.</summary>
    public static UISprite TabButton(GameObject parent, string name)
    {
        UISprite sprite = Scenes.Add<UISprite>(parent, name);
        sprite.gameObject.AddComponent<UIButton>();
        return sprite;
    }

    /// <summary>The item slot: icon, count, grade stars, selection and equipped marks.</summary>
    public static UI_EquipItem EquipItem(GameObject parent, string name, bool active = true)
    {
        UI_EquipItem item = Scenes.Add<UI_EquipItem>(parent, name, active);
        item.gameObject.AddComponent<UIWidget>().height = 100;
        item.m_textureIcon = Scenes.Add<UITexture>(item.gameObject, "texture_icon");
        item.m_labelCount = Scenes.Label(item.gameObject, "label_count");
        item.m_objStarList = new GameObject[5];
        for (int i = 0; i < item.m_objStarList.Length; i++)
            item.m_objStarList[i] = Scenes.Node(item.gameObject, "star_" + i, false);
        item.m_objSelectFX = Scenes.Node(item.gameObject, "select_fx", false);
        item.m_objEquip = Scenes.Node(item.gameObject, "equip", false);
        return item;
    }

    static GameObject MessageWindow()
    {
        UI_Message message = Window<UI_Message>(UIManager.WindowState.Message);
        message.m_labelTitle = Scenes.Label(message.gameObject, "label_title");
        message.m_labelBtnAName = Scenes.Label(message.gameObject, "label_btnA");
        message.m_labelBtnBName = Scenes.Label(message.gameObject, "label_btnB");
        return message.gameObject;
    }
}
