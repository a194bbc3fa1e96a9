// Part of the stand-in for the Unity engine: loads an asset by path (no extension) from a folder of asset
// files, for Resources (<dataPath>/Resources) and asset bundles (a folder under <dataPath>/bundle/data):
//   <path>.layout          a prefab: a template GameObject tree (see LayoutLoader), never in the scene
//   <path>.asset           a ScriptableObject (see ScriptableObjectLoader)
//   <path>.txt .xml .bytes .json   a TextAsset
//   <path>.png .jpg .tga .psd (Texture2D), .mat (Material), .wav .mp3 .ogg (AudioClip), .anim (AnimationClip),
//   .mesh (Mesh), .shader (Shader), .ttf (Font): any content, even empty, marks art: a blank object of that type
// Art asked for by type (Texture, Texture2D, Material, AudioClip, Mesh, AnimationClip, Shader, Font, Sprite)
// is a blank object of that type even without a file; anything else missing is null.
// A loaded asset is kept while something references it: loading it again gives the same object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class AssetFiles
    {
        private static readonly string[] s_arrTextExts = { ".txt", ".xml", ".bytes", ".json" };
        private static readonly string[,] s_arrArtExts =
        {
            { ".png", "Texture2D" }, { ".jpg", "Texture2D" }, { ".jpeg", "Texture2D" }, { ".tga", "Texture2D" },
            { ".psd", "Texture2D" }, { ".mat", "Material" }, { ".wav", "AudioClip" }, { ".mp3", "AudioClip" },
            { ".ogg", "AudioClip" }, { ".anim", "AnimationClip" }, { ".mesh", "Mesh" }, { ".shader", "Shader" },
            { ".ttf", "Font" }
        };
        private static readonly HashSet<string> s_setArtTypes = new HashSet<string>
        {
            "Texture", "Texture2D", "Material", "AudioClip", "Mesh", "AnimationClip", "Shader", "Font", "Sprite"
        };

        private static Dictionary<string, WeakReference<Object>> s_dicCache = new Dictionary<string, WeakReference<Object>>();

        internal static Object Load(string folder, string path, Type type)
        {
            if (path == null)
            {
                return null;
            }
            string strBase = Path.Combine(folder, path.Replace('\\', '/').TrimStart('/'));
            string strKey = strBase + "|" + (type == null ? "" : type.FullName);
            lock (s_dicCache)
            {
                WeakReference<Object> wr;
                Object cached;
                if (s_dicCache.TryGetValue(strKey, out wr) && wr.TryGetTarget(out cached) && cached)
                {
                    return cached;
                }
            }
            Object obj = null;
            try
            {
                obj = LoadFile(strBase, type);
            }
            catch (Exception e)
            {
                Debug.LogError("Loading " + strBase + ": " + e.Message);
            }
            if (obj == null && type != null && IsArtType(type))
            {
                obj = Placeholder(type, Path.GetFileName(strBase));
            }
            if (obj != null)
            {
                lock (s_dicCache)
                {
                    s_dicCache[strKey] = new WeakReference<Object>(obj);
                }
            }
            return obj;
        }

        // Drops the assets nothing references any more.
        internal static void UnloadUnused()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            lock (s_dicCache)
            {
                List<string> lisDead = new List<string>();
                foreach (KeyValuePair<string, WeakReference<Object>> kv in s_dicCache)
                {
                    Object target;
                    if (!kv.Value.TryGetTarget(out target) || !target)
                    {
                        lisDead.Add(kv.Key);
                    }
                }
                foreach (string strKey in lisDead)
                {
                    s_dicCache.Remove(strKey);
                }
            }
        }

        internal static void Forget(Object asset)
        {
            lock (s_dicCache)
            {
                List<string> lisKeys = new List<string>();
                foreach (KeyValuePair<string, WeakReference<Object>> kv in s_dicCache)
                {
                    Object target;
                    if (kv.Value.TryGetTarget(out target) && ReferenceEquals(target, asset))
                    {
                        lisKeys.Add(kv.Key);
                    }
                }
                foreach (string strKey in lisKeys)
                {
                    s_dicCache.Remove(strKey);
                }
            }
        }

        private static bool Wants(Type type, Type produced)
        {
            return type == null || type.IsAssignableFrom(produced);
        }

        private static Object LoadFile(string strBase, Type type)
        {
            string strName = Path.GetFileName(strBase);
            if (File.Exists(strBase + ".layout") && (type == null || type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject go;
                EngineLoop.BeginAssetBuild();
                try
                {
                    go = LayoutLoader.Build(File.ReadAllText(strBase + ".layout"), strBase + ".layout");
                }
                finally
                {
                    EngineLoop.EndAssetBuild();
                }
                if (go != null)
                {
                    go.name = strName;
                }
                if (go != null && type != null && typeof(Component).IsAssignableFrom(type))
                {
                    return go.GetComponent(type);
                }
                return go;
            }
            if (File.Exists(strBase + ".asset") && (type == null || typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)))
            {
                ScriptableObject so = ScriptableObjectLoader.Load(File.ReadAllText(strBase + ".asset"), strBase + ".asset", type);
                if (so != null)
                {
                    so.name = strName;
                    if (type != null && !type.IsInstanceOfType(so))
                    {
                        return null;
                    }
                }
                return so;
            }
            if (Wants(type, typeof(TextAsset)))
            {
                foreach (string strExt in s_arrTextExts)
                {
                    if (File.Exists(strBase + strExt))
                    {
                        return new TextAsset(strName, File.ReadAllBytes(strBase + strExt));
                    }
                }
            }
            for (int i = 0; i < s_arrArtExts.GetLength(0); i++)
            {
                if (!File.Exists(strBase + s_arrArtExts[i, 0]))
                {
                    continue;
                }
                Type tArt = EngineLoop.FindType("UnityEngine." + s_arrArtExts[i, 1], typeof(Object));
                if (tArt != null && Wants(type, tArt))
                {
                    return Placeholder(tArt, strName);
                }
            }
            return null;
        }

        internal static bool IsArtType(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine" && s_setArtTypes.Contains(t.Name))
                {
                    return true;
                }
            }
            return false;
        }

        // A blank object of an art type: made by its parameterless constructor, or without one.
        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract)
            {
                return null;
            }
            Object obj;
            if (type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                obj = (Object)Activator.CreateInstance(type, true);
            }
            else
            {
                obj = (Object)RuntimeHelpers.GetUninitializedObject(type);
                obj.InitUninitialized();
            }
            obj.name = name;
            return obj;
        }
    }
}
