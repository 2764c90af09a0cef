// Part of the stand-in for Unity's engine (not available here): the player loop. It keeps the
// objects of the scene, calls Awake/OnEnable/Start/Update/LateUpdate/FixedUpdate/OnDisable/
// OnDestroy on every component that declares them, destroys objects at the end of the frame and
// switches scenes. One frame is a fixed step of game time (see Time), so runs repeat exactly.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        // While a view is being built, new GameObjects are hidden templates, not scene objects.
        internal static bool s_BuildingTemplate;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Live = new List<Component>();
        static readonly List<Component> s_PendingStart = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> s_Scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly List<AsyncOperation> s_AsyncLoads = new List<AsyncOperation>();
        static int s_DeferActivation;
        static int s_PendingLevel = -1;
        static bool s_Dirty;

        internal static int s_LoadedLevel;

        // ---- objects ----

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            int n = s_Objects.Count;
            for (int i = 0; i < n && i < s_Objects.Count; i++)
            {
                GameObject go = s_Objects[i];
                if (!go.m_Destroyed) yield return go;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // A template subtree put under a scene object becomes part of the scene.
        internal static void MoveIntoScene(GameObject go)
        {
            if (!go.m_InScene)
            {
                go.m_InScene = true;
                Register(go);
            }
            foreach (Transform c in go.m_Transform.m_Children) MoveIntoScene(c.m_GameObject);
        }

        static bool IsEnabled(Component c)
        {
            Behaviour b = c as Behaviour;
            return (object)b == null || b.m_Enabled;
        }

        // ---- components and lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type t = req.m_Type0;
                if (t != null && !t.IsAbstract && (object)go.GetComponent(t) == null) AddComponent(go, t);
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (s_DeferActivation == 0 && go.activeInHierarchy) AwakeAndEnable(c);
            return c;
        }

        internal static void Activate(GameObject go)
        {
            if (s_DeferActivation > 0) return;
            ActivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                AwakeAndEnable(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.activeInHierarchy) ActivateTree(child.m_GameObject);
            }
        }

        static void AwakeAndEnable(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is Transform) { c.m_Awoken = true; return; }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                s_Live.Add(c);
                s_PendingStart.Add(c);
                Messages.CallLifecycle(c, "Awake");
            }
            if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            if (!c.m_EnableCalled && IsEnabled(c))
            {
                c.m_EnableCalled = true;
                Messages.CallLifecycle(c, "OnEnable");
            }
        }

        // The object has left the active hierarchy: OnDisable where OnEnable ran, coroutines end.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Disable(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Deactivate(child.m_GameObject);
        }

        static void Disable(Component c)
        {
            if (c.m_EnableCalled)
            {
                c.m_EnableCalled = false;
                Messages.CallLifecycle(c, "OnDisable");
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null) Coroutines.StopAll(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.m_Awoken || b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_EnableCalled)
            {
                b.m_EnableCalled = true;
                Messages.CallLifecycle(b, "OnEnable");
            }
            else if (!b.m_Enabled && b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Messages.CallLifecycle(b, "OnDisable");
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay <= 0f) obj.m_DestroyPending = true;
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if ((object)go != null) { DestroyGameObject(go); return; }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                Disable(c);
                if (c.m_Awoken) Messages.CallLifecycle(c, "OnDestroy");
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
                s_Dirty = true;
                return;
            }
            if (obj is ScriptableObject)
            {
                Messages.CallLifecycle(obj, "OnDisable");
                Messages.CallLifecycle(obj, "OnDestroy");
            }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            Deactivate(go);
            CallOnDestroy(go);
            Transform parent = go.m_Transform.m_Parent;
            if ((object)parent != null) parent.m_Children.Remove(go.m_Transform);
            MarkDestroyed(go);
            s_Dirty = true;
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed && !(c is Transform)) Messages.CallLifecycle(c, "OnDestroy");
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) CallOnDestroy(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.m_Transform.m_Children) MarkDestroyed(child.m_GameObject);
        }

        static void ProcessDestroys()
        {
            if (s_PendingDestroy.Count == 0) return;
            float now = Time.time + 1e-5f;
            KeyValuePair<Object, float>[] pending = s_PendingDestroy.ToArray();
            s_PendingDestroy.Clear();
            foreach (KeyValuePair<Object, float> p in pending)
            {
                if (p.Value <= now) DestroyNow(p.Key);
                else if (p.Key) s_PendingDestroy.Add(p);
            }
        }

        // ---- scenes ----

        internal static void RegisterScene(int index, string name, Action build)
        {
            s_Scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        internal static void RequestLoad(int index)
        {
            if (!s_Scenes.ContainsKey(index))
            {
                Debug.LogError("Level '" + index + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingLevel = index;
        }

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            AsyncOperation op = new AsyncOperation();
            if (!s_Scenes.ContainsKey(index))
            {
                Debug.LogError("Level '" + index + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                op.m_IsDone = true;
                op.m_Progress = 1f;
                return op;
            }
            op.m_Level = index;
            // An async load here always completes after two end-of-frame passes, showing progress
            // 0.9 after the first. In Unity the timing follows the real loading work.
            op.m_FramesLeft = 2;
            s_AsyncLoads.Add(op);
            return op;
        }

        // Destroys the roots not kept by DontDestroyOnLoad, then builds the scene registered for the
        // index. The new scene's objects wake (Awake/OnEnable) only once all of them exist.
        internal static void LoadLevelNow(int index)
        {
            KeyValuePair<string, Action> scene;
            if (!s_Scenes.TryGetValue(index, out scene))
            {
                Debug.LogError("Level '" + index + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_DeferActivation++;
            try
            {
                foreach (GameObject go in new List<GameObject>(LiveObjects()))
                    if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null && !go.m_KeepOnLoad) DestroyGameObject(go);
                s_LoadedLevel = index;
                if (scene.Value != null)
                {
                    try { scene.Value(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            finally
            {
                s_DeferActivation--;
            }
            if (s_DeferActivation == 0)
            {
                foreach (GameObject go in new List<GameObject>(LiveObjects()))
                    if ((object)go.m_Transform.m_Parent == null && go.activeInHierarchy) ActivateTree(go);
            }
        }

        static void ProcessLevelLoads()
        {
            if (s_PendingLevel >= 0)
            {
                int level = s_PendingLevel;
                s_PendingLevel = -1;
                LoadLevelNow(level);
            }
            foreach (AsyncOperation op in s_AsyncLoads.ToArray())
            {
                op.m_FramesLeft--;
                if (op.m_FramesLeft > 0)
                {
                    op.m_Progress = 0.9f;
                    continue;
                }
                s_AsyncLoads.Remove(op);
                LoadLevelNow(op.m_Level);
                op.m_Progress = 1f;
                op.m_IsDone = true;
            }
        }

        // ---- the frame ----

        static void RunStarts()
        {
            for (int i = 0; i < s_PendingStart.Count; i++)
            {
                Component c = s_PendingStart[i];
                if (c.m_Destroyed)
                {
                    s_PendingStart.RemoveAt(i--);
                    continue;
                }
                if (!IsEnabled(c) || !c.m_GameObject.activeInHierarchy || GoingAway(c)) continue;
                s_PendingStart.RemoveAt(i--);
                c.m_Started = true;
                MethodInfo start = Messages.Find(c.GetType(), "Start");
                if (start == null) continue;
                System.Collections.IEnumerator routine = Messages.Call(c, start, null) as System.Collections.IEnumerator;
                if (routine != null && c is MonoBehaviour) Coroutines.Start((MonoBehaviour)c, routine, "Start");
            }
        }

        // Destroyed at the end of this frame: a component that has not started yet never will.
        static bool GoingAway(Component c)
        {
            if (c.m_DestroyPending) return true;
            for (Transform t = c.m_GameObject.m_Transform; (object)t != null; t = t.m_Parent)
                if (t.m_GameObject.m_DestroyPending) return true;
            return false;
        }

        internal static void Dispatch(string message, object value = null)
        {
            // Components are called in the order they first woke. Unity orders scripts by its
            // script execution order settings instead.
            Component[] live = s_Live.ToArray();
            foreach (Component c in live)
            {
                if (c.m_Destroyed || !c.m_Started || !IsEnabled(c)) continue;
                MethodInfo m = Messages.Find(c.GetType(), message, value != null);
                if (m == null || !c.m_GameObject.activeInHierarchy) continue;
                Messages.Call(c, m, value);
            }
        }

        /// <summary>
        /// This loop sends no rendering, GUI or application messages (OnGUI, OnApplicationPause,
        /// OnApplicationQuit...), which Unity's frame does send.
        /// </summary>
        internal static void Frame()
        {
            // A download runs in real time: while a coroutine waits on one, frames keep pace with
            // the clock, so game-time timeouts around it mean what they would on a phone.
            if (Coroutines.WaitingOnOutside()) System.Threading.Thread.Sleep((int)(Time.Step * 1000f));
            Time.BeginFrame();
            Input.BeginFrame();
            RunStarts();
            while (Time.TakeFixedStep())
            {
                Time.s_InFixedStep = true;
                try
                {
                    Dispatch("FixedUpdate");
                    try { Physics.Step(); }
                    catch (Exception e) { Debug.LogException(e); }
                    Coroutines.ResumeFixed();
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
                RunStarts();
            }
            RunStarts();
            Dispatch("Update");
            Coroutines.ResumeUpdate();
            Invokes.Run();
            Dispatch("LateUpdate");
            Coroutines.ResumeEndOfFrame();
            ProcessDestroys();
            ProcessLevelLoads();
            if (s_Dirty)
            {
                s_Dirty = false;
                s_Objects.RemoveAll(o => o.m_Destroyed);
                s_Live.RemoveAll(c => c.m_Destroyed);
            }
            Coroutines.Compact();
            PlayerPrefs.FlushIfDirty();
            Input.EndFrame();
        }
    }
}
