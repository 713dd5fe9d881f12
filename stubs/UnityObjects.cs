// Stand-in for the Unity engine, part 2: objects, components and the player loop that runs the
// scripts as Unity does (Awake, OnEnable, Start, OnMouseDown/Up, Update, OnTriggerEnter,
// coroutines, Invoke, OnDisable). Not the engine: one call to PlayerLoop.Step is one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // A live copy of a GameObject and its children; given a component, the copy's own.
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = source.Copy();
            PlayerLoop.Refresh();
            return original is Component c ? copy.components[source.components.IndexOf(c)] : copy;
        }

        /// <summary>
        /// Acts at once, unlike Unity, which destroys at the end of the frame; a removed component
        /// gets no OnDisable here, though Unity sends one.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                g.SetActive(false);
                g.transform.parent = null;
                foreach (GameObject x in g.Tree().ToArray()) PlayerLoop.all.Remove(x);
            }
            else ((Component)obj).gameObject.components.Remove((Component)obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            PlayerLoop.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool self = true;
        // A prefab: never live itself, only its copies are.
        public bool asset;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
            PlayerLoop.all.Add(this);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !asset && !PlayerLoop.loading);
        public void SetActive(bool value) { self = value; PlayerLoop.Refresh(); }

        Component Add(Component c) { c.gameObject = this; components.Add(c); return c; }
        public T AddComponent<T>() where T : Component, new() { T c = (T)Add(new T()); PlayerLoop.Refresh(); return c; }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() where T : Component =>
            Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        internal IEnumerable<GameObject> Tree() => transform.kids.SelectMany(k => k.gameObject.Tree()).Prepend(this);

        // By method name, private ones too, with or without one argument; a missing receiver is ignored.
        public void SendMessage(string method, object arg = null)
        {
            // Unity by default logs an error when no component has the method; here nothing
            // happens.
            foreach (Component c in components.ToArray()) PlayerLoop.Call(c, method, arg);
        }

        internal GameObject Copy()
        {
            GameObject g = new GameObject(name) { self = self };
            g.transform.localPosition = transform.localPosition;
            g.transform.localScale = transform.localScale;
            // Components are shallow member copies, so references keep pointing at the original's
            // objects, whereas Unity remaps references inside the copied hierarchy to the copies.
            foreach (Component c in components.Skip(1)) g.Add(c.Clone());
            foreach (Transform k in transform.kids)
            {
                Transform t = k.gameObject.Copy().transform;
                t.p = g.transform;
                g.transform.kids.Add(t);
            }
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Collider collider => gameObject.GetComponent<Collider>();
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it sends no OnEnable or OnDisable until a later Refresh, unlike
        /// Unity, which sends them as it is set.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;

        internal void Sync()
        {
            bool live = enabled && gameObject.activeInHierarchy;
            if (live == on) return;
            on = live;
            if (live)
            {
                // Awake waits for enabled too; Unity wakes a disabled script once its object is
                // active.
                if (!awoken) { awoken = true; PlayerLoop.Call(this, "Awake"); }
                PlayerLoop.Call(this, "OnEnable");
            }
            else
            {
                // Unity stops coroutines when the object is deactivated, not when only the script
                // is disabled; here both stop them.
                StopAllCoroutines();
                PlayerLoop.Call(this, "OnDisable");
            }
        }

        public void Invoke(string method, float time) => PlayerLoop.invokes.Add((this, method, Time.time + time));
        // Runs to its first yield now; each yield waits one frame.
        public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) PlayerLoop.routines.Add((this, routine)); }
        public void StopAllCoroutines() => PlayerLoop.routines.RemoveAll(r => r.Item1 == this);
    }

    public class Transform : Component
    {
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1), eulerAngles;

        public Transform parent
        {
            get => p;
            // Keeps localPosition, so the world position jumps; Unity's parent setter keeps the
            // world position.
            set { p?.kids.Remove(this); p = value; value?.kids.Add(this); PlayerLoop.Refresh(); }
        }
        public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);
        public Vector3 position => p == null ? localPosition : p.position + Vector3.Scale(p.lossyScale, localPosition);
        public void Rotate(Vector3 angles) => eulerAngles += angles;
    }

    // A box of the given size, scaled with its object, that ignores depth.
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size;
        Vector3 half => Vector3.Scale(size, transform.lossyScale) * 0.5f;
        internal bool Touches(Collider other) => Near(other.transform.position, other.half);
        internal bool Near(Vector3 point, Vector3 extent)
        {
            Vector3 d = transform.position - point, h = half + extent;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }
    }

    public static class PlayerLoop
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal static List<(MonoBehaviour, IEnumerator)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static List<(MonoBehaviour, string, float)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static bool loading;
        static bool busy, dirty;
        static GameObject pressed;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Ends the last scene's objects, builds the next one inactive, then makes it live at once.
        public static void Load(Action build)
        {
            busy = false;
            foreach (GameObject g in all) g.self = false;
            Refresh();
            all.Clear();
            routines.Clear();
            invokes.Clear();
            touching.Clear();
            pressed = null;
            Time.timeScale = 1;
            Time.time = 0;
            Application.hasQuit = false;
            loading = true;
            build();
            loading = false;
            Refresh();
        }

        // Sends Awake, OnEnable and OnDisable to the behaviours whose liveness changed.
        internal static void Refresh()
        {
            if (busy) { dirty = true; return; }
            busy = true;
            do
            {
                dirty = false;
                foreach (MonoBehaviour b in Behaviours()) b.Sync();
            } while (dirty);
            busy = false;
        }

        static MonoBehaviour[] Behaviours() => all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
                if (b.on && !b.started) { b.started = true; Call(b, "Start"); }
            if (Input.down && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                (pressed = hit.transform.gameObject).SendMessage("OnMouseDown");
            if (Input.up && pressed != null)
            {
                pressed.SendMessage("OnMouseUp");
                pressed = null;
            }
            foreach (MonoBehaviour b in Behaviours())
                if (b.on) Call(b, "Update");

            // Overlaps are tested after Update, between any two enabled colliders; Unity sends
            // trigger messages from its physics step before Update and needs a trigger and a
            // Rigidbody.
            var now = new HashSet<(Collider, Collider)>();
            Collider[] cs = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                    if (cs[i].Touches(cs[j]) && now.Add((cs[i], cs[j])) && !touching.Contains((cs[i], cs[j])))
                    {
                        cs[i].gameObject.SendMessage("OnTriggerEnter", cs[j]);
                        cs[j].gameObject.SendMessage("OnTriggerEnter", cs[i]);
                    }
            touching = now;

            foreach (var r in routines.ToArray())
                if (r.Item1.on && !r.Item2.MoveNext()) routines.Remove(r);
            foreach (var v in invokes.ToArray())
                if (v.Item3 <= Time.time) { invokes.Remove(v); Call(v.Item1, v.Item2); }
            Input.EndFrame();
        }

        internal static void Call(object target, string method, object arg = null)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
    }
}
