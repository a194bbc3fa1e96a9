// Part of the stand-in for the Unity engine: the frame loop and the scene, driven by the Player and by tests.
//
// Each RunFrame(): a pending level load is done; Time advances (deltaTime = FrameDeltaTime);
// Start runs for scripts not started yet; Update; due invokes; coroutines
// (null, WaitForSeconds, WWW, AsyncOperation, nested); LateUpdate; WaitForEndOfFrame coroutines; due destroys
// (OnDisable, OnDestroy); a requested quit (OnApplicationQuit). Script exceptions are logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene's objects, scripts, pending invokes, coroutines and delayed destroys in
    /// static lists, which each frame steps through in turn; the per-frame passes go over copies,
    /// so scripts may add or remove entries meanwhile. A script gets Awake once and OnEnable each
    /// time it becomes enabled on an active object; while a scene builder runs, scripts not yet
    /// awoken are held back and are activated from the roots once the builder returns. Destroying
    /// an object sends OnDisable to every script in its tree, then OnDestroy to the awoken ones,
    /// cancels their invokes and coroutines, and then marks the whole tree destroyed. FindType
    /// caches each name and base type it finds.
    /// </summary>
    public static class EngineLoop
    {
        private class InvokeEntry
        {
            public MonoBehaviour m_target;
            public string m_strMethod;
            public float m_fDueTime;
            public float m_fRepeatRate;
            public bool m_bCancelled;
        }

        private class DestroyEntry
        {
            public Object m_obj;
            public float m_fDueTime;
        }

        private class SceneEntry
        {
            public string m_strName;
            public Action m_build;
        }

        // Game time a frame lasts.
        public static float FrameDeltaTime = 1f / 30f;

        [ThreadStatic]
        internal static int s_iAssetBuildDepth;

        private static List<GameObject> s_lisObjects = new List<GameObject>();
        private static List<MonoBehaviour> s_lisBehaviours = new List<MonoBehaviour>();
        private static List<InvokeEntry> s_lisInvokes = new List<InvokeEntry>();
        private static List<Coroutine> s_lisCoroutines = new List<Coroutine>();
        private static List<DestroyEntry> s_lisDestroys = new List<DestroyEntry>();
        private static List<SceneEntry> s_lisScenes = new List<SceneEntry>();
        private static string s_strPendingLevel;
        private static bool s_bQuitRequested;
        private static bool s_bQuitCancelled;
        private static bool s_bHasQuit;
        private static bool s_bBuildingScene;

        // True once Application.Quit went through (the Player stops its loop).
        public static bool HasQuit
        {
            get { return s_bHasQuit; }
        }

        // ---- scenes ----

        // Registers the builder of a scene: it creates the scene's root objects (the engine's .unity file).
        public static void RegisterScene(string name, Action build)
        {
            foreach (SceneEntry e in s_lisScenes)
            {
                if (e.m_strName == name)
                {
                    e.m_build = build;
                    return;
                }
            }
            SceneEntry entry = new SceneEntry();
            entry.m_strName = name;
            entry.m_build = build;
            s_lisScenes.Add(entry);
        }

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < s_lisScenes.Count; i++)
            {
                if (s_lisScenes[i].m_strName == name)
                {
                    return i;
                }
            }
            return -1;
        }

        internal static bool IsLoadingLevel
        {
            get { return s_strPendingLevel != null; }
        }

        // Application.LoadLevel: the load happens at the start of the next frame.
        internal static void RequestLoadLevel(string name)
        {
            if (SceneIndex(name) < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_strPendingLevel = name;
        }

        // Loads a scene at once: destroys the scene's objects,
        // builds the registered scene (scripts added by the builder get Awake/OnEnable once it returns, so the
        // builder may set their fields first, as the editor would), then sends OnLevelWasLoaded.
        public static void LoadSceneNow(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            s_strPendingLevel = null;
            foreach (GameObject go in s_lisObjects.ToArray())
            {
                if (!go.m_bDestroyed && go.m_transform.m_parent == null)
                {
                    DestroyNow(go);
                }
            }
            Application.s_strLoadedLevelName = name;
            Application.s_iLoadedLevel = index;
            // as when Unity loads a scene file: every object is made and its fields set first, then Awake/OnEnable run
            s_bBuildingScene = true;
            try
            {
                s_lisScenes[index].m_build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_bBuildingScene = false;
            }
            foreach (GameObject go in s_lisObjects.ToArray())
            {
                if (!go.m_bDestroyed && go.m_transform.m_parent == null && go.activeInHierarchy)
                {
                    ActivateTree(go);
                }
            }
            foreach (MonoBehaviour mb in s_lisBehaviours.ToArray())
            {
                if (!mb.m_bDestroyed && mb.m_gameObject.activeInHierarchy)
                {
                    ScriptMessages.Call(mb, "OnLevelWasLoaded", index);
                }
            }
        }

        // ---- the frame ----

        public static void RunFrame()
        {
            if (s_strPendingLevel != null)
            {
                LoadSceneNow(s_strPendingLevel);
            }
            // Every frame advances game time by the same FrameDeltaTime, however long it really
            // took, unlike Unity, where deltaTime follows the real time of the frame.
            Time.AdvanceFrame(FrameDeltaTime);
            Input.BeginFrame();

            RunStarts();

            CallOnScripts("Update");
            RunInvokes();
            RunCoroutines(false);
            RunStarts();
            CallOnScripts("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            if (s_bQuitRequested)
            {
                DoQuit();
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !s_bHasQuit; i++)
            {
                RunFrame();
            }
        }

        // Runs frames until the condition holds (checked before each frame); true if it did within maxFrames.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                if (s_bHasQuit)
                {
                    return false;
                }
                RunFrame();
            }
            return condition();
        }

        // Runs frames until the condition holds or the real time (seconds) is over; for waits on servers.
        public static bool RunUntilRealtime(Func<bool> condition, float seconds)
        {
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < seconds)
            {
                if (condition())
                {
                    return true;
                }
                if (s_bHasQuit)
                {
                    return false;
                }
                RunFrame();
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        // Destroys every object, cancels invokes and coroutines, forgets the
        // loaded level and the quit flag, resets Time and the PlayerPrefs cache. Registered scenes stay.
        public static void Reset()
        {
            DestroyAll();
            s_lisObjects.Clear();
            s_lisBehaviours.Clear();
            s_lisInvokes.Clear();
            s_lisCoroutines.Clear();
            s_lisDestroys.Clear();
            s_strPendingLevel = null;
            s_bQuitRequested = false;
            s_bQuitCancelled = false;
            s_bHasQuit = false;
            Application.s_strLoadedLevelName = "";
            Application.s_iLoadedLevel = -1;
            Time.ResetTime();
            PlayerPrefs.ForgetCache();
            Input.Reset();
        }

        // Forgets the registered scenes too.
        public static void ClearScenes()
        {
            s_lisScenes.Clear();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_lisBehaviours.ToArray())
            {
                if (!mb.m_bStarted && mb.m_bAwoken && !mb.m_bDestroyed && mb.m_bEnabled && mb.m_gameObject.activeInHierarchy)
                {
                    mb.m_bStarted = true;
                    object result;
                    ScriptMessages.Call(mb, "Start", null, out result);
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null && !mb.m_bDestroyed)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        private static void CallOnScripts(string method)
        {
            foreach (MonoBehaviour mb in s_lisBehaviours.ToArray())
            {
                if (mb.m_bStarted && !mb.m_bDestroyed && mb.m_bEnabled && mb.m_gameObject.activeInHierarchy)
                {
                    ScriptMessages.Call(mb, method);
                }
            }
        }

        // ---- object registry ----

        internal static void RegisterGameObject(GameObject go)
        {
            s_lisObjects.Add(go);
        }

        internal static void RegisterBehaviour(MonoBehaviour mb)
        {
            s_lisBehaviours.Add(mb);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_lisObjects.ToArray())
            {
                if (!go.m_bDestroyed)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> SceneBehaviours()
        {
            foreach (MonoBehaviour mb in s_lisBehaviours.ToArray())
            {
                if (!mb.m_bDestroyed)
                {
                    yield return mb;
                }
            }
        }

        // GameObject.Find: a name, or a path "a/b/c" from a root ("/a/b" names a root), among active objects.
        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.IndexOf('/') >= 0)
            {
                bool bFromRoot = name[0] == '/';
                string strPath = name.TrimStart('/');
                int iSlash = strPath.IndexOf('/');
                string strFirst = iSlash < 0 ? strPath : strPath.Substring(0, iSlash);
                string strRest = iSlash < 0 ? "" : strPath.Substring(iSlash + 1);
                foreach (GameObject go in SceneObjects())
                {
                    if (go.name != strFirst || (bFromRoot && go.m_transform.m_parent != null))
                    {
                        continue;
                    }
                    Transform t = strRest.Length == 0 ? go.m_transform : go.m_transform.Find(strRest);
                    if (t != null && t.m_gameObject.activeInHierarchy)
                    {
                        return t.m_gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        // ---- activation ----

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb.m_bDestroyed || (s_bBuildingScene && !mb.m_bAwoken))
            {
                return;
            }
            if (!mb.m_bAwoken)
            {
                mb.m_bAwoken = true;
                ScriptMessages.Call(mb, "Awake");
            }
            if (!mb.m_bDestroyed && mb.m_bEnabled && !mb.m_bEnableCalled && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_bEnableCalled = true;
                ScriptMessages.Call(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.m_bEnableCalled)
            {
                mb.m_bEnableCalled = false;
                ScriptMessages.Call(mb, "OnDisable");
            }
        }

        // An object became active: Awake and OnEnable for the scripts of it and its active children.
        internal static void ActivateTree(GameObject root)
        {
            foreach (Transform t in root.m_transform.AllInTree())
            {
                GameObject go = t.m_gameObject;
                if (go.m_bDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_lisComponents.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && go.activeInHierarchy)
                    {
                        AwakeAndEnable(mb);
                    }
                }
            }
        }

        // An object became inactive: OnDisable for its enabled scripts, their coroutines stop.
        internal static void DeactivateTree(GameObject root)
        {
            foreach (Transform t in root.m_transform.AllInTree())
            {
                foreach (Component c in t.m_gameObject.m_lisComponents.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_bDestroyed)
                    {
                        Disable(mb);
                        StopCoroutines(mb, null, null);
                    }
                }
            }
        }

        internal static void OnEnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_bDestroyed || mb.m_gameObject == null || !mb.m_gameObject.activeInHierarchy || !mb.m_bAwoken)
            {
                return;
            }
            if (mb.m_bEnabled)
            {
                AwakeAndEnable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        internal static void OnParentChanged(GameObject go, bool wasActive)
        {
            if (go.m_bIsAsset)
            {
                return;
            }
            bool bActive = go.activeInHierarchy;
            if (bActive && !wasActive)
            {
                ActivateTree(go);
            }
            else if (!bActive && wasActive)
            {
                DeactivateTree(go);
            }
        }

        // Awake/OnEnable for a tree made by Instantiate, once all its fields are set.
        internal static void StartTree(GameObject root)
        {
            if (root.activeInHierarchy)
            {
                ActivateTree(root);
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeatRate)
        {
            if (ScriptMessages.FindMethod(target.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            InvokeEntry e = new InvokeEntry();
            e.m_target = target;
            e.m_strMethod = method;
            e.m_fDueTime = Time.time + Math.Max(0f, time);
            e.m_fRepeatRate = repeatRate;
            s_lisInvokes.Add(e);
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in s_lisInvokes)
            {
                if (ReferenceEquals(e.m_target, target) && (method == null || e.m_strMethod == method))
                {
                    e.m_bCancelled = true;
                }
            }
            s_lisInvokes.RemoveAll(e => e.m_bCancelled);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_lisInvokes.ToArray())
            {
                if (e.m_bCancelled || e.m_fDueTime > Time.time)
                {
                    continue;
                }
                if (e.m_target.m_bDestroyed)
                {
                    e.m_bCancelled = true;
                    continue;
                }
                if (e.m_fRepeatRate < 0f)
                {
                    e.m_bCancelled = true;
                }
                else
                {
                    e.m_fDueTime += Math.Max(e.m_fRepeatRate, 0f);
                    if (e.m_fDueTime <= Time.time)
                    {
                        e.m_fDueTime = Time.time + Math.Max(e.m_fRepeatRate, Time.deltaTime);
                    }
                }
                ScriptMessages.Call(e.m_target, e.m_strMethod);
            }
            s_lisInvokes.RemoveAll(x => x.m_bCancelled);
        }

        // ---- coroutines ----

        internal static void AddCoroutine(Coroutine co)
        {
            s_lisCoroutines.Add(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method, IEnumerator routine)
        {
            foreach (Coroutine co in s_lisCoroutines)
            {
                if (!ReferenceEquals(co.m_owner, owner))
                {
                    continue;
                }
                if (method != null && co.m_strMethodName != method)
                {
                    continue;
                }
                if (routine != null && !co.m_stkRoutines.Contains(routine))
                {
                    continue;
                }
                co.Stop();
            }
            s_lisCoroutines.RemoveAll(c => c.m_bDone);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_lisCoroutines.ToArray())
            {
                if (co.m_bDone)
                {
                    continue;
                }
                if (co.m_owner.m_bDestroyed || !co.OwnerRunning)
                {
                    co.Stop();
                    continue;
                }
                bool bReady = endOfFrame ? co.m_oWaitFor is WaitForEndOfFrame : co.IsReady();
                if (bReady)
                {
                    co.Step();
                }
            }
            s_lisCoroutines.RemoveAll(c => c.m_bDone);
        }

        // ---- destroying ----

        internal static void AddDestroy(Object obj, float delay)
        {
            DestroyEntry e = new DestroyEntry();
            e.m_obj = obj;
            e.m_fDueTime = Time.time + Math.Max(0f, delay);
            s_lisDestroys.Add(e);
        }

        private static void RunDestroys()
        {
            List<DestroyEntry> lisDue = new List<DestroyEntry>();
            foreach (DestroyEntry e in s_lisDestroys)
            {
                if (e.m_fDueTime <= Time.time + 1E-05f)
                {
                    lisDue.Add(e);
                }
            }
            foreach (DestroyEntry e in lisDue)
            {
                s_lisDestroys.Remove(e);
                if (!e.m_obj.m_bDestroyed)
                {
                    DestroyNow(e.m_obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_bDestroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(c, true);
                return;
            }
            if (obj is ScriptableObject)
            {
                ScriptMessages.Call(obj, "OnDisable");
                ScriptMessages.Call(obj, "OnDestroy");
            }
            obj.m_bDestroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<Transform> lisTree = go.m_transform.AllInTree();
            // scripts get OnDisable, then OnDestroy, then the objects go
            foreach (Transform t in lisTree)
            {
                foreach (Component c in t.m_gameObject.m_lisComponents.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_bDestroyed)
                    {
                        Disable(mb);
                    }
                }
            }
            foreach (Transform t in lisTree)
            {
                foreach (Component c in t.m_gameObject.m_lisComponents.ToArray())
                {
                    if (!c.m_bDestroyed)
                    {
                        DestroyComponent(c, false);
                    }
                }
            }
            if (go.m_transform.m_parent != null)
            {
                go.m_transform.m_parent.m_lisChildren.Remove(go.m_transform);
            }
            foreach (Transform t in lisTree)
            {
                t.m_bDestroyed = true;
                t.m_gameObject.m_bDestroyed = true;
                s_lisObjects.Remove(t.m_gameObject);
            }
        }

        private static void DestroyComponent(Component c, bool removeFromObject)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                if (mb.m_bAwoken)
                {
                    ScriptMessages.Call(mb, "OnDestroy");
                }
                CancelInvokes(mb, null);
                StopCoroutines(mb, null, null);
                s_lisBehaviours.Remove(mb);
            }
            c.m_bDestroyed = true;
            if (removeFromObject && c.m_gameObject != null)
            {
                c.m_gameObject.m_lisComponents.Remove(c);
            }
        }

        // ---- quitting ----

        internal static void RequestQuit()
        {
            s_bQuitRequested = true;
        }

        internal static void CancelQuit()
        {
            s_bQuitCancelled = true;
        }

        private static void DoQuit()
        {
            s_bQuitRequested = false;
            s_bQuitCancelled = false;
            foreach (MonoBehaviour mb in SceneBehaviours())
            {
                ScriptMessages.Call(mb, "OnApplicationQuit");
            }
            if (s_bQuitCancelled)
            {
                s_bQuitCancelled = false;
                return;
            }
            // as a player does when it closes: the settings are written, then every object is destroyed
            PlayerPrefs.Save();
            s_bHasQuit = true;
            DestroyAll();
        }

        private static void DestroyAll()
        {
            foreach (GameObject go in s_lisObjects.ToArray())
            {
                if (!go.m_bDestroyed && go.m_transform.m_parent == null)
                {
                    DestroyNow(go);
                }
            }
        }

        // Sends OnApplicationPause(paused) to every script (the Player or a test may call it).
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in SceneBehaviours())
            {
                ScriptMessages.Call(mb, "OnApplicationPause", paused);
            }
        }

        // ---- types by name ----

        private static Dictionary<string, Type> s_dicTypes = new Dictionary<string, Type>();

        // A type by full or simple name in every loaded assembly; with a base type, only types deriving from it.
        public static Type FindType(string name, Type baseType)
        {
            string strKey = name + "|" + (baseType == null ? "" : baseType.FullName);
            lock (s_dicTypes)
            {
                Type found;
                if (s_dicTypes.TryGetValue(strKey, out found) && found != null)
                {
                    return found;
                }
                found = null;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t == null || (t.FullName != name && t.Name != name))
                        {
                            continue;
                        }
                        if (baseType != null && !baseType.IsAssignableFrom(t))
                        {
                            continue;
                        }
                        found = t;
                        if (t.FullName == name)
                        {
                            break;
                        }
                    }
                    if (found != null && found.FullName == name)
                    {
                        break;
                    }
                }
                if (found != null)
                {
                    s_dicTypes[strKey] = found;
                }
                return found;
            }
        }

        // For loaders: objects created inside are templates (assets), not in the scene.
        internal static void BeginAssetBuild()
        {
            s_iAssetBuildDepth++;
        }

        internal static void EndAssetBuild()
        {
            s_iAssetBuildDepth--;
        }
    }
}
