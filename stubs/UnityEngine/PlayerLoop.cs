// Stand-in for the Unity engine (not the real one): its player loop, its input and the editor's part, as calls
// that the host (example/ and the tests) makes: run one frame, empty the scene, press and release a key,
// set a serialized field, make a prefab, call a [ContextMenu] item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double wakeAt;
        }

        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
        private static readonly HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static double time;
        private static int frame;

        public static void Clear()
        {
            objects.Clear();
            awoken.Clear();
            started.Clear();
            inside.Clear();
            routines.Clear();
        }

        public static void Run(float dt)
        {
            frame++;
            time += dt;
            Time.deltaTime = dt;
            List<MonoBehaviour> scripts = Live().SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(awoken.Add).ToList()) Send(script, "Awake");
            // Start goes to disabled scripts too; Unity holds it until the script is first
            // enabled.
            foreach (MonoBehaviour script in scripts.Where(started.Add).ToList()) Send(script, "Start");
            Triggers();
            foreach (MonoBehaviour script in scripts)
                if (script.enabled && script.gameObject.activeSelf && !script.gameObject.destroyed) Send(script, "Update");
            foreach (Routine routine in routines.ToList())
            {
                GameObject owner = routine.owner.gameObject;
                if (owner.destroyed || !owner.activeSelf) routines.Remove(routine);
                else if (frame >= routine.frame && time >= routine.wakeAt) Step(routine);
            }
            foreach (GameObject obj in objects.Where(obj => obj.destroyed).ToList()) Remove(obj);
            Input.EndFrame();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

        private static void Step(Routine routine)
        {
            routines.Remove(routine);
            try
            {
                if (!routine.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            routine.frame = frame + 1;
            routine.wakeAt = time - 1e-6 + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
            routines.Add(routine);
        }

        internal static void Destroy(GameObject obj, bool now)
        {
            obj.destroyed = true;
            if (now) Remove(obj);
        }

        private static void Remove(GameObject obj)
        {
            objects.Remove(obj);
            obj.transform.parent = null;
        }

        private static IEnumerable<GameObject> Live() => objects.Where(obj => obj.activeSelf && !obj.destroyed).ToList();

        // OnTriggerEnter and OnTriggerExit reach a trigger's scripts when another collider's position comes inside it or leaves it.
        private static void Triggers()
        {
            // No Rigidbody is needed here; Unity sends trigger messages only when one of the pair
            // has one.
            List<Collider> colliders = Live().SelectMany(obj => obj.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject))
                {
                    bool within = trigger.Contains(other.transform.position);
                    string message = within && inside.Add((trigger, other)) ? "OnTriggerEnter"
                        : !within && inside.Remove((trigger, other)) ? "OnTriggerExit" : null;
                    if (message != null)
                        foreach (MonoBehaviour script in trigger.gameObject.components.OfType<MonoBehaviour>()) Send(script, message, other);
                }
        }

        // Messages are found by name, private ones included, as Unity does.
        private static void Send(MonoBehaviour script, string message, params object[] arguments)
        {
            MethodInfo method = script.GetType().GetMethod(message, PlayerLoop.Members);
            try
            {
                method?.Invoke(script, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public enum KeyCode { A, D, E, F, S, W, LeftShift, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0 }

    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);

        // Down in the next frame, held until released.
        public static void Press(KeyCode key)
        {
            down.Add(key);
            held.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);
        internal static void EndFrame() => down.Clear();
    }

    public static class Editor
    {
        // Sets fields by name, [SerializeField] private ones included, as the Inspector does.
        public static void SetFields(Object target, params (string field, object value)[] fields)
        {
            foreach ((string field, object value) in fields)
                target.GetType().GetField(field, PlayerLoop.Members).SetValue(target, value);
        }

        // A GameObject that the scene does not hold; Instantiate copies it into the scene.
        public static GameObject MakePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            PlayerLoop.objects.Remove(prefab);
            return prefab;
        }

        public static bool Menu(GameObject target, string item)
        {
            foreach (Component component in target.components)
                foreach (MethodInfo method in component.GetType().GetMethods(PlayerLoop.Members))
                    if (method.GetCustomAttribute<ContextMenu>()?.menuItem == item)
                    {
                        method.Invoke(component, null);
                        return true;
                    }
            return false;
        }
    }
}
