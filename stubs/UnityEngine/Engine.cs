// Stand-in for Unity's player loop (not Unity): simulated frames of a fixed 1/60 s, the engine
// messages sent by reflection (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy,
// OnLevelWasLoaded...), coroutines, delayed destruction and scene loading through the builders a
// host registers. The host drives it with Register/LoadFirstScene/RunFrames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal double resumeTime;
        internal long resumeFrame;
    }

    public static class Engine
    {
        /// <summary>
        /// Every simulated frame lasts exactly this long and FixedUpdate runs once per frame; Unity
        /// varies the frame time and runs FixedUpdate on its own fixed step, zero or several times
        /// in a frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<int, KeyValuePair<string, Action>> s_scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static bool s_building, s_endOfFrame, s_focusSent;
        private static int s_pendingScene = -1;

        public static double Time { get; private set; }
        public static long Frame { get; private set; }
        public static int ActiveSceneIndex { get; private set; } = -1;
        public static string ActiveSceneName { get { return s_scenes.TryGetValue(ActiveSceneIndex, out var s) ? s.Key : string.Empty; } }
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers the builder that makes scene <paramref name="index"/>'s objects.</summary>
        public static void RegisterScene(int index, string name, Action builder)
        {
            s_scenes[index] = new KeyValuePair<string, Action>(name, builder);
        }

        public static void LoadFirstScene(int index) { LoadScene(index, false); }

        /// <summary>Takes a built object out of the scene, to be used only through Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var g in Hierarchy(go)) s_objects.Remove(g);
            return go;
        }

        public static IEnumerable<GameObject> AllObjects() { return s_objects.Where(g => !g.m_destroyed).ToList(); }

        internal static IEnumerable<GameObject> ActiveObjects() { return s_objects.Where(g => g.activeInHierarchy); }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.m_children.ToList())
                foreach (var g in Hierarchy(child.gameObject)) yield return g;
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            Frame++;
            Time += FrameTime;
            foreach (var b in LiveBehaviours())
                if (!b.m_started && b.gameObject.activeInHierarchy) { b.m_started = true; b.Message("Start", null); }
            // Focus is reported only once, on the first frame, and is never lost; Unity sends this
            // message each time the application gains or loses focus.
            if (!s_focusSent) { s_focusSent = true; Broadcast("OnApplicationFocus", true); }
            Broadcast("FixedUpdate", null);
            Physics2D.Simulate(FrameTime);
            // No LateUpdate follows Update here, unlike Unity's player loop.
            Broadcast("Update", null);
            foreach (var c in s_coroutines.ToList())
            {
                if (c.done || c.waitFor is WaitForEndOfFrame) continue;
                // Any yielded value other than WaitForSeconds, WaitForEndOfFrame or a coroutine,
                // null included, resumes on the next frame, so an AsyncOperation is not waited for
                // as it would be in Unity.
                bool ready = c.waitFor is WaitForSeconds ? Time >= c.resumeTime - 1e-9
                    : c.waitFor is Coroutine nested ? nested.done : Frame >= c.resumeFrame;
                if (ready) Resume(c);
            }
            foreach (var a in LiveBehaviours().OfType<Animator>()) a.Advance(FrameTime);
            foreach (var s in LiveBehaviours().OfType<AudioSource>()) s.Advance(FrameTime);
            s_endOfFrame = true;
            foreach (var c in s_coroutines.ToList())
                if (!c.done && c.waitFor is WaitForEndOfFrame && Frame >= c.resumeFrame) Resume(c);
            s_endOfFrame = false;
            s_coroutines.RemoveAll(c => c.done);
            foreach (var d in s_destroyQueue.ToList())
                if (d.Value <= Time + 1e-9) { s_destroyQueue.Remove(d); DestroyNow(d.Key); }
            if (s_pendingScene >= 0)
            {
                int index = s_pendingScene;
                s_pendingScene = -1;
                LoadScene(index, true);
            }
        }

        internal static void RequestScene(int index) { s_pendingScene = index; }

        private static void LoadScene(int index, bool notify)
        {
            foreach (var go in s_objects.Where(g => g.transform.parent == null && !g.m_persistent).ToList())
                DestroyNow(go);
            ActiveSceneIndex = index;
            int first = s_objects.Count;
            s_building = true;
            try { s_scenes[index].Value(); }
            finally { s_building = false; }
            foreach (var go in s_objects.Skip(first).ToList())
                if (go.activeInHierarchy) Wake(go);
            if (!notify) return;
            Broadcast("OnLevelWasLoaded", index);
            SceneManagement.SceneManager.RaiseSceneLoaded();
        }

        private static List<Behaviour> LiveBehaviours()
        {
            return s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<Behaviour>()).ToList();
        }

        private static void Broadcast(string message, object arg)
        {
            foreach (var b in LiveBehaviours())
                if (b.gameObject.activeInHierarchy && !b.IsDead) b.Message(message, arg);
        }

        private static void Wake(GameObject go)
        {
            foreach (var b in go.m_components.OfType<Behaviour>().ToList())
            {
                if (!go.activeInHierarchy) return;
                if (!b.m_awoken) { b.m_awoken = true; b.Message("Awake", null); }
                if (!b.m_enabledCalled && go.activeInHierarchy) { b.m_enabledCalled = true; b.Message("OnEnable", null); }
            }
        }

        private static void Sleep(GameObject go)
        {
            foreach (var b in go.m_components.OfType<Behaviour>().ToList())
            {
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                if (b.m_enabledCalled) { b.m_enabledCalled = false; b.Message("OnDisable", null); }
            }
        }

        internal static void ActivityChanged(GameObject go, bool nowActive)
        {
            if (s_building || !s_objects.Contains(go)) return;
            foreach (var g in Hierarchy(go).ToList())
            {
                if (nowActive && g.activeInHierarchy) Wake(g);
                else if (!nowActive && (g == go || g.m_active)) Sleep(g);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!s_building && c is Behaviour && c.gameObject.activeInHierarchy && s_objects.Contains(c.gameObject)) Wake(c.gameObject);
        }

        internal static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var root = CloneTree(src, map);
            foreach (var c in map.Values.OfType<Component>().ToList()) Remap(c, map);
            foreach (var g in Hierarchy(root)) s_objects.Add(g);
            if (root.activeInHierarchy) ActivityChanged(root, true);
            return root;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, whereas Unity's Instantiate appends (Clone) to the
            // name of the copied root.
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, m_active = src.m_active };
            map[src] = go;
            foreach (var c in src.m_components)
            {
                var copy = c.CloneFor(go);
                map[c] = copy;
                go.Attach(copy);
            }
            foreach (var child in src.transform.m_children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.m_parent = go.transform;
                go.transform.m_children.Add(cg.transform);
            }
            return go;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only public instance fields are pointed at the copies; Unity's Instantiate also
            // remaps private fields marked SerializeField and references held inside serialized
            // nested classes.
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var value = f.GetValue(c);
                if (value is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                else if (value is IList list && !(value is Array) && list.OfType<Object>().Any())
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(item is Object io && map.TryGetValue(io, out var m) ? m : item);
                    f.SetValue(c, copy);
                }
                else if (value is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                {
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object io && map.TryGetValue(io, out var m)) copy.SetValue(m, i);
                    f.SetValue(c, copy);
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.IsDead) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                foreach (var g in all) if (g.activeInHierarchy) Sleep(g);
                foreach (var g in all)
                    foreach (var b in g.m_components.OfType<Behaviour>().ToList())
                        if (b.m_awoken) b.Message("OnDestroy", null);
                go.transform.m_parent?.m_children.Remove(go.transform);
                foreach (var g in all) { g.m_destroyed = true; s_objects.Remove(g); }
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                    if (b.m_enabledCalled) b.Message("OnDisable", null);
                    if (b.m_awoken) b.Message("OnDestroy", null);
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            Resume(c);
            if (!c.done) s_coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_coroutines) if (c.owner == (object)owner) c.done = true;
        }

        private static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            c.waitFor = c.routine.Current;
            if (c.waitFor is WaitForSeconds w) c.resumeTime = Time + w.m_seconds;
            else if (c.waitFor is WaitForEndOfFrame) c.resumeFrame = s_endOfFrame ? Frame + 1 : Frame;
            else c.resumeFrame = Frame + 1;
        }

        /// <summary>Calls a script's method of that name, of any access level, with or without the argument.</summary>
        internal static bool Invoke(MonoBehaviour b, string name, object arg, bool convertArg)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { convertArg && arg != null ? Convert.ChangeType(arg, ps[0].ParameterType) : arg };
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            var key = type.FullName + ":" + name;
            if (s_methods.TryGetValue(key, out var found)) return found;
            MethodInfo m = null;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return s_methods[key] = m;
        }
    }
}
