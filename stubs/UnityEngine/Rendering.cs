/*
 * Stand-in for the game engine's rendering and physics types (UnityEngine). Nothing is drawn:
 * renderers, materials, meshes, sprites, cameras and render settings keep the values the scripts
 * give them, so that the start program can show them; particles and shader floats keep nothing.
 * Colliders are boxes, and Physics.Raycast finds the nearest one.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        /// <summary>
        /// The value is dropped in this stub, unlike Unity, which stores it on the material.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture value) ? value : null; }

        internal override Object copy()
        {
            Material copy = (Material) shallowCopy();
            copy.textures = new Dictionary<string, Texture>(textures);
            return copy;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        public int vertexCount { get { return vertices.Length; } }

        internal override Object copy()
        {
            Mesh copy = (Mesh) shallowCopy();
            copy.vertices = (Vector3[]) vertices.Clone();
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>Each renderer has a material of its own.</summary>
    public class Renderer : Behaviour
    {
        private Material ownMaterial;
        public int sortingOrder;

        /// <summary>
        /// A first read makes a new white material here. Unity instead hands back a renderer-owned
        /// copy of the shared material.
        /// </summary>
        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }

        /// <summary>
        /// Always a one-element array in this stub, whatever the renderer has. Unity returns all of
        /// the renderer's materials.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } }

        internal override void afterCopy()
        {
            if (ownMaterial != null) ownMaterial = (Material) ownMaterial.copy();
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Projector : Behaviour
    {
        public Material material = new Material();
    }

    public class ParticleSystem : Component
    {
        public void Emit(int count) { }
        public void Clear() { }
        public void Stop() { }
        public void Play() { }
    }

    public class EllipsoidParticleEmitter : Component
    {
        public bool emit;

        public void ClearParticles() { }
    }

    public class Canvas : Behaviour { }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static Material skybox;

        internal static void reset()
        {
            fog = false;
            fogColor = Color.white;
            fogDensity = 0;
            skybox = null;
        }
    }

    /// <summary>This stand-in's screen looks straight down: the point (x, y) is world (x, z).</summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main
        {
            get { return Engine.sceneObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, 500, position.y), Vector3.down); }
    }

    public class Collider : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    /// <summary>A box in its object's space; its bounds enclose the box's corners in the world.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Bounds b = new Bounds();
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1));
                    Bounds point = new Bounds(transform.TransformPoint(corner), Vector3.zero);
                    if (i == 0) b = point;
                    else b.Encapsulate(point);
                }
                return b;
            }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest enabled collider of an active object whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Engine.colliders)
            {
                if (c.destroyed || !c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || c.gameObject.asset || !c.gameObject.activeInHierarchy) continue;
                if (c.bounds.IntersectRay(ray, out float distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance) };
                    found = true;
                }
            }
            return found;
        }
    }
}
