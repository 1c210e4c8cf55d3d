// Stand-in for the engine's rendering types: state only (Sprite, SpriteRenderer, Camera, Canvas); nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        /// World units.
        internal Vector2 size;

        internal static Sprite Blank(string name, float width, float height)
        {
            return new Sprite { name = name, size = new Vector2(width, height) };
        }

        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0)); } }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;

        /// The sprite's box, scaled and turned like the object, around its position.
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, ReferenceEquals(sprite, null) ? Vector3.zero : (Vector3)sprite.size) * 0.5f;
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(s.x, 0, 0), ay = r * new Vector3(0, s.y, 0);
                var extents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z));
                return new Bounds(transform.position, extents * 2f);
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public float planeDistance = 100f;
    }
}
