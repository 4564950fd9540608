// Stand-in for UnityEngine.Rect (Unity 5): a 2D rectangle's width and height.
namespace UnityEngine
{
    public struct Rect
    {
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        public Vector2 size { get { return new Vector2(width, height); } }
    }
}
