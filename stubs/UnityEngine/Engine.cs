// Stand-in for the game engine's player loop, scene loading, asset loading, the touch screen
// (typed input) and the renderer (a printed tree). The start (host/) and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool building;
        internal static List<GameObject> created = new List<GameObject>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
        static string pendingScene;
        static Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame;
        public static string resourceRoot = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
        public static bool quitRequested;
        public static float time, deltaTime;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Registers "Prefab/name"; the builder runs once, on the first load.</summary>
        public static void RegisterPrefab(string name, Func<GameObject> build)
        {
            prefabs["Prefab/" + name] = build;
        }

        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded.");
                return;
            }
            pendingScene = name;
        }

        /// <summary>Loads a scene at once, as the first scene of a run.</summary>
        public static void StartScene(string name)
        {
            BuildScene(name);
        }

        // The whole tree is built first and woken after, as a scene file is loaded.
        static void BuildScene(string name)
        {
            building = true;
            created.Clear();
            scenes[name]();
            building = false;
            foreach (GameObject go in created.ToArray())
            {
                if (go.transform.parent != null) continue;
                Activate(go);
                roots.Add(go);
                Refresh(go);
            }
        }

        /// <summary>One frame: a scene loaded in the last one, Start, Update, coroutines, OnGUI, destruction.</summary>
        public static void Step()
        {
            double now = clock.Elapsed.TotalSeconds;
            deltaTime = (float)(now - lastFrame);
            lastFrame = now;
            time = (float)now;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject root in roots.ToArray())
                {
                    if (!root.persistent) DestroyNow(root);
                }
                BuildScene(scene);
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.awoken && Live(b))
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Live(b)) b.Call("Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            // Only Start, Update and OnGUI are called here. Unlike Unity, LateUpdate and
            // FixedUpdate never run, and OnGUI runs once per frame rather than once per GUI event.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Live(b)) b.Call("OnGUI");
            }
            keysDown.Clear();
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitingOn is WWW) return ((WWW)c.waitingOn).isDone;
            return time >= c.resumeAt;
        }

        internal static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.waitingOn = c.routine.Current;
            WaitForSeconds w = c.waitingOn as WaitForSeconds;
            // Any yielded value other than a WWW or a WaitForSeconds resumes on the next frame,
            // including a yielded Coroutine. Unity makes a yielded Coroutine wait until that
            // coroutine has finished.
            c.resumeAt = w == null ? time : time + w.seconds;
        }

        // Fires Awake / OnEnable / OnDisable where an object's active state in the hierarchy changed.
        internal static void Refresh(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now != go.wasActive)
            {
                go.wasActive = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (now) Wake(c);
                    else Sleep(c as MonoBehaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                b.Call("Awake");
            }
            if (b.enabled && !b.enabledCalled && b.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                b.Call("OnEnable");
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (b == null) return;
            b.StopAllCoroutines();
            if (b.enabledCalled)
            {
                b.enabledCalled = false;
                b.Call("OnDisable");
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                Sleep(c as MonoBehaviour);
                if (c is MonoBehaviour) ((MonoBehaviour)c).Call("OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.Remove(c as MonoBehaviour);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                if (go.wasActive) Sleep((MonoBehaviour)c);
                ((MonoBehaviour)c).Call("OnDestroy");
                behaviours.Remove((MonoBehaviour)c);
            }
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            Transform p = go.transform.parent;
            if (p != null) p.children.Remove(go.transform);
            roots.Remove(go);
        }

        internal static GameObject Clone(GameObject original)
        {
            bool outer = building;
            building = true;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            building = outer;
            if (!outer)
            {
                created.Clear();
                Activate(copy);
                roots.Add(copy);
                Refresh(copy);
            }
            return copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.activeSelf_ = src.activeSelf_;
            map[src] = dst;
            foreach (Component c in src.components)
            {
                map[c] = c is Transform ? dst.transform : dst.AddComponent(c.GetType());
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(dst.transform);
            }
            return dst;
        }

        static void Activate(GameObject go)
        {
            go.asset = false;
            go.wasActive = false;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children) Activate(child.gameObject);
        }

        // Copies what the engine would serialize: public fields and [SerializeField] ones, with
        // references inside the copied tree pointing at their copies.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (f.Name == "gameObject") continue;
                    object v = f.GetValue(src);
                    Type ft = f.FieldType;
                    if (v == null) continue;
                    // Only these field types are copied: value types, strings, Object references,
                    // UnityEvents, and arrays or generic lists of Objects. An int array, a List of
                    // strings or a plain serializable class field keeps what the new component's
                    // constructor gave it, whereas Unity copies every serialized field.
                    if (ft.IsPrimitive || ft.IsEnum || ft.IsValueType || ft == typeof(string)) f.SetValue(dst, v);
                    else if (v is Object) f.SetValue(dst, MapRef((Object)v, map));
                    else if (v is UnityEventBase) f.SetValue(dst, ((UnityEventBase)v).CopyPersistent(o => MapRef(o, map)));
                    else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        Array a = (Array)v;
                        Array b = Array.CreateInstance(ft.GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) b.SetValue(MapRef((Object)a.GetValue(i), map), i);
                        f.SetValue(dst, b);
                    }
                    else if (v is IList && ft.IsGenericType && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
                    {
                        IList b = (IList)Activator.CreateInstance(ft);
                        foreach (object o in (IList)v) b.Add(MapRef((Object)o, map));
                        f.SetValue(dst, b);
                    }
                }
            }
        }

        static Object MapRef(Object o, Dictionary<Object, Object> map)
        {
            Object m;
            return (object)o != null && map.TryGetValue(o, out m) ? m : o;
        }

        internal static Object LoadResource(string path, Type type)
        {
            Func<GameObject> build;
            if (prefabs.TryGetValue(path, out build))
            {
                GameObject asset;
                if (!assets.TryGetValue(path, out asset))
                {
                    bool outer = building;
                    building = true;
                    asset = build();
                    building = outer;
                    if (!outer) created.Clear();
                    assets[path] = asset;
                }
                // Asking for a component type on a prefab gives null here, whereas Unity's
                // Resources.Load returns that component from the prefab's root object.
                return type.IsAssignableFrom(typeof(GameObject)) ? asset : null;
            }
            string dir = Path.Combine(resourceRoot, Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string found = Directory.GetFiles(dir, file + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file);
            if (found == null) return null;
            string ext = Path.GetExtension(found).ToLowerInvariant();
            Object result;
            // The file's contents are never read: a sound file gives an empty AudioClip, and any
            // other file gives an empty Sprite or an 8 by 8 Texture2D. Unity's Resources.Load
            // loads the asset's real data.
            if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") result = new AudioClip();
            else if (type == typeof(Sprite)) result = new Sprite();
            else result = new Texture2D(8, 8);
            result.name = file;
            return type.IsInstanceOfType(result) ? result : null;
        }

        // ---- the touch screen: typed input ----

        static IEnumerable<GameObject> Active()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Collect(root.transform, all);
            return all;
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            if (!t.gameObject.activeInHierarchy) return;
            all.Add(t.gameObject);
            foreach (Transform c in t.children) Collect(c, all);
        }

        /// <summary>Presses the active button of that name that lies on top (the last drawn).</summary>
        public static bool Click(string name, string arg = null)
        {
            GameObject go = Active().LastOrDefault(g => g.name == name && g.GetComponent<Button>() != null);
            if (go == null) return false;
            go.GetComponent<Button>().onClick.Invoke(arg);
            return true;
        }

        /// <summary>Types into an input field: the Text on that object or the first one under it.</summary>
        public static bool Type(string name, string text)
        {
            GameObject go = Active().LastOrDefault(g => g.name == name);
            if (go == null) return false;
            Text t = go.GetComponent<Text>() ?? Active().Where(g => IsUnder(g.transform, go.transform)).Select(g => g.GetComponent<Text>()).FirstOrDefault(x => x != null);
            if (t == null) return false;
            t.text = text;
            return true;
        }

        static bool IsUnder(Transform t, Transform parent)
        {
            for (Transform p = t; p != null; p = p.parent)
            {
                if (p == parent) return true;
            }
            return false;
        }

        public static bool Slide(string name, float value)
        {
            GameObject go = Active().LastOrDefault(g => g.name == name && g.GetComponent<Slider>() != null);
            if (go == null) return false;
            go.GetComponent<Slider>().value = value;
            return true;
        }

        public static void KeyDown(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>Finds an object by a path of names or child indices separated by '/'.</summary>
        public static GameObject FindPath(string path)
        {
            Transform t = null;
            foreach (string part in path.Split('/'))
            {
                List<Transform> list = t == null ? roots.Where(r => r.activeInHierarchy).Select(r => r.transform).ToList() : t.children;
                int index;
                t = int.TryParse(part, out index) ? (index < list.Count ? list[index] : null) : list.LastOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t.gameObject;
        }

        /// <summary>Sends a pointer event ("enter", "down" or "up") to the object and up its parents.</summary>
        public static bool Pointer(string kind, string path)
        {
            GameObject go = FindPath(path);
            if (go == null || !go.activeInHierarchy) return false;
            PointerEventData data = new PointerEventData();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (kind == "enter" && c is IPointerEnterHandler) ((IPointerEnterHandler)c).OnPointerEnter(data);
                    else if (kind == "down" && c is IPointerDownHandler) ((IPointerDownHandler)c).OnPointerDown(data);
                    else if (kind == "up" && c is IPointerUpHandler) ((IPointerUpHandler)c).OnPointerUp(data);
                    else continue;
                    return true;
                }
            }
            return false;
        }

        // ---- the renderer: the active tree as text ----

        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in roots.ToArray()) Show(root.transform, 0, sb);
            return sb.ToString();
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            Text text = go.GetComponent<Text>();
            if (text != null) sb.Append(" \"").Append(text.text).Append('"');
            Image image = go.GetComponent<Image>();
            if (image != null && image.sprite != null) sb.Append(" <").Append(image.sprite.name).Append('>');
            Slider slider = go.GetComponent<Slider>();
            if (slider != null) sb.Append(" =").Append(slider.value);
            if (go.GetComponent<Button>() != null) sb.Append(" [b]");
            if (t.localPosition.x != 0 || t.localPosition.y != 0) sb.Append(" @").Append(t.localPosition.x).Append(',').Append(t.localPosition.y);
            sb.Append('\n');
            foreach (Transform c in t.children) Show(c, depth + 1, sb);
        }
    }
}
