// Stand-in for Unity's UnityEngine.LayerMask (engine not available here): a fixed table of the project's layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the game's own from 8 on.
        private static readonly string[] s_names = new string[32];

        static LayerMask()
        {
            s_names[0] = "Default"; s_names[1] = "TransparentFX"; s_names[2] = "Ignore Raycast"; s_names[4] = "Water"; s_names[5] = "UI";
            string[] game = { "SearchCollider", "Enemy", "DeadZone", "Skill", "ItemChest", "Item_3D_UI", "Building_Hero", "Cover_UI" };
            for (int i = 0; i < game.Length; i++) s_names[8 + i] = game[i];
        }

        private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        public static int NameToLayer(string layerName) => layerName == null ? -1 : System.Array.IndexOf(s_names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }
}
