// The shop windows: the store (StoreUI), the sell store (SellStoreUI), the skill-page shop
// (SellSkillUI), the cash shop (CashShopUI, its UI_CashShopItem rows) and the gacha box (GachaUI,
// its UI_GachaItem cards).
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterShops()
    {
        // These builders are keyed the same way as the character windows. No separate row prefab
        // is registered here, because each window builds its own row template.
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "StoreUI", StoreWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "SellStoreUI", SellStoreWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "SellSkillUI", SellSkillWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "CashShopUI", CashShopWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "GachaUI", GachaWindow);
    }

    /// <summary>The timed store: rolled stock as a list, the chosen item's details, price and 3D preview.</summary>
    static GameObject StoreWindow()
    {
        UI_Store store = Window<UI_Store>(UIManager.WindowState.Store);
        GameObject go = store.gameObject;
        store.m_scrollView = ScrollView(go);
        // The drag node and ItemParent's Transform are direct children of the window. Only the
        // Transform of ItemParent is stored.
        store.m_buttonItemDrag = Scenes.Node(go, "btn_itemDrag");
        store.m_objItem = EquipItem(go, "Item", false).gameObject;
        store.m_equipItem = EquipItem(go, "equipItem");
        store.m_labelName = Scenes.Label(go, "label_name");
        store.m_labelComment = Scenes.Label(go, "label_comment");
        store.m_labelPrice = Scenes.Label(go, "label_price");
        // The price icon is a child of the price label, not of the window, so it follows that
        // label's transform.
        store.m_spritePrice = Scenes.Add<UISprite>(store.m_labelPrice.gameObject, "sprite_price");
        store.m_labelGold = Scenes.Label(go, "label_gold");
        store.m_labelCash = Scenes.Label(go, "label_cash");
        store.m_labelTime = Scenes.Label(go, "label_time");
        store.m_trParent = Scenes.Node(go, "ItemParent").transform;
        AddCloseButton(go);
        return go;
    }

    /// <summary>The sell store: five category tabs, the owned items as a list, the chosen item, count and price.</summary>
    static GameObject SellStoreWindow()
    {
        UI_SellStore store = Window<UI_SellStore>(UIManager.WindowState.SellStore);
        GameObject go = store.gameObject;
        // One tab per USER_WINDOW_TYPE value from 0 up to MAX minus one. Each name is "btn_" plus
        // the enum value's name; a value with no member would print as its number instead.
        store.m_objType = new GameObject[(int)UI_SellStore.USER_WINDOW_TYPE.MAX];
        for (int i = 0; i < store.m_objType.Length; i++)
            store.m_objType[i] = TabButton(go, "btn_" + (UI_SellStore.USER_WINDOW_TYPE)i).gameObject;
        store.m_labelItemCount = Scenes.Label(go, "label_itemCount");
        store.m_scrollView = ScrollView(go);
        store.m_objItem = EquipItem(go, "Item", false).gameObject;
        store.m_equipItem = EquipItem(go, "equipItem");
        store.m_labelItemName = Scenes.Label(go, "label_itemName");
        store.m_labelItemComment = Scenes.Label(go, "label_itemComment");
        store.m_labelSellPrice = Scenes.Label(go, "label_sellPrice");
        store.m_inputSellCount = Scenes.Input(go, "input_sellCount");
        AddCloseButton(go);
        return go;
    }

    /// <summary>The skill-page shop: sell and buy tabs, each with its panel; pages as a list.</summary>
    static GameObject SellSkillWindow()
    {
        UI_SellSkill shop = Window<UI_SellSkill>(UIManager.WindowState.SellSkill);
        GameObject go = shop.gameObject;
        // Two tabs: sell is 0 and buy is 1. They are kept as the components TabButton returns, not
        // as GameObjects as in SellStoreWindow.
        shop.m_spriteBtn = new[] { TabButton(go, "btn_sell"), TabButton(go, "btn_buy") };
        shop.m_labelSkillCash = Scenes.Label(go, "label_skillCash");
        shop.m_scrollView = ScrollView(go);
        shop.m_objItem = EquipItem(go, "Item", false).gameObject;
        shop.m_equipItem = EquipItem(go, "equipItem");
        shop.m_labelItemName = Scenes.Label(go, "label_itemName");
        shop.m_labelItemComment = Scenes.Label(go, "label_itemComment");
        // The sell price and count field hang under SellPanel and the buy price under BuyPanel.
        // Only BuyPanel is made with the false argument.
        shop.m_objSellPanel = Scenes.Node(go, "SellPanel");
        shop.m_labelSellPrice = Scenes.Label(shop.m_objSellPanel, "label_sellPrice");
        shop.m_inputSellCount = Scenes.Input(shop.m_objSellPanel, "input_sellCount");
        shop.m_objBuyPanel = Scenes.Node(go, "BuyPanel", false);
        shop.m_labelBuyPrice = Scenes.Label(shop.m_objBuyPanel, "label_buyPrice");
        AddCloseButton(go);
        return go;
    }

    /// <summary>The cash shop: gem, gold, stamina and gacha tabs over one list of packs.</summary>
    static GameObject CashShopWindow()
    {
        UI_CashShop shop = Window<UI_CashShop>(UIManager.WindowState.CashShop);
        GameObject go = shop.gameObject;
        // Four tabs, kept as components: 0 cash, 1 gold, 2 stamina, 3 gacha.
        shop.m_spriteBtn = new[] { TabButton(go, "btn_cash"), TabButton(go, "btn_gold"), TabButton(go, "btn_stamina"), TabButton(go, "btn_gacha") };
        shop.m_scrollView = ScrollView(go);

        // Item is the pack row template: a UIWidget 120 high with icon, value, price, price icon
        // and a bonus node made with false. Only its GameObject goes into m_objItem.
        UI_CashShopItem item = Scenes.Add<UI_CashShopItem>(go, "Item", false);
        item.gameObject.AddComponent<UIWidget>().height = 120;
        item.m_spriteIcon = Scenes.Add<UISprite>(item.gameObject, "sprite_icon");
        item.m_labelValue = Scenes.Label(item.gameObject, "label_value");
        item.m_labelPrice = Scenes.Label(item.gameObject, "label_price");
        item.m_spritePriceIcon = Scenes.Add<UISprite>(item.gameObject, "sprite_priceIcon");
        item.m_objBonus = Scenes.Node(item.gameObject, "bonus", false);
        shop.m_objItem = item.gameObject;
        AddCloseButton(go);
        return go;
    }

    /// <summary>The gacha box: its Animator, where the cards go, the face-down card and the close button.</summary>
    static GameObject GachaWindow()
    {
        UI_Gacha gacha = Window<UI_Gacha>(UIManager.WindowState.Gacha);
        GameObject go = gacha.gameObject;
        // The Animator is added to a child named Box, not to the window.
        gacha.m_animator = Scenes.Add<Animator>(go, "Box");
        gacha.m_trItemParent = Scenes.Node(go, "ItemParent").transform;
        // Only this window stores what AddCloseButton returns; the other builders ignore it.
        gacha.m_objCloseBtn = AddCloseButton(go);

        // The card's fx_hidden and Enable nodes are both made with false. The icon, count, name
        // and star_0 to star_4 are children of Enable rather than of the card.
        UI_GachaItem card = Scenes.Add<UI_GachaItem>(go, "Item", false);
        card.m_fxHidden = Scenes.Add<UI2DSprite>(card.gameObject, "fx_hidden", false).gameObject;
        card.m_objEnable = Scenes.Node(card.gameObject, "Enable", false);
        card.m_textureIcon = Scenes.Add<UITexture>(card.m_objEnable, "texture_icon");
        card.m_labelCount = Scenes.Label(card.m_objEnable, "label_count");
        card.m_labelItemName = Scenes.Label(card.m_objEnable, "label_itemName");
        card.m_objStarList = new GameObject[5];
        for (int i = 0; i < card.m_objStarList.Length; i++)
            card.m_objStarList[i] = Scenes.Node(card.m_objEnable, "star_" + i, false);
        gacha.m_objItem = card.gameObject;
        return go;
    }
}
