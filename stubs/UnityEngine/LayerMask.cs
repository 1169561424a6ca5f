// Stand-in for UnityEngine.LayerMask (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// A layer bit mask, with the project's fixed table of layer names.
    /// </summary>
    public struct LayerMask
    {
        /// <summary>
        /// The layer names are fixed here, while Unity reads them from the project's tag and layer
        /// settings.
        /// </summary>
        private static readonly string[] LayerNames = new string[32];
        private int m_Mask;

        static LayerMask()
        {
            LayerNames[0] = "Default";
            LayerNames[1] = "TransparentFX";
            LayerNames[2] = "Ignore Raycast";
            LayerNames[4] = "Water";
            LayerNames[5] = "UI";
            LayerNames[8] = "Ground";
            LayerNames[9] = "Clickable";
            LayerNames[10] = "ClickableResourceBuilding";
            LayerNames[11] = "Player";
        }

        public int value { get { return this.m_Mask; } set { this.m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : System.Array.IndexOf(LayerNames, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
