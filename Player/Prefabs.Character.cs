// The crafting and character windows (compose, skill learning, inventory, item and monster details,
// character info with its user / skin / skill tabs, name titles, skin equipment) and their rows.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// Pairs each resource path with the builder that makes its GameObject. The windows sit under
    /// PATH_RESOURCE_UI_WINDOW plus a name such as ComposeUI. The two row prefabs sit under
    /// PATH_RESOURCE_UI_ITEM.
    /// </summary>
    static void RegisterCharacter()
    {
        string window = ResourcePath.PATH_RESOURCE_UI_WINDOW, item = ResourcePath.PATH_RESOURCE_UI_ITEM;
        EngineHost.RegisterPrefab(window + "ComposeUI", ComposeWindow);
        EngineHost.RegisterPrefab(window + "SkillComposeUI", SkillComposeWindow);
        EngineHost.RegisterPrefab(window + "InventoryUI", InventoryWindow);
        EngineHost.RegisterPrefab(window + "ItemDetailUI", ItemDetailWindow);
        EngineHost.RegisterPrefab(window + "MonsterDetailUI", MonsterDetailWindow);
        EngineHost.RegisterPrefab(window + "CharacterInfoUI", CharacterInfoWindow);
        EngineHost.RegisterPrefab(window + "NameTitleChangeUI", NameTitleWindow);
        EngineHost.RegisterPrefab(window + "SkinEquipUI", SkinEquipWindow);
        // The two row prefabs have no builder of their own. These lambdas reuse EquipItem and
        // MonsterTexture with a null parent and hand back the GameObject of the component those
        // return.
        EngineHost.RegisterPrefab(item + "item_equipItem", () => EquipItem(null, "item_equipItem").gameObject);
        EngineHost.RegisterPrefab(item + "item_dropMonster", () => MonsterTexture(null, "item_dropMonster").gameObject);
    }

    /// <summary>
    /// Makes one TabButton per name, in the order given, and returns their GameObjects. Callers
    /// store the array in m_objType, so a tab's index there follows the order of the names.
    /// </summary>
    static GameObject[] TabButtons(GameObject parent, params string[] names)
    {
        return System.Array.ConvertAll(names, n => TabButton(parent, n).gameObject);
    }

    /// <summary>A monster icon (ItemDetail's drop sources, MonsterDetail's portrait).</summary>
    static UI_MonsterTexture MonsterTexture(GameObject parent, string name)
    {
        // The UITexture is added to the monster's own GameObject, not to a child. So m_textureIcon
        // and the UI_MonsterTexture share one object.
        UI_MonsterTexture monster = Scenes.Add<UI_MonsterTexture>(parent, name);
        monster.m_textureIcon = monster.gameObject.AddComponent<UITexture>();
        return monster;
    }

    /// <summary>DepthManager: keeps the window's inner panels above it.</summary>
    static void Depth(GameObject window)
    {
        // GetComponent gives null when no UIPanel is on the window yet, and m_targetObject would
        // then stay null. That is why callers run Depth right after Window and before adding
        // children.
        DepthManager depth = window.AddComponent<DepthManager>();
        depth.m_targetObject = window.GetComponent<UIPanel>();
        // No depth items are listed, only the target panel.
        depth.m_depthItem = new DepthManager.DepthItem[0];
    }

    /// <summary>
    /// Used by both compose windows for their fx_ nodes. Every effect is made with the same false
    /// argument.
    /// </summary>
    static UI2DSpriteAnimation Effect(GameObject parent, string name)
    {
        return Scenes.Add<UI2DSpriteAnimation>(parent, name, false);
    }

    static GameObject ComposeWindow()
    {
        UI_ComposePanel compose = Window<UI_ComposePanel>(UIManager.WindowState.Compose);
        GameObject go = compose.gameObject;
        // Three type tabs: index 0 is btn_equip, 1 is btn_potion, 2 is btn_etc.
        compose.m_objType = TabButtons(go, "btn_equip", "btn_potion", "btn_etc");
        compose.m_scrollView = ScrollView(go);
        // The row template keeps only its GameObject in m_objItem. m_equipItem is a separate
        // EquipItem for the selected item.
        compose.m_objItem = EquipItem(go, "item", false).gameObject;
        compose.m_equipItem = EquipItem(go, "item_select");
        // Builds three material slots. Each count label is a child of its own material item, so
        // m_labelCount[i] belongs to m_materialEquipItem[i]; for example, label_material1 sits
        // under item_material1. Both lists are appended to, so they must already exist on the new
        // component, or Add throws.
        for (int i = 0; i < 3; i++)
        {
            compose.m_materialEquipItem.Add(EquipItem(go, "item_material" + i));
            compose.m_labelCount.Add(Scenes.Label(compose.m_materialEquipItem[i].gameObject, "label_material" + i));
        }
        compose.m_labelItemName = Scenes.Label(go, "label_itemName");
        compose.m_labelItemComment = Scenes.Label(go, "label_itemComment");
        compose.m_labelPercent = Scenes.Label(go, "label_percent");
        // The compose level label is named label_composeGrade in this window.
        compose.m_labelLevel = Scenes.Label(go, "label_composeGrade");
        compose.m_spriteExpGage = Scenes.Add<UISprite>(go, "sprite_expGage");
        compose.m_fxCompose = Effect(go, "fx_compose");
        AddCloseButton(go);
        return go;
    }

    static GameObject SkillComposeWindow()
    {
        // Unlike ComposeWindow, this window gets no type tabs and no close button. It has one
        // material item and three effects: fx_left, fx_arrow and fx_right.
        UI_SkillCompose compose = Window<UI_SkillCompose>(UIManager.WindowState.SkillCompose);
        GameObject go = compose.gameObject;
        compose.m_item = EquipItem(go, "item_material");
        compose.m_textureSkillIcon = Scenes.Add<UITexture>(go, "texture_skillIcon");
        compose.m_labelSkillName = Scenes.Label(go, "label_skillName");
        compose.m_labelSkillComment = Scenes.Label(go, "label_skillComment");
        compose.m_labelCount = Scenes.Label(go, "label_materialCount");
        compose.m_fxLeft = Effect(go, "fx_left");
        compose.m_fxArrow = Effect(go, "fx_arrow");
        compose.m_fxRight = Effect(go, "fx_right");
        return go;
    }

    static GameObject InventoryWindow()
    {
        UI_InventoryPanel inventory = Window<UI_InventoryPanel>(UIManager.WindowState.Inventory);
        GameObject go = inventory.gameObject;
        // Five tabs, so m_objType indices 0 to 4 run equip, potion, skill, useItem, etc.
        // ComposeWindow has only three.
        inventory.m_objType = TabButtons(go, "btn_equip", "btn_potion", "btn_skill", "btn_useItem", "btn_etc");
        // The use button is a plain node made with false, held apart from the tabs in
        // m_objUseItem.
        inventory.m_objUseItem = Scenes.Node(go, "btn_use", false);
        inventory.m_labelItemCount = Scenes.Label(go, "label_itemCount");
        inventory.m_objItem = EquipItem(go, "item", false).gameObject;
        inventory.m_scrollView = ScrollView(go);
        inventory.m_equipItem = EquipItem(go, "item_select");
        inventory.m_labelItemName = Scenes.Label(go, "label_itemName");
        inventory.m_labelItemComment = Scenes.Label(go, "label_itemComment");
        AddCloseButton(go);
        return go;
    }

    static GameObject ItemDetailWindow()
    {
        UI_ItemDetail detail = Window<UI_ItemDetail>(UIManager.WindowState.ItemDetail);
        GameObject go = detail.gameObject;
        // Depth runs first, before any child exists, so it only needs the window's own UIPanel.
        Depth(go);
        detail.m_equipItem = EquipItem(go, "item");
        detail.m_labelName = Scenes.Label(go, "label_name");
        detail.m_labelComment = Scenes.Label(go, "label_comment");
        // This window keeps a grid rather than the scroll view itself, unlike the list windows
        // that store ScrollView(go).
        detail.m_grid = GridInScrollView(go);
        AddCloseButton(go);
        return go;
    }

    static GameObject MonsterDetailWindow()
    {
        UI_MonsterDetail detail = Window<UI_MonsterDetail>(UIManager.WindowState.MonsterDetail);
        GameObject go = detail.gameObject;
        // Laid out like ItemDetailWindow, with a MonsterTexture portrait where the item view would
        // be.
        Depth(go);
        detail.m_monsterTexture = MonsterTexture(go, "monster");
        detail.m_labelName = Scenes.Label(go, "label_monsterName");
        detail.m_grid = GridInScrollView(go);
        AddCloseButton(go);
        return go;
    }

    /// <summary>Character info: the user, skin and skill tabs (each shown by its tab button) and their panes.</summary>
    static GameObject CharacterInfoWindow()
    {
        UI_CharacterInfoPanel info = Window<UI_CharacterInfoPanel>(UIManager.WindowState.CharacterInfo);
        GameObject go = info.gameObject;
        // The array is sized 3 by hand to match tabs. A fourth tab name would index past its end
        // and throw.
        info.m_tweenBtnSelect = new TweenAlpha[3];
        string[] tabs = { "UserInfo", "SkinInfo", "SkillInfo" };
        for (int i = 0; i < tabs.Length; i++)
            info.m_tweenBtnSelect[i] = Scenes.Tween<TweenAlpha>(Scenes.Add<UISprite>(go, "btn_" + tabs[i]).gameObject);
        // The panes are listed in the same order as tabs, so tween i and pane i belong to the same
        // tab.
        info.m_objType = new[] { UserInfo(go), SkinInfo(go), SkillInfo(go) };
        AddCloseButton(go);
        return go;
    }

    static GameObject UserInfo(GameObject parent)
    {
        // The pane is added with false. Everything below is a child of it, not of the window.
        UI_UserInfo user = Scenes.Add<UI_UserInfo>(parent, "UserInfo", false);
        GameObject go = user.gameObject;
        // Only the Transform of HeroParent is stored.
        user.m_heroParent = Scenes.Node(go, "HeroParent").transform;
        user.m_labelTitleName = Scenes.Label(go, "label_titleName");
        user.m_labelStatusPoint = Scenes.Label(go, "label_statusPoint");
        user.m_labelShortAtk = Scenes.Label(go, "label_shortAtk");
        user.m_labelLongAtk = Scenes.Label(go, "label_longAtk");
        user.m_labelMagicAtk = Scenes.Label(go, "label_magicAtk");
        user.m_labelHp = Scenes.Label(go, "label_hp");
        user.m_labelEnergy = Scenes.Label(go, "label_energy");
        user.m_labelDef = Scenes.Label(go, "label_def");
        user.m_labelEnergyIncrease = Scenes.Label(go, "label_energyIncrease");
        user.m_labelMoveSpeed = Scenes.Label(go, "label_moveSpeed");
        user.m_labelLevel = Scenes.Label(go, "label_userLevel");
        user.m_labelExp = Scenes.Label(go, "label_exp");
        user.m_labelFishingLevel = Scenes.Label(go, "label_fishingLevel");
        user.m_labelComposeLebel = Scenes.Label(go, "label_composeLevel");
        user.m_spriteExpGage = Scenes.Add<UISprite>(go, "sprite_expGage");
        return go;
    }

    /// <summary>The skin tab: the model, the six part icons with their stars, and one button per skin slot.</summary>
    static GameObject SkinInfo(GameObject parent)
    {
        UI_SkinInfo skin = Scenes.Add<UI_SkinInfo>(parent, "SkinInfo", false);
        GameObject go = skin.gameObject;
        skin.m_heroParent = Scenes.Node(go, "HeroParent").transform;
        // The order of parts is the index shared by m_spriteEquipIcon and stars: 0 hair, 1 head, 2
        // weapon, 3 base, 4 back, 5 shield. The star-list fields below read stars by those
        // indices, so reordering parts means reordering those assignments too.
        string[] parts = { "hair", "head", "weapon", "base", "back", "shield" };
        skin.m_spriteEquipIcon = new UITexture[parts.Length];
        GameObject[][] stars = new GameObject[parts.Length][];
        for (int i = 0; i < parts.Length; i++)
        {
            // Each part gets an icon named "texture_" + part and five star nodes named part +
            // "_star_0" to "_star_4"; for example, weapon_star_3. All of them are direct children
            // of the pane, not of the icon.
            skin.m_spriteEquipIcon[i] = Scenes.Add<UITexture>(go, "texture_" + parts[i], false);
            stars[i] = new GameObject[5];
            for (int s = 0; s < 5; s++)
                stars[i][s] = Scenes.Node(go, parts[i] + "_star_" + s, false);
        }
        skin.m_hairStarList = stars[0];
        skin.m_headStarList = stars[1];
        skin.m_weaponStarList = stars[2];
        skin.m_baseStarList = stars[3];
        skin.m_backStarList = stars[4];
        skin.m_shieldStarList = stars[5];

        // item_skin is the slot button template kept in m_objItem. Its widget, sprite and button
        // all sit on one GameObject, 60 high. The slot name label is a child.
        UI_SkinButtonInfo button = Scenes.Add<UI_SkinButtonInfo>(go, "item_skin", false);
        button.gameObject.AddComponent<UIWidget>().height = 60;
        button.m_spriteBtnIcon = button.gameObject.AddComponent<UISprite>();
        button.m_buttonIcon = button.gameObject.AddComponent<UIButton>();
        button.m_labelName = Scenes.Label(button.gameObject, "label_skinSlot");
        skin.m_objItem = button.gameObject;
        skin.m_scrollView = ScrollView(go);
        return go;
    }

    /// <summary>The skill tab: the job list (labels made from a template), the skill rows and the chosen skill.</summary>
    static GameObject SkillInfo(GameObject parent)
    {
        UI_SkillInfo info = Scenes.Add<UI_SkillInfo>(parent, "SkillInfo", false);
        GameObject go = info.gameObject;
        info.m_labelJobName = Scenes.Label(go, "label_jobName");
        info.m_objJobListBorder = Scenes.Node(go, "JobListBorder");
        // The job label template is made with empty text and false. It then gets a UIButton on its
        // own GameObject, and only that GameObject is kept in m_objLabelItem.
        UILabel job = Scenes.Label(go, "label_job", "", false);
        job.gameObject.AddComponent<UIButton>();
        info.m_objLabelItem = job.gameObject;
        info.m_scrollView = ScrollView(go);
        // The item_skill row template gets a UIWidget with no height set, unlike the 60-high skin
        // button. Its icon and the fx_select node, made with false, are children of the row.
        UI_SkillItem skill = Scenes.Add<UI_SkillItem>(go, "item_skill", false);
        skill.gameObject.AddComponent<UIWidget>();
        skill.m_textureIcon = Scenes.Add<UITexture>(skill.gameObject, "texture_icon");
        skill.m_fxSelect = Scenes.Node(skill.gameObject, "fx_select", false);
        info.m_objSkillItem = skill.gameObject;
        // These three show the chosen skill. They hang from the pane, not from the row template.
        info.m_labelSkillName = Scenes.Label(go, "label_skillName");
        info.m_labelComment = Scenes.Label(go, "label_skillComment");
        info.m_textureIcon = Scenes.Add<UITexture>(go, "texture_skillIcon");
        return go;
    }

    static GameObject NameTitleWindow()
    {
        UI_NameTitlePanel titles = Window<UI_NameTitlePanel>(UIManager.WindowState.NameTitleChange);
        GameObject go = titles.gameObject;
        // item_title is the row template, 40 high. Its name label and a select node made with
        // false are children of the row, and the window stores only the row's GameObject.
        UI_NameTitleItem row = Scenes.Add<UI_NameTitleItem>(go, "item_title", false);
        row.gameObject.AddComponent<UIWidget>().height = 40;
        row.m_labelName = Scenes.Label(row.gameObject, "label_titleItem");
        row.m_objSelect = Scenes.Node(row.gameObject, "select", false);
        titles.m_objItem = row.gameObject;
        titles.m_scrollView = ScrollView(go);
        titles.m_labelTitle = Scenes.Label(go, "label_title");
        titles.m_labelValue = Scenes.Label(go, "label_value");
        AddCloseButton(go);
        return go;
    }

    /// <summary>Skin equipment: the owned parts of one slot, a turning preview of the picked one, equip.</summary>
    static GameObject SkinEquipWindow()
    {
        UI_SkinSelectPanel select = Window<UI_SkinSelectPanel>(UIManager.WindowState.SkinEquip);
        GameObject go = select.gameObject;
        select.m_labelTitle = Scenes.Label(go, "label_title");
        select.m_labelEquipName = Scenes.Label(go, "label_equip");
        // The row template comes from EquipItem with false. The preview's place is the Transform
        // of PreviewParent, and btn_drag is stored as a GameObject.
        select.m_objItem = EquipItem(go, "item", false).gameObject;
        select.m_scrollView = ScrollView(go);
        select.m_trParent = Scenes.Node(go, "PreviewParent").transform;
        select.m_buttonItemDrag = Scenes.Node(go, "btn_drag");
        AddCloseButton(go);
        return go;
    }
}
