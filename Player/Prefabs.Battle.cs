// Prefabs of the battles: the preparation windows (BattleMode, DefenseMode, CharacterSelect,
// SkillSelect, PotionSelect), the world map's labels, the monsters, bullets, skills, effects, drop
// items and the battle overlays (damage numbers, casting bars, chat bubbles, item pop-ups).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public static partial class Prefabs
{
    /// <summary>Effects that play until the code stops them; the others play once, for a second.</summary>
    static readonly EFFECT_TYPE[] s_loopingEffects = { EFFECT_TYPE.STUN, EFFECT_TYPE.SKILL_CASTING, EFFECT_TYPE.POISON_ING, EFFECT_TYPE.BUFF_UP, EFFECT_TYPE.SPEED_UP, EFFECT_TYPE.MAGIC_CASTING };

    static void RegisterBattle()
    {
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "BattleModeUI", BattleModeWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "DefenseModeUI", () => Window<UI_DefenseMode>(UIManager.WindowState.DefenseMode).gameObject);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "CharacterSelectUI", CharacterSelectWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "SkillSelectUI", SkillSelectWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "PotionSelectUI", PotionSelectWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_ITEM + "item_mapLabel", MapLabel);

        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_MONSTER + "Monster", Monster);
        var models = new HashSet<string>();
        foreach (MonsterTable.Param monster in Resources.Load<MonsterTable>(ResourcePath.PATH_RESOURCE_TABLE + "MonsterTable").param)
        {
            string name = monster.PrefabName;
            if (models.Add(name))
                EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_MONSTER + name, () => Scenes.Add<Animator>(null, name).gameObject);
        }
        foreach (SkillTable.Param skill in Resources.Load<SkillTable>(ResourcePath.PATH_RESOURCE_TABLE + "SkillTable").param)
        {
            SkillTable.Param row = skill;
            if (row.PrefabName != "None")
                EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_PARTICLE + "Skill/" + row.PrefabName, () => Skill(row));
        }
        foreach (BULLET_TYPE bullet in System.Enum.GetValues(typeof(BULLET_TYPE)))
            EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_BULLET + bullet, () => Bullet(bullet.ToString()));
        foreach (EFFECT_TYPE effect in System.Enum.GetValues(typeof(EFFECT_TYPE)))
            EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_PARTICLE + "Particle/" + effect, () => Particle(null, effect.ToString(), System.Array.IndexOf(s_loopingEffects, effect) >= 0).gameObject);
        for (int grade = 1; grade <= 5; grade++)
            EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_ETC + "DropItem_" + grade, () => Scenes.Add<DropItemCtrl>(null, "DropItem").gameObject);

        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI + "DAMAGE", () => Scenes.Label(null, "DAMAGE").gameObject.AddComponent<DamageFont>().gameObject);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI + "CASTING", () => Scenes.Add<UIProgressBar>(null, "CASTING").gameObject.AddComponent<CastingUI>().gameObject);
    }

    #region Preparation windows

    static GameObject BattleModeWindow()
    {
        UI_BattleMode window = Window<UI_BattleMode>(UIManager.WindowState.BattleMode);
        window.m_objMessage = Scenes.Node(window.gameObject, "Message", false);
        return window.gameObject;
    }

    /// <summary>The job's name and model, its three skill icons and its three potion slots.</summary>
    static GameObject CharacterSelectWindow()
    {
        UI_CharacterSelect window = Window<UI_CharacterSelect>(UIManager.WindowState.CharacterSelect);
        GameObject go = window.gameObject;
        window.m_labelJobType = Scenes.Label(go, "label_jobType");
        window.m_textureSkill = new UITexture[3];
        window.m_equipItem = new UI_EquipItem[3];
        window.m_objCharacter = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            window.m_textureSkill[i] = Scenes.Add<UITexture>(go, "texture_skill_" + i);
            window.m_equipItem[i] = EquipItem(go, "potion_" + i);
            window.m_objCharacter[i] = Scenes.Node(go, "character_" + (JOB_TYPE)(i + 2));
        }
        return go;
    }

    /// <summary>The job's learned skills (rows UI_SkillSelectItem), the picked skill's detail and the three slots.</summary>
    static GameObject SkillSelectWindow()
    {
        UI_SkillSelect window = Window<UI_SkillSelect>(UIManager.WindowState.SkillSelect);
        GameObject go = window.gameObject;
        window.m_textrueSkillSlot = new UITexture[3];
        for (int i = 0; i < 3; i++)
            window.m_textrueSkillSlot[i] = Scenes.Add<UITexture>(go, "texture_slot_" + i);
        window.m_scrollView = ScrollView(go);

        UI_SkillSelectItem row = Scenes.Add<UI_SkillSelectItem>(go, "item_skill", false);
        row.gameObject.AddComponent<UIWidget>();
        row.m_textureIcon = Scenes.Add<UITexture>(row.gameObject, "texture_icon");
        row.m_fxSelect = Scenes.Node(row.gameObject, "fx_select", false);
        window.m_objSkillItem = row.gameObject;

        window.m_labelName = Scenes.Label(go, "label_name");
        window.m_labelComment = Scenes.Label(go, "label_comment");
        window.m_textureSkillIcon = Scenes.Add<UITexture>(go, "texture_skillIcon");
        window.m_spriteBtn = Scenes.Add<UISprite>(go, "btn_equip");
        window.m_spriteBtn.gameObject.AddComponent<UIButton>();
        window.m_labelBtnName = Scenes.Label(window.m_spriteBtn.gameObject, "label_btnName");
        return go;
    }

    /// <summary>The potions owned (rows UI_EquipItem), a potion's detail with its equip button, the three slots.</summary>
    static GameObject PotionSelectWindow()
    {
        UI_PotionSelect window = Window<UI_PotionSelect>(UIManager.WindowState.PotionSelect);
        GameObject go = window.gameObject;
        window.m_item = EquipItem(go, "item_potion", false).gameObject;
        window.m_scrollView = ScrollView(go);
        window.m_itemDetail = Scenes.Add<UI_PotionItemDetail>(go, "ItemDetail", false);
        window.m_itemDetail.m_labelName = Scenes.Label(window.m_itemDetail.gameObject, "label_name");
        window.m_itemDetail.m_labelComment = Scenes.Label(window.m_itemDetail.gameObject, "label_comment");
        window.m_itemDetail.m_item = EquipItem(window.m_itemDetail.gameObject, "item");
        window.m_itemSlot = new UI_EquipItem[3];
        for (int i = 0; i < 3; i++)
            window.m_itemSlot[i] = EquipItem(go, "slot_" + i);
        return go;
    }

    /// <summary>A place or dungeon name on the world map, with its cleared mark.</summary>
    static GameObject MapLabel()
    {
        UILabel label = Scenes.Label(null, "item_mapLabel");
        label.gameObject.AddComponent<MapLabelManager>().m_objClear = Scenes.Node(label.gameObject, "clear", false);
        return label.gameObject;
    }

    #endregion

    #region Battle objects

    /// <summary>
    /// A monster: MonsterAI walks it by its NavMeshAgent and loads its model (with the Animator)
    /// under it. Its body collider (layer Enemy, with the Rigidbody of a moving body) takes the
    /// hero's casts and bullets; the "Search" trigger around it finds the hero (tag Player).
    /// </summary>
    static GameObject Monster()
    {
        GameObject monster = new GameObject("Monster");
        monster.layer = LayerMask.NameToLayer("Enemy");
        monster.AddComponent<NavMeshAgent>();
        monster.AddComponent<CapsuleCollider>();
        monster.AddComponent<Rigidbody>();
        monster.AddComponent<MonsterAI>();
        GameObject search = Scenes.Node(monster, "Search");
        search.layer = LayerMask.NameToLayer("SearchCollider");
        SphereCollider range = search.AddComponent<SphereCollider>();
        range.isTrigger = true;
        range.radius = 8f;
        search.AddComponent<MonsterAI_SearchCollider>();
        return monster;
    }

    /// <summary>A skill: its effect and the trigger (layer Skill) that hits what it touches.</summary>
    static GameObject Skill(SkillTable.Param row)
    {
        SkillCtrl skill = Scenes.Add<SkillCtrl>(null, row.PrefabName);
        skill.gameObject.layer = LayerMask.NameToLayer("Skill");
        SphereCollider collider = skill.gameObject.AddComponent<SphereCollider>();
        collider.isTrigger = true;
        collider.radius = Mathf.Max(1f, row.colliderSize);
        Particle(skill.gameObject, "Effect", false);
        return skill.gameObject;
    }

    static GameObject Bullet(string name)
    {
        BulletCtrl bullet = Scenes.Add<BulletCtrl>(null, name);
        bullet.m_objTrail = Scenes.Node(bullet.gameObject, "Trail", false);
        return bullet.gameObject;
    }

    /// <summary>A blank particle effect: it loops, or plays once for a second.</summary>
    static ParticleSystem Particle(GameObject parent, string name, bool loop)
    {
        ParticleSystem particle = Scenes.Add<ParticleSystem>(parent, name);
        ParticleSystem.MainModule main = particle.main;
        main.loop = loop;
        main.duration = 1f;
        return particle;
    }

    #endregion
}
