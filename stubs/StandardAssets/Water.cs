// Stand-in for UnityStandardAssets.Water.Water (Standard Assets): holds the water mode; nothing is rendered.
namespace UnityStandardAssets.Water
{
    public class Water : UnityEngine.MonoBehaviour
    {
        public WaterMode waterMode;

        public enum WaterMode
        {
            Simple,
            Reflective
        }
    }
}
