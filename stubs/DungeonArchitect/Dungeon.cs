// Stand-in for Dungeon Architect's Dungeon and DungeonConfig: Build() lays out a small seeded set of rooms with the markers the game's random dungeon reads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DungeonArchitect
{
    public class DungeonConfig : MonoBehaviour
    {
        public uint Seed;
    }

    /// <summary>
    /// Build() places, as children of this object, 4 to 6 rooms on a 20-unit grid reached by a
    /// walk from the start room at the object's origin (positions follow Config.Seed):
    /// "Waypoint" objects carrying the game's WaypointManager (its Awake spawns a monster at the
    /// waypoint's localPosition, so keep this object at the world origin), "ItemChest" objects
    /// carrying ItemChestManager with an Animator, a trigger BoxCollider and an inactive
    /// "Particle" child as m_particle, and in the last room "DungeonEnd" with RandomDungeonEnd
    /// and a trigger BoxCollider. The game's scripts are found by name, as this library cannot
    /// see the game's assembly.
    /// </summary>
    public class Dungeon : MonoBehaviour
    {
        public const float RoomSpacing = 20f;

        readonly List<GameObject> built = new List<GameObject>();

        public DungeonConfig Config
        {
            get
            {
                DungeonConfig config = GetComponent<DungeonConfig>();
                return config != null ? config : gameObject.AddComponent<DungeonConfig>();
            }
        }

        public void Build()
        {
            DestroyDungeon();
            var random = new System.Random(unchecked((int)Config.Seed));

            // Rooms: a walk over free grid cells from (0,0).
            var cells = new List<(int x, int z)> { (0, 0) };
            int roomCount = 4 + random.Next(3);
            (int x, int z)[] steps = { (1, 0), (-1, 0), (0, 1), (0, -1) };
            while (cells.Count < roomCount)
            {
                (int x, int z) next = Step(cells[cells.Count - 1], steps[random.Next(4)]);
                if (!cells.Contains(next)) cells.Add(next);
                else if (random.Next(8) == 0) cells.Add(FreeNeighbour(cells, random, steps));
            }
            for (int i = 0; i < cells.Count; i++)
                Place("Room " + cells[i].x + "," + cells[i].z, Centre(cells[i]));

            // Waypoints in every room but the start and the last, away from the room's centre.
            for (int i = 1; i < cells.Count - 1; i++)
            {
                int count = 1 + random.Next(2);
                for (int w = 0; w < count; w++)
                {
                    GameObject waypoint = Place("Waypoint", Centre(cells[i]) + Offset(random, 4f, 8f));
                    AddGameScript(waypoint, "WaypointManager");
                }
            }

            // Chests: one or two, in rooms other than the start, clear of the exit's trigger.
            int chests = 1 + random.Next(2);
            for (int c = 0; c < chests; c++)
            {
                int room = 1 + random.Next(cells.Count - 1);
                GameObject chest = Place("ItemChest", Centre(cells[room]) + Offset(random, 4f, 6f));
                chest.AddComponent<Animator>();
                BoxCollider box = chest.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(2f, 2f, 2f);
                var particle = new GameObject("Particle");
                particle.transform.SetParent(chest.transform, false);
                particle.SetActive(false);
                Component script = AddGameScript(chest, "ItemChestManager");
                script?.GetType().GetField("m_particle")?.SetValue(script, particle);
            }

            // The exit, at the centre of the last room.
            GameObject end = Place("DungeonEnd", Centre(cells[cells.Count - 1]));
            BoxCollider endBox = end.AddComponent<BoxCollider>();
            endBox.isTrigger = true;
            endBox.size = new Vector3(3f, 3f, 3f);
            AddGameScript(end, "RandomDungeonEnd");

            // What the player would see of the level, as the console shows no scene.
            Debug.Log("Dungeon " + Config.Seed + ": " + string.Join(", ", built.ConvertAll(go => go.name + " " + go.transform.position)));
        }

        public void DestroyDungeon()
        {
            foreach (GameObject go in built)
                if (go != null) Destroy(go);
            built.Clear();
        }

        static Vector3 Centre((int x, int z) cell) { return new Vector3(cell.x * RoomSpacing, 0f, cell.z * RoomSpacing); }

        static (int x, int z) Step((int x, int z) a, (int x, int z) b) { return (a.x + b.x, a.z + b.z); }

        static Vector3 Offset(System.Random random, float min, float max)
        {
            double angle = random.NextDouble() * Math.PI * 2;
            float distance = min + (float)random.NextDouble() * (max - min);
            return new Vector3((float)Math.Cos(angle) * distance, 0f, (float)Math.Sin(angle) * distance);
        }

        static (int x, int z) FreeNeighbour(List<(int x, int z)> cells, System.Random random, (int x, int z)[] steps)
        {
            while (true)
            {
                (int x, int z) next = Step(cells[random.Next(cells.Count)], steps[random.Next(4)]);
                if (!cells.Contains(next)) return next;
            }
        }

        // A child at this local position; placed before any script is added, as Awake reads it.
        GameObject Place(string name, Vector3 localPosition)
        {
            var go = new GameObject(name);
            go.transform.SetParent(transform, false);
            go.transform.localPosition = localPosition;
            built.Add(go);
            return go;
        }

        static readonly Dictionary<string, Type> gameTypes = new Dictionary<string, Type>();

        static Component AddGameScript(GameObject go, string typeName)
        {
            if (!gameTypes.TryGetValue(typeName, out Type type))
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    if ((type = assembly.GetType(typeName)) != null && typeof(MonoBehaviour).IsAssignableFrom(type)) break;
                if (type != null) gameTypes[typeName] = type;
            }
            if (type == null)
            {
                Debug.LogWarning("Dungeon: no script " + typeName + " loaded; " + go.name + " is a bare marker.");
                return null;
            }
            return go.AddComponent(type);
        }
    }
}
