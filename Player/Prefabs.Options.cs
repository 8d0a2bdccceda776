// The prefabs of the options and online windows opened from the lobby's main menu: options
// (OptionUI), coupon (CouponUI), multiplayer channels (MultiUI with its UI_MultiItem row) and the
// leave-the-room window (MultiDisconnectUI).
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterOptions()
    {
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "OptionUI", OptionWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "CouponUI", CouponWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "MultiUI", MultiWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "MultiDisconnectUI", () => Window<UI_MultiDisconnect>(UIManager.WindowState.MultiDisconnect).gameObject);
    }

    /// <summary>Options: the BGM and SFX switches (sprite button, ON and OFF marks) and the player id.</summary>
    static GameObject OptionWindow()
    {
        UI_Option option = Window<UI_Option>(UIManager.WindowState.Option);
        option.m_spriteBgm = Switch(option.gameObject, "btn_bgm", out option.m_objBgmOn, out option.m_objBgmOff);
        option.m_spriteSfx = Switch(option.gameObject, "btn_sfx", out option.m_objSfxOn, out option.m_objSfxOff);
        option.m_labelPlayerID = Scenes.Label(option.gameObject, "label_playerID");
        AddCloseButton(option.gameObject);
        return option.gameObject;
    }

    static UISprite Switch(GameObject parent, string name, out GameObject on, out GameObject off)
    {
        UISprite sprite = Scenes.Add<UISprite>(parent, name);
        sprite.gameObject.AddComponent<UIButton>();
        on = Scenes.Label(sprite.gameObject, "label_on", "ON").gameObject;
        off = Scenes.Label(sprite.gameObject, "label_off", "OFF").gameObject;
        return sprite;
    }

    static GameObject CouponWindow()
    {
        UI_Coupon coupon = Window<UI_Coupon>(UIManager.WindowState.Coupon);
        coupon.m_inputCoupon = Scenes.Input(coupon.gameObject, "input_coupon");
        return coupon.gameObject;
    }

    /// <summary>Channels: the connecting mark, the list of channel rows (from the inactive row) and the private room name.</summary>
    static GameObject MultiWindow()
    {
        UI_Multi multi = Window<UI_Multi>(UIManager.WindowState.Multi);
        multi.m_objConnecting = Scenes.Label(multi.gameObject, "label_connecting", "접속 중...", false).gameObject;
        multi.m_scrollView = ScrollView(multi.gameObject);
        UI_MultiItem row = Scenes.Add<UI_MultiItem>(multi.gameObject, "MultiItem", false);
        row.gameObject.AddComponent<UIWidget>().height = 60;
        row.m_labelRoomName = Scenes.Label(row.gameObject, "label_roomName");
        row.m_labelPlayerCount = Scenes.Label(row.gameObject, "label_playerCount");
        multi.m_objItem = row.gameObject;
        multi.m_inputPrivateName = Scenes.Input(multi.gameObject, "input_privateName");
        return multi.gameObject;
    }
}
