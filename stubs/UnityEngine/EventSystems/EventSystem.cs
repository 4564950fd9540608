// Stand-in for UnityEngine.EventSystems.EventSystem (Unity 5): answers whether the pointer is over UI from a flag the host sets; no raycasting.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static bool pointerOverUI;

        private static EventSystem instance;

        public static EventSystem current
        {
            get
            {
                if (instance is null)
                {
                    instance = new EventSystem();
                }
                return instance;
            }
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOverUI;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return pointerOverUI;
        }
    }
}
