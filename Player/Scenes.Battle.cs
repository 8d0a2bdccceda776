// The battle scenes: the world map (Map), defense mode (Defense), and the objects every battle
// scene shares (the hero, joysticks, battle managers, HUD and its panels) for the other modes to reuse.
using UnityEngine;
using UnityEngine.AI;

public static partial class Scenes
{
    /// <summary>What Battle() built that a mode's own scripts are wired to.</summary>
    public class BattleScene
    {
        public GameObject UI;
        public HeroController Hero;
        public Defense_ResultPanel ResultPanel;
        public PausePanel PausePanel;
        public HeroDetailPanel HeroDetailPanel;
    }

    /// <summary>
    /// The world map: MapManager puts the places' houses and labels from MapTable and three
    /// dungeons (monster model and label) under its 3D and 2D parents.
    /// </summary>
    public static void Map()
    {
        GameObject ui = UIRootWithNotice();
        MapManager map = Add<MapManager>(null, "MapManager");
        map.m_obj3DParent = Node(null, "Map3D");
        map.m_obj2DParent = Node(ui, "Map2D");
        map.m_labelTime = Label(ui, "label_time");
        map.m_toggleMatch = Add<UIToggle>(ui, "toggle_match");
    }

    /// <summary>
    /// Defense: monsters of each wave walk from the SpawnManager (in front of the hero) to the dead
    /// zone behind him; DefenseUI calls the waves (OnClickSkip) and counts the lives.
    /// </summary>
    public static void Defense()
    {
        BattleScene battle = Battle(Vector3.zero);

        SpawnManager spawn = Add<SpawnManager>(null, "SpawnManager");
        spawn.transform.position = new Vector3(0, 0, 25);
        spawn.m_movePosition = new Vector3(0, 0, -30);
        Add<DefenseManager>(null, "DefenseManager").m_spawnManager = spawn;

        DeadZoneManager deadZone = Add<DeadZoneManager>(null, "DeadZone");
        deadZone.transform.position = new Vector3(0, 0, -25);
        deadZone.gameObject.layer = LayerMask.NameToLayer("DeadZone");
        BoxCollider zone = deadZone.gameObject.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = new Vector3(40, 4, 2);

        DefenseUI defense = Add<DefenseUI>(battle.UI, "DefenseUI");
        BattleHud(defense, battle);
        defense.m_spawnManager = new[] { spawn };
        defense.m_objSkilBtn = Node(defense.gameObject, "btn_skip");
        defense.m_labelWave = Label(defense.gameObject, "label_wave", "", false);
        defense.m_tweenAlpha = Tween<TweenAlpha>(defense.m_labelWave.gameObject);
        defense.m_labelWaveCount = Label(defense.gameObject, "label_waveCount");
        defense.m_labelLifeCount = Label(defense.gameObject, "label_lifeCount");
    }

    #region Shared battle objects

    /// <summary>
    /// What every battle scene has: the UI root, the hero "Character" at heroPosition (HeroController
    /// makes it the battle hero HeroCtrl: NavMeshAgent, body collider, tag Player, its aim "Arrow"),
    /// the joysticks "sprite_move" and "sprite_rotate" (ControllerManager), BattleManager,
    /// ResourceManager, UIController, CameraManager, MinimapManager, the skill and potion buttons
    /// (CharacterUIController), SkillUpgradePanel, and the result, pause and hero detail panels.
    /// </summary>
    public static BattleScene Battle(Vector3 heroPosition)
    {
        BattleScene battle = new BattleScene { UI = UIRootWithNotice() };
        GameObject ui = battle.UI;

        BattleManager manager = Add<BattleManager>(null, "BattleManager");
        manager.m_magicDistance = Add<Projector>(manager.gameObject, "MagicDistance", false);
        Add<ResourceManager>(null, "ResourceManager");
        Add<UIController>(ui, "UIController");

        FollowCamera();

        MinimapManager minimap = Add<MinimapManager>(ui, "Minimap");
        minimap.m_objItem = Add<UISprite>(minimap.gameObject, "sprite_point", false).gameObject;

        CharacterUIController buttons = Add<CharacterUIController>(ui, "CharacterUIController");
        GameObject go = buttons.gameObject;
        buttons.m_objButtonPanel = Node(go, "ButtonPanel");
        buttons.m_objDPadPanel = Node(go, "DPadPanel");
        Add<UISprite>(ui, "sprite_move").gameObject.AddComponent<ControllerManager>();
        Add<UISprite>(buttons.m_objDPadPanel, "sprite_rotate").gameObject.AddComponent<ControllerManager>();
        buttons.m_transDash = Node(go, "btn_dash").transform;
        buttons.m_spriteDashCooltime = Add<UISprite>(buttons.m_transDash.gameObject, "sprite_cooltime");
        buttons.m_objSkillComment = Node(go, "SkillComment", false);
        buttons.m_transSkill = new Transform[3];
        buttons.m_spriteSkillCooltime = new UISprite[3];
        buttons.m_textrueSkillIcon = new UITexture[3];
        buttons.m_labelSkillLevel = new UILabel[3];
        buttons.m_labelEnergy = new UILabel[3];
        buttons.m_textureIcon = new UITexture[3];
        buttons.m_spritePotionCover = new UISprite[3];
        buttons.m_labelCount = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject skill = Node(go, "btn_skill_" + i);
            buttons.m_transSkill[i] = skill.transform;
            buttons.m_spriteSkillCooltime[i] = Add<UISprite>(skill, "sprite_cooltime");
            buttons.m_textrueSkillIcon[i] = Add<UITexture>(skill, "texture_icon");
            buttons.m_labelSkillLevel[i] = Label(skill, "label_skillLevel");
            buttons.m_labelEnergy[i] = Label(skill, "label_energy");
            GameObject potion = Node(go, "btn_potion_" + i);
            buttons.m_textureIcon[i] = Add<UITexture>(potion, "texture_icon");
            buttons.m_spritePotionCover[i] = Add<UISprite>(potion, "sprite_cover");
            buttons.m_labelCount[i] = Label(potion, "label_count");
        }

