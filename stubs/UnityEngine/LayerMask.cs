// Stand-in for UnityEngine.LayerMask (Unity 5): a bit mask of layers that converts to and from int.

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.value = intVal;
            return mask;
        }
    }
}
