// The prefabs the game loads by path, one builder a prefab: its objects, scripts and the
// references those scripts read (what Unity's prefab files hold). Art is blank.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;

public static partial class Prefabs
{
    /// <summary>
    /// Registers every prefab: runs each static Register… method of this class, in whichever
    /// partial file it is written.
    /// </summary>
    public static void Register()
    {
        foreach (MethodInfo method in typeof(Prefabs).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
        {
            if (method.Name.StartsWith("Register") && method.Name != "Register" && method.GetParameters().Length == 0)
                method.Invoke(null, null);
        }
    }

    /// <summary>The hero, its body models and its name tag.</summary>
    static void RegisterHero()
    {
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_HERO + "Character", Hero);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_ITEM + "CharacterNameTag", CharacterNameTag);

        // One body model per armor skin in the item table; hair, heads, weapons, … stay blank.
        foreach (ItemTable.Param item in Resources.Load<ItemTable>(ResourcePath.PATH_RESOURCE_TABLE + "ItemTable").param)
        {
            if ((ITEM_TYPE)item.ItemType == ITEM_TYPE.ARMOR_SKIN)
            {
                string name = item.PrefabName;
                EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_CHARACTER_BASE + name, () => HeroBase(name));
            }
        }
    }

    /// <summary>
    /// The hero: HeroController loads its body under it; it walks by its NavMeshAgent and is
    /// networked by its PhotonView; its collider walks into the lobby's triggers. "Camera" is the
    /// front camera a remote hero drops.
    /// </summary>
    static GameObject Hero()
    {
        GameObject hero = new GameObject("Character");
        hero.AddComponent<NavMeshAgent>();
        hero.AddComponent<CapsuleCollider>();
        hero.AddComponent<Rigidbody>();
        hero.AddComponent<PhotonView>();
        HeroController controller = hero.AddComponent<HeroController>();
        controller.m_frontCamera = Scenes.Add<Camera>(hero, "Camera").gameObject;
        controller.m_objShadow = Scenes.Node(hero, "Shadow").transform;
        return hero;
    }

    /// <summary>A body model: its Animator (synced by a PhotonAnimatorView) and the bones parts hang on.</summary>
    static GameObject HeroBase(string name)
    {
        GameObject body = new GameObject(name);
        body.AddComponent<Animator>();
        body.AddComponent<PhotonAnimatorView>();
        foreach (string bone in new[] { "Dummy Prop Head", "Dummy Prop Back", "Dummy Prop Left", "Dummy Prop Right" })
            Scenes.Node(body, bone);
        return body;
    }

    /// <summary>The label over a character: its name (and title), and a chat line that hides itself.</summary>
    static GameObject CharacterNameTag()
    {
        CharacterNameTag tag = Scenes.Add<CharacterNameTag>(null, "CharacterNameTag");
        tag.m_labelName = Scenes.Label(tag.gameObject, "nametag_name");
        tag.m_labelChat = Scenes.Label(tag.gameObject, "nametag_chat", "", false);
        return tag.gameObject;
    }
}
