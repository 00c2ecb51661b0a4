// Stand-in for UnityEngine's LayerMask (Unity is not available here): own code with Unity's documented results.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>
        /// Layer numbers come from a fixed table here; Unity reads them from the project's layer
        /// settings.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "CastShadows": return 8; // the app's own layers (its Tags and Layers settings)
                case "ElementBlock": return 9;
                default: return -1;
            }
        }

    }
}
