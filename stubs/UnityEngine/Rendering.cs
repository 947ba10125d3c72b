// Stand-in for the Unity engine's camera and rendering types: only the members that the game's
// scripts call. It draws nothing: renderers, meshes and materials only hold what they are given.
namespace UnityEngine
{
    // An orthographic camera over a 1280x720 screen.
    public class Camera: Behaviour
    {
        private const float screenWidth = 1280f;
        private const float screenHeight = 720f;

        /// <summary>
        /// Holds whichever camera was constructed last, unlike Unity, which gives the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main;
        public float orthographicSize = 5f;

        public Camera()
        {
            main = this;
        }

        public float aspect
        {
            get { return screenWidth / screenHeight; }
        }

        /// <summary>
        /// Uses only the camera's position and ignores its rotation, unlike Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2f / screenHeight;
            var center = transform.position;
            return new Vector3(center.x + (position.x - screenWidth / 2f) * unitsPerPixel,
                center.y + (position.y - screenHeight / 2f) * unitsPerPixel, center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = screenHeight / (orthographicSize * 2f);
            var center = transform.position;
            return new Vector3(screenWidth / 2f + (position.x - center.x) * pixelsPerUnit,
                screenHeight / 2f + (position.y - center.y) * pixelsPerUnit, position.z - center.z);
        }
    }

    public class Canvas: Behaviour
    {
    }

    public class Texture: Object
    {
        public int width, height;
    }

    public class Texture2D: Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite: Object
    {
        public Texture2D texture;
    }

    public class Material: Object
    {
        public Texture mainTexture;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Mesh: Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;
    }

    public class MeshFilter: Component
    {
        public Mesh mesh;
    }

    public class Renderer: Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer: Renderer
    {
    }

    public class SpriteRenderer: Renderer
    {
        public Sprite sprite;
    }
}
