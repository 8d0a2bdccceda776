// Prefabs of the fishing scene: the prompt at the spot (FishingEnterUI) and the fishing store window
// (FishingStoreUI). The caught-item pop-up is the lobby's GetItem; rod and bait models stay blank.
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterFishing()
    {
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "FishingEnterUI", FishingEnter);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "FishingStoreUI", FishingStore);
    }

    /// <summary>The prompt over the spot: fishing level, exp gauge and the start button.</summary>
    static GameObject FishingEnter()
    {
        UI_EnterFishing enter = Scenes.Add<UI_EnterFishing>(null, "FishingEnterUI");
        enter.m_labelLevel = Scenes.Label(enter.gameObject, "label_fishingLevel");
        enter.m_spriteExpGage = Scenes.Add<UISprite>(enter.gameObject, "sprite_expGage");
        enter.m_objButton = Scenes.Node(enter.gameObject, "btn_start");
        return enter.gameObject;
    }

    /// <summary>The store: the list of a shop's first sell group, the picked item, its price and the balances.</summary>
    static GameObject FishingStore()
    {
        UI_FishingStore store = Window<UI_FishingStore>(UIManager.WindowState.FishingStore);
        store.m_scrollView = ScrollView(store.gameObject);
        store.m_objItem = EquipItem(store.gameObject, "Item", false).gameObject;
        store.m_buttonItemDrag = Scenes.Node(store.gameObject, "btn_itemDrag");
        store.m_equipItem = EquipItem(store.gameObject, "EquipItem");
        store.m_labelName = Scenes.Label(store.gameObject, "label_name");
        store.m_labelComment = Scenes.Label(store.gameObject, "label_comment");
        store.m_labelPrice = Scenes.Label(store.gameObject, "label_price");
        store.m_spritePrice = Scenes.Add<UISprite>(store.m_labelPrice.gameObject, "sprite_price");
        store.m_labelGold = Scenes.Label(store.gameObject, "label_gold");
        store.m_labelCash = Scenes.Label(store.gameObject, "label_cash");
        store.m_trParent = Scenes.Node(store.gameObject, "ItemParent").transform;
        AddCloseButton(store.gameObject);
        return store.gameObject;
    }
}
