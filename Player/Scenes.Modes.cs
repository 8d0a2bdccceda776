// The battle modes beside defense: the raid (Raid), the carriage escort (Carriage) and the random
// dungeon (RandomDungeon), each built on the shared battle objects of Scenes.Battle.
using DungeonArchitect;
using UnityEngine;
using UnityEngine.AI;

public static partial class Scenes
{
    /// <summary>
    /// Raid: RaidManager spawns the stage's boss at (-17.8, 0, 21.34), up the field from the hero;
    /// walking up to it crosses the RaidChatManager trigger that calls out the raid's comment.
    /// RaidUI adds the boss's HP bar to the hero's bars.
    /// </summary>
    public static void Raid()
    {
        BattleScene battle = Battle(Vector3.zero);
        Add<RaidManager>(null, "RaidManager");
        Trigger<RaidChatManager>("RaidChat", new Vector3(-4, 0, 5)).GetComponent<BoxCollider>().size = new Vector3(30, 4, 2);

        RaidUI raid = Add<RaidUI>(battle.UI, "RaidUI");
        BattleHud(raid, battle);
        raid.m_spriteBossHP = Add<UISprite>(raid.gameObject, "sprite_bossHp");
    }

    /// <summary>
    /// Carriage escort: the cart (HorseManager, HorseCtrl, NavMeshAgent, a body the monsters find
    /// by tag Building_Player and hit on layer Building_Hero) starts at CarriageManager's fixed
    /// start (20, 0, 13) and drives to the waypoints in order; a wave comes from its spawn point
    /// ahead of each waypoint but the last, one spawn point per wave of CarriageSpawnTable's row.
    /// CarriageUI adds the cart's HP and the distance bar.
    /// </summary>
    public static void Carriage()
    {
        BattleScene battle = Battle(new Vector3(17, 0, 13));
        CarriageManager carriage = Add<CarriageManager>(null, "CarriageManager");
        Vector3[] waypoints = { new Vector3(20, 0, 33), new Vector3(0, 0, 43), new Vector3(-20, 0, 53), new Vector3(-20, 0, 73) };
        int waves = DataManager.CarriageSpawnDB.CARRIAGE_SPAWN_DATA[UserData.Instance.BattleInit.StageIndex].SpawnList.Count;
        for (int i = 0; i < waypoints.Length; i++)
        {
            carriage.m_posList.Add(Node(carriage.gameObject, "Waypoint_" + i).transform);
            carriage.m_posList[i].position = waypoints[i];
        }
        for (int i = 0; i < waves; i++)
        {
            carriage.m_monsterPosList.Add(Node(carriage.gameObject, "MonsterPos_" + i).transform);
            carriage.m_monsterPosList[i].position = waypoints[i] + new Vector3(0, 0, 12);
        }

        GameObject horse = Node(null, "Carriage");
        horse.tag = "Building_Player";
        horse.layer = LayerMask.NameToLayer("Building_Hero");
        horse.transform.position = new Vector3(20, 0, 13);
        horse.AddComponent<NavMeshAgent>().speed = 3f;
        horse.AddComponent<CapsuleCollider>();
        horse.AddComponent<Rigidbody>();
        horse.AddComponent<HorseCtrl>();
        horse.AddComponent<HorseManager>();

        CarriageUI ui = Add<CarriageUI>(battle.UI, "CarriageUI");
        BattleHud(ui, battle);
        ui.m_progressDistance = Add<UIProgressBar>(ui.gameObject, "progress_distance");
        ui.m_spriteHorseHp = Add<UISprite>(ui.gameObject, "sprite_horseHp");
    }

    /// <summary>
    /// Random dungeon: the DungeonArchitect Dungeon at the world origin, where the hero starts in
    /// its first room; RandomDungeonManager builds it (waypoints with their monsters, chests, the
    /// exit) from a new seed for every level. RandomDungeonUI counts the monsters and chests left
    /// and holds the next-level panel (NextDungeonUI) the exit opens.
    /// </summary>
    public static void RandomDungeon()
    {
        BattleScene battle = Battle(Vector3.zero);
        RandomDungeonManager manager = Add<RandomDungeonManager>(null, "RandomDungeonManager");
        manager.m_dungeon = Add<Dungeon>(null, "Dungeon");

        RandomDungeonUI ui = Add<RandomDungeonUI>(battle.UI, "RandomDungeonUI");
        BattleHud(ui, battle);
        ui.m_labelMonster = Label(ui.gameObject, "label_monster");
        ui.m_objNextDungeon = Add<NextDungeonUI>(ui.gameObject, "NextDungeonPanel", false).gameObject;
        Label(ui.m_objNextDungeon, "label_next", "다음 던전으로 이동하시겠습니까?");
    }
}