        SkillUpgradePanel upgrade = Add<SkillUpgradePanel>(ui, "SkillUpgradePanel");
        upgrade.m_objEnable = Node(upgrade.gameObject, "Enable", false);
        upgrade.m_skillUpgradeItem = new SkillUpgradeItem[3];
        for (int i = 0; i < 3; i++)
        {
            SkillUpgradeItem item = Add<SkillUpgradeItem>(upgrade.m_objEnable, "item_" + i);
            item.m_spriteIcon = Add<UISprite>(item.gameObject, "sprite_icon");
            item.m_labelComment = Label(item.gameObject, "label_comment");
            upgrade.m_skillUpgradeItem[i] = item;
        }

        battle.ResultPanel = ResultPanel(ui);
        battle.PausePanel = Add<PausePanel>(ui, "PausePanel", false);
        battle.PausePanel.m_resultPanel = battle.ResultPanel;
        battle.HeroDetailPanel = Add<HeroDetailPanel>(ui, "HeroDetailPanel", false);
        foreach (string field in new[] { "Atk", "Def", "Hp", "Energy", "EnergyIncrease", "MoveSpeed", "SkillLevel_1", "SkillLevel_2", "SkillLevel_3", "SkillCoolTime_1", "SkillCoolTime_2", "SkillCoolTime_3" })
            Set(battle.HeroDetailPanel, "m_label" + field, Label(battle.HeroDetailPanel.gameObject, "label_" + field));

        GameObject hero = Node(null, "Character");
        hero.tag = "Player";
        hero.layer = LayerMask.NameToLayer("Building_Hero");
        hero.transform.position = heroPosition;
        hero.AddComponent<NavMeshAgent>();
        hero.AddComponent<CapsuleCollider>();
        hero.AddComponent<Rigidbody>();
        Node(hero, "Arrow", false);
        battle.Hero = hero.AddComponent<HeroController>();
        return battle;
    }

    /// <summary>
    /// The hero's bars (HP and energy with their highlight tweens, exp), his level, and the
    /// result, pause and detail panels, set on a mode's UI script by the field names DefenseUI,
    /// RaidUI, CarriageUI and RandomDungeonUI share.
    /// </summary>
    public static void BattleHud(MonoBehaviour modeUI, BattleScene battle)
    {
        GameObject go = modeUI.gameObject;
        Set(modeUI, "m_spriteHp", Add<UISprite>(go, "sprite_hp"));
        Set(modeUI, "m_spriteHpHighlight", Tween<TweenFill>(Add<UISprite>(go, "sprite_hpHighlight").gameObject));
        Set(modeUI, "m_labelHp", Label(go, "label_hp"));
        Set(modeUI, "m_spriteExp", Add<UISprite>(go, "sprite_exp"));
        Set(modeUI, "m_spriteEnergy", Add<UISprite>(go, "sprite_energy"));
        Set(modeUI, "m_spriteEnergyHighlight", Tween<TweenFill>(Add<UISprite>(go, "sprite_energyHighlight").gameObject));
        Set(modeUI, "m_labelEnergy", Label(go, "label_energy"));
        Set(modeUI, "m_labelLevel", Label(go, "label_level"));
        Set(modeUI, "m_resultPanel", battle.ResultPanel);
        Set(modeUI, "m_pausePanel", battle.PausePanel);
        Set(modeUI, "m_heroDetailPanel", battle.HeroDetailPanel);
    }

    /// <summary>The result of every mode: title, exp and gold, and the items got (rows in a grid).</summary>
    static Defense_ResultPanel ResultPanel(GameObject ui)
    {
        Defense_ResultPanel result = Add<Defense_ResultPanel>(ui, "ResultPanel", false);
        GameObject go = result.gameObject;
        result.m_labelTitle = Label(go, "label_title");
        result.m_labelExp = Label(go, "label_exp");
        result.m_labelGold = Label(go, "label_gold");
        result.m_progressExp = Add<UIProgressBar>(go, "progress_exp");
        result.m_grid = Add<UIGrid>(Prefabs.ScrollView(go).gameObject, "Grid");
        result.m_item = Prefabs.EquipItem(go, "item_drop", false).gameObject;
        result.m_winParticle = Node(go, "fx_win", false);
        result.m_loseParticle = Node(go, "fx_lose", false);
        result.m_objLevelUp = Node(go, "LevelUp", false);
        return result;
    }

    /// <summary>Sets a script's field by name (an inspector reference).</summary>
    static void Set(object script, string field, object value)
    {
        script.GetType().GetField(field).SetValue(script, value);
    }

    #endregion
}
