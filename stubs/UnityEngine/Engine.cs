// Stand-in for the Unity engine (no renderer, physics or sound device), written for this project:
// the world, the frame loop, the lifecycle messages and coroutines (Engine is what the host drives).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Engine
    {
        static List<Transform> s_Roots = new List<Transform>();
        static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<Coroutine> s_EndOfFrame = new List<Coroutine>();
        static List<Behaviour> s_PendingStart = new List<Behaviour>();
        static List<Object> s_DestroyQueue = new List<Object>();
        static List<Action> s_NextFrame = new List<Action>();
        static string s_PendingScene;
        static Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static bool s_HasPendingTouch;
        static Touch s_PendingTouch;
        static float s_PendingAxis;

        internal static TextWriter Out = Console.Out;

        internal static void WriteLine(string line)
        {
            Out.WriteLine(line);
            Out.Flush();
        }

        // ---------------------------------------------------------------- host API

        internal static void Reset()
        {
            foreach (Transform t in s_Roots)
            {
                MarkDestroyed(t);
            }
            s_Roots.Clear();
            s_Scenes.Clear();
            s_Prefabs.Clear();
            s_Coroutines.Clear();
            s_EndOfFrame.Clear();
            s_PendingStart.Clear();
            s_DestroyQueue.Clear();
            s_NextFrame.Clear();
            s_PendingScene = null;
            s_HasPendingTouch = false;
            s_PendingAxis = 0f;
            Time.Reset();
            Input.Reset();
            EventSystem.s_Current = null;
            PlayerPrefs.Reset();
            Social.Reset();
            Resources.Reset();
            Random.Reset();
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        internal static GameObject CreateRoot(string name)
        {
            GameObject go = new GameObject(name);
            AddRoot(go.m_Transform);
            return go;
        }

        internal static GameObject CreateDetached(string name)
        {
            return new GameObject(name);
        }

        internal static void SetLayer(GameObject go, int layer)
        {
            go.layer = layer;
        }

        internal static void RegisterScene(string name, Action build)
        {
            s_Scenes[name] = build;
        }

        internal static void RegisterPrefab(string path, GameObject prefab)
        {
            s_Prefabs[path] = prefab;
        }

        internal static GameObject Prefab(string path)
        {
            GameObject go;
            s_Prefabs.TryGetValue(path, out go);
            return go;
        }

        internal static void LoadScene(string name)
        {
            Action build;
            if (!s_Scenes.TryGetValue(name, out build))
            {
                WriteLine("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (Transform t in new List<Transform>(s_Roots))
            {
                DestroyNow(t.m_GameObject);
            }
            build();
        }

        internal static void RequestScene(string name)
        {
            s_PendingScene = name;
        }

        // Runs a at the start of the next frame.
        internal static void NextFrame(Action a)
        {
            s_NextFrame.Add(a);
        }

        internal static void SetTouch(TouchPhase phase, Vector2 position)
        {
            s_HasPendingTouch = true;
            s_PendingTouch = new Touch(phase, position);
            s_PendingAxis = 0f;
        }

        internal static void SetMoved(float axisX)
        {
            s_HasPendingTouch = true;
            s_PendingTouch = new Touch(TouchPhase.Moved, Input.s_MousePosition);
            s_PendingAxis = axisX;
        }

        internal static void Frame()
        {
            // input for this frame
            if (s_HasPendingTouch)
            {
                Input.Set(s_PendingTouch, s_PendingAxis);
                s_HasPendingTouch = false;
                s_PendingAxis = 0f;
            }

            List<Action> actions = s_NextFrame;
            s_NextFrame = new List<Action>();
            foreach (Action a in actions)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }

            // Start
            List<Behaviour> starts = s_PendingStart;
            s_PendingStart = new List<Behaviour>();
            foreach (Behaviour b in starts)
            {
                if (b.m_Live && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    SendMessage(b, "Start");
                }
            }

            // Update
            List<Behaviour> updates = new List<Behaviour>();
            foreach (Transform root in new List<Transform>(s_Roots))
            {
                CollectUpdates(root, updates);
            }
            foreach (Behaviour b in updates)
            {
                if (b.m_Live && !b.m_Destroyed)
                {
                    SendMessage(b, "Update");
                }
            }

            // coroutines waiting for a next frame or seconds
            foreach (Coroutine co in new List<Coroutine>(s_Coroutines))
            {
                if (co.m_Done || co.m_Frame >= Time.s_FrameCount)
                {
                    continue;
                }
                bool ready = false;
                switch (co.m_Wait)
                {
                case Coroutine.WaitFrame:
                    ready = true;
                    break;
                case Coroutine.WaitSeconds:
                    ready = Time.s_Time + 1e-5 >= co.m_Until;
                    break;
                }
                if (ready)
                {
                    Step(co);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);

            // end of frame
            List<Coroutine> ends = s_EndOfFrame;
            s_EndOfFrame = new List<Coroutine>();
            foreach (Coroutine co in ends)
            {
                if (!co.m_Done)
                {
                    Step(co);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);

            // Destroy
            while (s_DestroyQueue.Count > 0)
            {
                List<Object> queue = s_DestroyQueue;
                s_DestroyQueue = new List<Object>();
                foreach (Object o in queue)
                {
                    DestroyNow(o);
                }
            }

            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                LoadScene(scene);
            }

            Time.Advance();
            Input.Clear();
        }

        static void CollectUpdates(Transform t, List<Behaviour> list)
        {
            GameObject go = t.m_GameObject;
            if (!go.m_ActiveSelf || go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                Behaviour b = c as Behaviour;
                if ((object)b != null && b.m_Live && b.m_Started && FindMessage(b.GetType(), "Update") != null)
                {
                    list.Add(b);
                }
            }
            foreach (Transform child in t.m_Children)
            {
                CollectUpdates(child, list);
            }
        }

        internal static void Trigger(GameObject target, GameObject other)
        {
            Collider col = other.transform.GetComponent<Collider>();
            foreach (Component c in new List<Component>(target.m_Components))
            {
                MethodInfo m = FindMethod(c.GetType(), "OnTriggerEnter", 1);
                if (m != null)
                {
                    Invoke(c, m, new object[] { col });
                }
            }
        }

        internal static void Send(GameObject target, string method, string arg)
        {
            bool received = false;
            foreach (Component c in new List<Component>(target.m_Components))
            {
                MethodInfo m = null;
                if (arg != null)
                {
                    m = FindMethod(c.GetType(), method, 1);
                }
                if (m == null)
                {
                    m = FindMethod(c.GetType(), method, 0);
                }
                if (m == null)
                {
                    continue;
                }
                received = true;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    try
                    {
                        args = new object[] { Convert(arg, m.GetParameters()[0].ParameterType) };
                    }
                    catch (Exception e)
                    {
                        Report(e);
                        continue;
                    }
                }
                Invoke(c, m, args);
            }
            if (!received)
            {
                WriteLine("SendMessage " + method + " has no receiver!");
            }
        }

        static object Convert(string arg, Type type)
        {
            if (type == typeof(string))
            {
                return arg;
            }
            if (type == typeof(int))
            {
                return int.Parse(arg, CultureInfo.InvariantCulture);
            }
            if (type == typeof(float))
            {
                return float.Parse(arg, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(arg);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, arg);
            }
            if (type == typeof(List<Sprite>))
            {
                // one object, as Unity's SendMessage hands it: the words are Resources sprite paths
                List<Sprite> sprites = new List<Sprite>();
                foreach (string path in arg.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    sprites.Add((Sprite)Resources.Load(path, typeof(Sprite)));
                }
                return sprites;
            }
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        internal static string Dump(Transform root)
        {
            StringBuilder sb = new StringBuilder();
            DumpNode(root, 0, sb);
            return sb.ToString();
        }

        static void DumpNode(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.m_GameObject;
            Vector3 pos = t.position;
            sb.Append(' ', depth * 2).Append(go.name).Append(" active=").Append(go.m_ActiveSelf);
            sb.Append(" pos=(").Append(F1(pos.x)).Append(", ").Append(F1(pos.y)).Append(')');
            Vector3 scale = t.localScale;
            if (scale.x != 1f || scale.y != 1f || scale.z != 1f)
            {
                sb.Append(" scale=(").Append(F2(scale.x)).Append(", ").Append(F2(scale.y)).Append(", ").Append(F2(scale.z)).Append(')');
            }
            Text text = Find<Text>(go);
            Image image = Find<Image>(go);
            if ((object)text != null)
            {
                sb.Append(" text=\"").Append((text.text ?? "").Replace("\r", "\\r").Replace("\n", "\\n")).Append('"');
            }
            if ((object)image != null)
            {
                sb.Append(" sprite=").Append(image.sprite == null ? "null" : image.sprite.name);
            }
            Graphic g = (object)image != null ? (Graphic)image : text;
            if ((object)g != null)
            {
                sb.Append(" alpha=").Append(g.color.a.ToString("0.##", CultureInfo.InvariantCulture));
            }
            Button button = Find<Button>(go);
            if ((object)button != null)
            {
                sb.Append(" button=").Append(button.enabled);
            }
            Collider col = Find<Collider>(go);
            if ((object)col != null)
            {
                sb.Append(" collider=").Append(col.enabled);
            }
            sb.Append('\n');
            foreach (Transform child in t.m_Children)
            {
                DumpNode(child, depth + 1, sb);
            }
        }

        static string F1(float v)
        {
            double d = Math.Round((double)v, 1);
            if (d == 0)
            {
                d = 0;
            }
            return d.ToString("F1", CultureInfo.InvariantCulture);
        }

        static string F2(float v)
        {
            return v.ToString("0.0##", CultureInfo.InvariantCulture);
        }

        internal static Transform FindPath(string path)
        {
            return Find(null, path, false);
        }

        // ---------------------------------------------------------------- hierarchy

        static void AddRoot(Transform t)
        {
            s_Roots.Add(t);
            t.m_GameObject.m_InScene = true;
        }

        // The scene roots in order (a copy).
        internal static Transform[] Roots()
        {
            return s_Roots.ToArray();
        }

        internal static List<Transform> RootTransforms(Transform t)
        {
            if (t.m_GameObject.m_InScene)
            {
                return s_Roots;
            }
            return new List<Transform> { t };
        }

        internal static Transform CreateChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.m_Transform.m_Parent = parent;
            parent.m_Children.Add(go.m_Transform);
            return go.m_Transform;
        }

        // Transform.Find: '/'-separated; a leading '/' starts at the scene roots. create: make what is missing.
        internal static Transform Find(Transform from, string path, bool create)
        {
            Transform cur = from;
            if ((object)from == null || path.StartsWith("/"))
            {
                cur = null;
            }
            foreach (string seg in path.Split('/'))
            {
                if (seg.Length == 0)
                {
                    continue;
                }
                List<Transform> list = (object)cur == null ? s_Roots : cur.m_Children;
                Transform next = null;
                foreach (Transform t in list)
                {
                    if (t.m_GameObject.name == seg)
                    {
                        next = t;
                        break;
                    }
                }
                if ((object)next == null)
                {
                    if (!create)
                    {
                        return null;
                    }
                    if ((object)cur == null)
                    {
                        next = CreateRoot(seg).m_Transform;
                    }
                    else
                    {
                        next = CreateChild(cur, seg);
                    }
                }
                cur = next;
            }
            return cur;
        }

        internal static void SetParent(Transform t, Transform p)
        {
            if (ReferenceEquals(t.m_Parent, p) && ((object)p != null || t.m_GameObject.m_InScene))
            {
                return;
            }
            GameObject go = t.m_GameObject;
            Vector3 wp = t.position;
            Quaternion wr = t.rotation;
            Vector3 ws = t.lossyScale;
            bool was = go.activeInHierarchy;
            Detach(t);
            t.m_Parent = p;
            if ((object)p == null)
            {
                AddRoot(t);
            }
            else
            {
                p.m_Children.Add(t);
            }
            t.position = wp;
            t.rotation = wr;
            t.m_LocalScale = (object)p == null ? ws : Transform.Divide(ws, p.lossyScale);
            ActivationChanged(go, was);
        }

        static void Detach(Transform t)
        {
            if ((object)t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
            else if (t.m_GameObject.m_InScene)
            {
                s_Roots.Remove(t);
                t.m_GameObject.m_InScene = false;
            }
        }

        // ---------------------------------------------------------------- components and lifecycle

        static readonly Type[] s_EngineComponents =
        {
            typeof(Image), typeof(Text), typeof(Button), typeof(InputField), typeof(ScrollRect), typeof(Collider), typeof(AudioSource)
        };

        internal static T Find<T>(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        internal static T GetComponent<T>(GameObject go)
        {
            T found = Find<T>(go);
            if (found != null)
            {
                return found;
            }
            // A missing built-in component in this list is created and attached on request, so
            // these lookups never give null. Unity's GetComponent returns null when the component
            // is absent.
            if (Array.IndexOf(s_EngineComponents, typeof(T)) >= 0)
            {
                return (T)(object)AddComponent(go, typeof(T));
            }
            return default(T);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
            Attach(go, c);
            if (go.activeInHierarchy)
            {
                Wake(c);
            }
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
        }

        static void Wake(Component c)
        {
            if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                SendMessage(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if ((object)b != null && b.m_Enabled && !b.m_Live && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                Enable(b);
            }
        }

        static void Enable(Behaviour b)
        {
            b.m_Live = true;
            if (!b.m_Started)
            {
                s_PendingStart.Add(b);
            }
            SendMessage(b, "OnEnable");
        }

        static void Disable(Behaviour b)
        {
            b.m_Live = false;
            SendMessage(b, "OnDisable");
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value)
            {
                return;
            }
            b.m_Enabled = value;
            if (value)
            {
                if (b.m_Awoken && !b.m_Live && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                {
                    Enable(b);
                }
            }
            else if (b.m_Live)
            {
                Disable(b);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value)
            {
                return;
            }
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            ActivationChanged(go, was);
        }

        static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now)
            {
                return;
            }
            if (now)
            {
                Activate(go.m_Transform);
            }
            else
            {
                Deactivate(go.m_Transform);
            }
        }

        // Awake/OnEnable for the subtree that became active in hierarchy, parent first.
        static void Activate(Transform t)
        {
            GameObject go = t.m_GameObject;
            foreach (Component c in new List<Component>(go.m_Components))
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                Wake(c);
            }
            foreach (Transform child in new List<Transform>(t.m_Children))
            {
                if (ReferenceEquals(child.m_Parent, t) && child.m_GameObject.activeInHierarchy)
                {
                    Activate(child);
                }
            }
        }

        // OnDisable and coroutine stop for the subtree that stopped being active in hierarchy.
        static void Deactivate(Transform t)
        {
            GameObject go = t.m_GameObject;
            StopCoroutines(go);
            foreach (Component c in new List<Component>(go.m_Components))
            {
                Behaviour b = c as Behaviour;
                if ((object)b != null && b.m_Live)
                {
                    Disable(b);
                }
            }
            foreach (Transform child in new List<Transform>(t.m_Children))
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Deactivate(child);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if ((object)obj != null)
            {
                s_DestroyQueue.Add(obj);
            }
        }

        /// <summary>
        /// Nothing destroyed here receives OnDestroy, only OnDisable for live behaviours. Unity
        /// sends OnDestroy to the scripts of a destroyed object that had been active.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go.m_Transform);
                }
                Detach(go.m_Transform);
                MarkDestroyed(go.m_Transform);
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                if (c is Transform)
                {
                    // Destroying a Transform on its own is ignored without any message. Unity
                    // refuses it and logs an error.
                    return;
                }
                Behaviour b = c as Behaviour;
                if ((object)b != null && b.m_Live)
                {
                    Disable(b);
                }
                StopCoroutines(c);
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
                return;
            }
            obj.m_Destroyed = true;
        }

        static void MarkDestroyed(Transform t)
        {
            GameObject go = t.m_GameObject;
            StopCoroutines(go);
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                Behaviour b = c as Behaviour;
                if ((object)b != null)
                {
                    b.m_Live = false;
                }
            }
            foreach (Transform child in t.m_Children)
            {
                MarkDestroyed(child);
            }
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject;
            Component comp = original as Component;
            if ((object)comp != null)
            {
                src = comp.m_GameObject;
            }
            if ((object)src == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject clone = CloneTree(src);
            clone.name = src.name + "(Clone)";
            clone.m_Transform.m_Parent = null;
            AddRoot(clone.m_Transform);
            if (clone.activeInHierarchy)
            {
                Activate(clone.m_Transform);
            }
            if ((object)comp == null)
            {
                return clone;
            }
            return clone.m_Components[src.m_Components.IndexOf(comp)];
        }

        static GameObject CloneTree(GameObject src)
        {
            GameObject go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            RectTransform st = src.m_Transform;
            RectTransform t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            t.m_SizeDelta = st.m_SizeDelta;
            t.m_AnchorMin = st.m_AnchorMin;
            t.m_AnchorMax = st.m_AnchorMax;
            t.m_Pivot = st.m_Pivot;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Type type = c.GetType();
                if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
                {
                    Attach(go, c.CopyFor(go));
                }
                else
                {
                    // Game scripts are not copied field by field: each clone gets a freshly
                    // constructed instance, so its values start over from the constructor and
                    // field initialisers. Unity's Instantiate copies serialised fields.
                    try
                    {
                        Attach(go, (Component)Activator.CreateInstance(type, true));
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject cc = CloneTree(child.m_GameObject);
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        // ---------------------------------------------------------------- messages and exceptions

        static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> map;
            if (!s_Messages.TryGetValue(type, out map))
            {
                map = new Dictionary<string, MethodInfo>();
                s_Messages[type] = map;
            }
            MethodInfo m;
            if (!map.TryGetValue(name, out m))
            {
                m = FindMethod(type, name, 0);
                map[name] = m;
            }
            return m;
        }

        static void SendMessage(Component c, string name)
        {
            if (!(c is MonoBehaviour))
            {
                return;
            }
            MethodInfo m = FindMessage(c.GetType(), name);
            if (m != null)
            {
                Invoke(c, m, null);
            }
        }

        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(c, args);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        // One line: [exception] Type: message at Class.Method (the innermost frame of the project's code).
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            System.Diagnostics.StackFrame[] frames = new System.Diagnostics.StackTrace(e, true).GetFrames();
            System.Diagnostics.StackFrame pick = null;
            foreach (System.Diagnostics.StackFrame f in frames)
            {
                if (IsProject(f))
                {
                    pick = f;
                    break;
                }
            }
            if (pick == null && frames.Length > 0)
            {
                pick = frames[0];
            }
            string where = "?";
            if (pick != null && pick.GetMethod() != null)
            {
                where = MethodName(pick.GetMethod());
            }
            // Only the exception type, message and one frame are printed. Unity's log carries the
            // full stack trace.
            WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " at " + where);
        }

        static bool IsProject(System.Diagnostics.StackFrame f)
        {
            MethodBase m = f.GetMethod();
            if (m == null || m.DeclaringType == null || m.DeclaringType.Assembly != typeof(Engine).Assembly)
            {
                return false;
            }
            Type outer = m.DeclaringType;
            while (outer.DeclaringType != null)
            {
                outer = outer.DeclaringType;
            }
            string ns = outer.Namespace ?? "";
            if (ns.StartsWith("UnityEngine") || ns.StartsWith("MyNet") || ns.StartsWith("cn.sharesdk"))
            {
                return false;
            }
            string file = f.GetFileName();
            if (file != null)
            {
                file = file.Replace('\\', '/');
                if (file.Contains("/stubs/"))
                {
                    return false;
                }
            }
            return true;
        }

        static string MethodName(MethodBase m)
        {
            Type type = m.DeclaringType;
            string method = m.Name;
            // compiler-made types (iterators, lambdas): report the method that holds them
            while (type != null && type.Name.StartsWith("<") && type.DeclaringType != null)
            {
                string inner = Between(type.Name);
                if (inner.Length > 0)
                {
                    method = inner;
                }
                type = type.DeclaringType;
            }
            if (method.StartsWith("<"))
            {
                method = Between(method);
            }
            return (type == null ? "" : type.Name) + "." + method;
        }

        static string Between(string s)
        {
            int end = s.IndexOf('>');
            return end > 1 ? s.Substring(1, end - 1) : "";
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.m_GameObject.activeInHierarchy)
            {
                WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, name);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                WriteLine("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!owner.m_GameObject.activeInHierarchy)
            {
                return StartCoroutine(owner, null, methodName);
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(owner, null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
            return StartCoroutine(owner, routine, methodName);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, owner) && co.m_Name == methodName)
                {
                    co.m_Done = true;
                }
            }
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner.m_GameObject, go))
                {
                    co.m_Done = true;
                }
            }
        }

        static void StopCoroutines(Component c)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, c))
                {
                    co.m_Done = true;
                }
            }
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.m_Frame = Time.s_FrameCount;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                WaitForSeconds seconds = y as WaitForSeconds;
                if ((object)seconds != null)
                {
                    co.m_Wait = Coroutine.WaitSeconds;
                    co.m_Until = Time.s_Time + seconds.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    co.m_Wait = Coroutine.WaitEnd;
                    s_EndOfFrame.Add(co);
                    return;
                }
                // Any other yielded value, including a Coroutine returned by StartCoroutine,
                // simply resumes on the next frame. In Unity, a routine that yields a Coroutine
                // waits until that coroutine has finished.
                co.m_Wait = Coroutine.WaitFrame;
                return;
            }
        }
    }

    public class YieldInstruction
    {
        internal YieldInstruction()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal const int WaitFrame = 0;
        internal const int WaitSeconds = 1;
        internal const int WaitEnd = 2;

        internal MonoBehaviour m_Owner;
        internal string m_Name;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_Wait;
        internal int m_Frame;
        internal double m_Until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            m_Owner = owner;
            m_Name = name;
            m_Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame()
        {
        }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame is a fixed 1/60 s, scaled by timeScale, whatever the real elapsed time.
        /// Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        internal const float FrameTime = 1f / 60f;
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static int s_FrameCount;

        public static float deltaTime
        {
            get { return FrameTime * timeScale; }
        }

        public static float timeScale { internal get; set; } = 1f;

        internal static void Advance()
        {
            s_Time += deltaTime;
            s_UnscaledTime += FrameTime;
            s_FrameCount++;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FrameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Engine.WriteLine(message == null ? "Null" : message.ToString());
        }
    }

    public static class Screen
    {
        public static int width
        {
            // The screen is fixed at 750 by 1334. Unity reports the real window or display size.
            get { return 750; }
        }

        public static int height
        {
            get { return 1334; }
        }
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public static class Application
    {
        /// <summary>
        /// The value is only stored: the frame loop ignores it and keeps its fixed 1/60 s step.
        /// </summary>
        public static int targetFrameRate { internal get; set; }

        public static string persistentDataPath
        {
            get
            {
                // The path comes from the PERSISTENT_DATA_PATH environment variable, or else a
                // persistent folder under the working directory, and the folder is created on each
                // read. Unity picks a fixed per-platform folder.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.GetFullPath("persistent");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // The language is read from the LANG environment variable: a value beginning with
                // zh gives ChineseSimplified, and anything else, unset included, gives English.
                // Unity asks the operating system.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }
    }

    public static class Random
    {
        /// <summary>
        /// The generator has a fixed seed of 0, renewed on Reset, so every run draws the same
        /// sequence. Unity seeds its generator differently on each start.
        /// </summary>
        static System.Random s_Random = new System.Random(0);

        // Unity's float Range includes both ends.
        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        internal static void Reset()
        {
            s_Random = new System.Random(0);
        }
    }
}
