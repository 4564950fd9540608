// Stand-in for UnityEngine.Camera (Unity 5): a perspective camera filling the Screen; it projects points but draws nothing.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float FieldOfView = 60f;
        private const float NearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.All<Camera>())
                {
                    if (camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Pixels per unit of (view-space offset / depth), vertically and horizontally alike.
        private float PixelsPerSlope()
        {
            return Screen.height * 0.5f / Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 offset = position - t.position;
            float x = Vector3.Dot(offset, t.right);
            float y = Vector3.Dot(offset, t.up);
            float z = Vector3.Dot(offset, t.forward);
            float depth = Mathf.Abs(z) < 1e-5f ? 1e-5f : z;
            float scale = PixelsPerSlope() / depth;
            return new Vector3(Screen.width * 0.5f + x * scale, Screen.height * 0.5f + y * scale, z);
        }

        // As Unity: the ray starts on the near clip plane at that pixel and points away from the camera through it.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            float pixels = PixelsPerSlope();
            float x = (position.x - Screen.width * 0.5f) / pixels;
            float y = (position.y - Screen.height * 0.5f) / pixels;
            Vector3 direction = t.right * x + t.up * y + t.forward;
            return new Ray(t.position + direction * NearClipPlane, direction);
        }
    }
}
