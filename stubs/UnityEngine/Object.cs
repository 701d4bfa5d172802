// Stand-in for the Unity engine (not the real one): the objects, components and attributes that the game's
// scripts and example/ call, each doing only what its callers rely on. The frame loop is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// There is no == overload here, so a destroyed object is still not null, while Unity's
    /// compares equal to null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        // Copies the object with its components; the copy's references to the original point at the copy.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            // Only components are copied, not children as in Unity, and Awake waits for the next
            // frame instead of running during the call.
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            var copies = new Dictionary<object, object> { [source] = copy, [source.transform] = copy.transform };
            List<Component> parts = source.components.Where(component => !(component is Transform)).ToList();
            foreach (Component component in parts)
                copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            foreach (Component component in parts)
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(PlayerLoop.Members | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        field.SetValue(copies[component], value != null && copies.TryGetValue(value, out object copied) ? copied : value);
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.parent = parent;
            copy.SetActive(source.activeSelf);
            return (T)copies[original];
        }

        /// <summary>
        /// Takes only GameObjects; a component passed here fails the cast, where Unity would remove
        /// just that component.
        /// </summary>
        public static void Destroy(Object obj) => PlayerLoop.Destroy((GameObject)obj, false);
        public static void DestroyImmediate(Object obj) => PlayerLoop.Destroy((GameObject)obj, true);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            PlayerLoop.objects.Add(this);
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new() => Add(new T());
        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() => TryGetComponent(out T found) ? found : default;

        public bool TryGetComponent<T>(out T found)
        {
            foreach (Component component in components)
                if (component is T match) { found = match; return true; }
            found = default;
            return false;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string value) => gameObject.CompareTag(value);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T found) => gameObject.TryGetComponent(out found);
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing here; Unity returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        /// <summary>
        /// A plain world position: children do not move with their parent here, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal abstract bool Contains(Vector3 point);
        // Distance along the ray to the surface, or -1 when it misses or starts inside.
        internal abstract float Hit(Vector3 origin, Vector3 direction);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override bool Contains(Vector3 point) => (point - transform.position).magnitude <= radius;

        /// <summary>
        /// Ignores localScale, where Unity scales the radius by the largest axis.
        /// </summary>
        internal override float Hit(Vector3 origin, Vector3 direction)
        {
            Vector3 toCentre = transform.position - origin;
            float along = Vector3.Dot(toCentre, direction);
            float square = along * along - Vector3.Dot(toCentre, toCentre) + radius * radius;
            return Contains(origin) || square < 0f || along < 0f ? -1f : along - MathF.Sqrt(square);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Axis-aligned: rotation is ignored, unlike Unity's box.
        /// </summary>
        private Vector3 Half => new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z) / 2f;

        internal override bool Contains(Vector3 point)
        {
            Vector3 offset = point - transform.position;
            return MathF.Abs(offset.x) <= Half.x && MathF.Abs(offset.y) <= Half.y && MathF.Abs(offset.z) <= Half.z;
        }

        internal override float Hit(Vector3 origin, Vector3 direction)
        {
            if (Contains(origin)) return -1f;
            Vector3 low = transform.position - Half, high = transform.position + Half;
            float near = 0f, far = float.MaxValue;
            bool hit = Slab(origin.x, direction.x, low.x, high.x, ref near, ref far)
                && Slab(origin.y, direction.y, low.y, high.y, ref near, ref far)
                && Slab(origin.z, direction.z, low.z, high.z, ref near, ref far);
            return hit ? near : -1f;
        }

        private static bool Slab(float origin, float direction, float low, float high, ref float near, ref float far)
        {
            if (direction == 0f) return origin >= low && origin <= high;
            float a = (low - origin) / direction, b = (high - origin) / direction;
            near = MathF.Max(near, MathF.Min(a, b));
            far = MathF.Min(far, MathF.Max(a, b));
            return near <= far;
        }
    }

    public class Renderer : Component { public bool enabled = true; }

    public class Light : Behaviour { public float intensity = 1f; }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any active object's camera counts here; Unity's main is the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => PlayerLoop.objects.Where(obj => obj.activeSelf).Select(obj => obj.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);

        // From the camera through that point of a screen seen with a 60 degree vertical field of view.
        public Ray ScreenPointToRay(Vector3 point)
        {
            float depth = Screen.height / 2f / MathF.Tan(MathF.PI / 6f);
            Vector3 local = new Vector3(point.x - Screen.width / 2f, point.y - Screen.height / 2f, depth);
            return new Ray(transform.position, transform.rotation * local.normalized);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080, where Unity reports the actual screen.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class AudioClip : Object { }

    // The stand-in for the speakers: a line on standard output.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip.name);
    }

    public static class Application
    {
        public static string persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Camp");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// A settable field that the loop writes; Unity's is read-only.
    /// </summary>
    public static class Time { public static float deltaTime; }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) => menuItem = itemName;
    }
}
