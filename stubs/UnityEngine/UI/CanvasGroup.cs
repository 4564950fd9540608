// Stand-in for UnityEngine.CanvasGroup (Unity 5): holds the alpha the scripts set; nothing is drawn.
namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
