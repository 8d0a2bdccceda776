// The lobby town's places: portals, NPCs, the gathering spot and the firepit, each with the trigger
// collider the hero walks into (the hero spawns at the origin; walk with the move joystick).
//   town:   store portal (0,0,10) +z · battle portal (0,0,-10) -z · NPC 3 compose (10,0,0) +x ·
//           NPC 4 quest (-10,0,0) -x · NPC 5 sell store (8,0,8) · NPC 0 villager (-8,0,8) ·
//           gathering spot 0 (8,0,-8) · firepit (-8,0,-8) · NPC 6 guard (4,0,-10)
//   stores (the STORE place entry, (0,0,60)): NPC 1 random store (10,0,60) · NPC 2 fishing store
//           (-10,0,60) · exit portal (0,0,55)
using UnityEngine;

public static partial class Scenes
{
    static partial void LobbyTown(GameObject ui)
    {
        Portal("Portal_Store", new Vector3(0, 0, 10), UIManager.WindowState.Portal, UIManager.PortalState.EnterStore);
        Portal("Portal_StoreExit", new Vector3(0, 0, 55), UIManager.WindowState.Portal, UIManager.PortalState.ExitStore);
        Portal("Portal_Battle", new Vector3(0, 0, -10), UIManager.WindowState.BattleMode, UIManager.PortalState.EnterBattleMode);

        Npc(0, new Vector3(-8, 0, 8));
        Npc(1, new Vector3(10, 0, 60));
        Npc(2, new Vector3(-10, 0, 60));
        Npc(3, new Vector3(10, 0, 0));
        Npc(4, new Vector3(-10, 0, 0));
        Npc(5, new Vector3(8, 0, 8));
        Npc(6, new Vector3(4, 0, -10));

        GetItemManager spot = Trigger<GetItemManager>("GetItem_0", new Vector3(8, 0, -8));
        spot.m_index = 0;

        // The firepit: its flame, and its panel over it (shown while the hero stands there).
        FirepitManager firepit = Trigger<FirepitManager>("Firepit", new Vector3(-8, 0, -8));
        firepit.m_objParticle = Node(firepit.gameObject, "Particle", false);
        FirepitUI panel = Add<FirepitUI>(ui, "FirepitUI", false);
        panel.m_transform = firepit.transform;
        panel.m_objIdle = Node(panel.gameObject, "Idle");
        Label(panel.m_objIdle, "label_play", "모닥불 피우기");
        panel.m_objPlay = Node(panel.gameObject, "Play", false);
        panel.m_labelTimer = Label(panel.m_objPlay, "label_timer");
        firepit.m_objUI = panel.gameObject;
    }

    /// <summary>A world object carrying T and a 3×2×3 trigger box.</summary>
    static T Trigger<T>(string name, Vector3 position) where T : Component
    {
        T place = Add<T>(null, name);
        place.transform.position = position;
        BoxCollider box = place.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(3, 2, 3);
        return place;
    }

    static void Portal(string name, Vector3 position, UIManager.WindowState window, UIManager.PortalState portal)
    {
        PortalManager manager = Trigger<PortalManager>(name, position);
        manager.m_ShowWindowState = window;
        manager.m_PortalState = portal;
    }

    /// <summary>An NPC (NPC_DATA[index]): its model's Animator and its talk trigger (NPC_Collider).</summary>
    static void Npc(int index, Vector3 position)
    {
        NPCManager npc = Add<NPCManager>(null, "NPC_" + index);
        npc.transform.position = position;
        npc.m_Index = index;
        npc.m_animator = Add<Animator>(npc.gameObject, "Model");
        BoxCollider box = Add<BoxCollider>(npc.gameObject, "Collider");
        box.isTrigger = true;
        box.size = new Vector3(4, 2, 4);
        box.gameObject.AddComponent<NPC_Collider>();
    }
}
