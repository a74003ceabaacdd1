// Stand-in for Unity 4's UnityEngine: LayerMask and the project's layer-name table.
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity keeps the layer names in the project settings; here a static table with Unity's
        // built-in layers, which the host completes with SetLayerName.
        static readonly string[] names = NewTable();

        int mask;

        public static implicit operator int(LayerMask m)
        {
            return m.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        // Host (not Unity): names a layer, as the project's Tags & Layers settings would.
        public static void SetLayerName(int layer, string name)
        {
            names[layer] = name ?? "";
        }

        static string[] NewTable()
        {
            string[] table = new string[32];
            for (int i = 0; i < table.Length; i++)
            {
                table[i] = "";
            }
            table[0] = "Default";
            table[1] = "TransparentFX";
            table[2] = "Ignore Raycast";
            table[4] = "Water";
            table[5] = "UI";
            return table;
        }
    }
}
