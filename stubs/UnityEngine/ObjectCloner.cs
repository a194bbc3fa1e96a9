// Part of the stand-in for the Unity engine: Instantiate's deep copy.
// A GameObject is copied with its children and components; a script's public fields (not [NonSerialized])
// and [SerializeField] fields are copied as Unity serializes them (Object references into the copied tree
// point at the copies, arrays and lists are new, [Serializable] classes are copied by value); an engine
// component (a type of this assembly) has all its own fields copied. Private script state starts fresh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MAX_DEPTH = 7;

        private class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }

        internal static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation)
        {
            // A null original is not checked for here, unlike Unity's Instantiate, which throws an
            // ArgumentException when the object to copy is null.
            GameObject goSource = original as GameObject;
            Component compSource = original as Component;
            if (compSource != null)
            {
                goSource = compSource.gameObject;
            }
            if (goSource != null)
            {
                Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
                GameObject goCopy;
                // a copy is always in the scene, even when made while a template is being built
                int iSavedDepth = EngineLoop.s_iAssetBuildDepth;
                EngineLoop.s_iAssetBuildDepth = 0;
                try
                {
                    goCopy = CopyTree(goSource, null, map);
                }
                finally
                {
                    EngineLoop.s_iAssetBuildDepth = iSavedDepth;
                }
                goCopy.name = goSource.name + "(Clone)";
                if (setPose)
                {
                    goCopy.transform.localPosition = position;
                    goCopy.transform.localRotation = rotation;
                }
                foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                {
                    Component src = kv.Key as Component;
                    if (src != null && !(src is Transform))
                    {
                        CopyComponentFields(src, (Component)kv.Value, map);
                    }
                }
                EngineLoop.StartTree(goCopy);
                if (compSource != null)
                {
                    object copy;
                    return map.TryGetValue(compSource, out copy) ? (Object)copy : null;
                }
                return goCopy;
            }
            ScriptableObject soSource = original as ScriptableObject;
            if (soSource != null)
            {
                ScriptableObject soCopy = (ScriptableObject)Activator.CreateInstance(soSource.GetType(), true);
                Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
                map[soSource] = soCopy;
                CopySerializedFields(soSource, soCopy, typeof(ScriptableObject), map, 0);
                soCopy.name = soSource.name + "(Clone)";
                ScriptMessages.Call(soCopy, "Awake");
                ScriptMessages.Call(soCopy, "OnEnable");
                return soCopy;
            }
            Object plain = original.CloneShallow();
            plain.name = original.name + "(Clone)";
            return plain;
        }

        private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name);
            map[src] = dst;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.m_bActiveSelf = src.m_bActiveSelf;
            Transform tSrc = src.transform;
            Transform tDst = dst.transform;
            map[tSrc] = tDst;
            if (parent != null)
            {
                tDst.m_parent = parent;
                parent.m_lisChildren.Add(tDst);
            }
            tDst.localPosition = tSrc.localPosition;
            tDst.localRotation = tSrc.localRotation;
            tDst.localScale = tSrc.localScale;
            foreach (Component c in src.m_lisComponents)
            {
                if (c is Transform || c.m_bDestroyed)
                {
                    continue;
                }
                Component copy = dst.AddComponentNoMessages(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in tSrc.m_lisChildren)
            {
                if (!child.m_bDestroyed)
                {
                    CopyTree(child.gameObject, tDst, map);
                }
            }
            return dst;
        }

        private static void CopyComponentFields(Component src, Component dst, Dictionary<object, object> map)
        {
            Behaviour bSrc = src as Behaviour;
            if (bSrc != null)
            {
                ((Behaviour)dst).m_bEnabled = bSrc.m_bEnabled;
            }
            Type stop = src is MonoBehaviour ? typeof(MonoBehaviour) : (src is Behaviour ? typeof(Behaviour) : typeof(Component));
            if (src.GetType().Assembly == typeof(Object).Assembly)
            {
                for (Type t = src.GetType(); t != null && t != stop; t = t.BaseType)
                {
                    foreach (FieldInfo fi in t.GetFields(FIELD_FLAGS))
                    {
                        if (fi.IsInitOnly || fi.IsLiteral)
                        {
                            continue;
                        }
                        fi.SetValue(dst, CopyEngineValue(fi.GetValue(src), map));
                    }
                }
                return;
            }
            CopySerializedFields(src, dst, stop, map, 0);
        }

        private static object CopyEngineValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            Array arr = value as Array;
            if (arr != null)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    object v = copy.GetValue(i);
                    if (v is Object && map.TryGetValue(v, out mapped))
                    {
                        copy.SetValue(mapped, i);
                    }
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList lis = (IList)Activator.CreateInstance(type);
                foreach (object v in (IList)value)
                {
                    lis.Add(v is Object && map.TryGetValue(v, out mapped) ? mapped : v);
                }
                return lis;
            }
            return value;
        }

        // Whether Unity serializes the field of a script.
        internal static bool IsSerializedField(FieldInfo fi)
        {
            if (fi.IsStatic || fi.IsInitOnly || fi.IsLiteral || fi.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!fi.IsPublic && !fi.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return IsSerializableType(fi.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableElement(t.GetGenericArguments()[0]);
            }
            if (t.Namespace == "UnityEngine")
            {
                return t.IsValueType;
            }
            // the game's own [Serializable] classes and structs; not the framework's types
            if (t == typeof(object) || (t.Namespace != null && t.Namespace.StartsWith("System")))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        private static bool IsSerializableElement(Type t)
        {
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                return false;
            }
            return IsSerializableType(t);
        }

        internal static void CopySerializedFields(object src, object dst, Type stop, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo fi in t.GetFields(FIELD_FLAGS))
                {
                    if (!IsSerializedField(fi))
                    {
                        continue;
                    }
                    fi.SetValue(dst, CopySerializedValue(fi.GetValue(src), fi.FieldType, map, depth));
                }
            }
        }

        private static object CopySerializedValue(object value, Type type, Dictionary<object, object> map, int depth)
        {
            if (type == typeof(string))
            {
                return value ?? "";
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(decimal))
            {
                return value;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                object mapped;
                if (value != null && map.TryGetValue(value, out mapped))
                {
                    return mapped;
                }
                return value;
            }
            if (type.IsArray)
            {
                Type te = type.GetElementType();
                Array src = value as Array;
                int n = src == null ? 0 : src.Length;
                Array copy = Array.CreateInstance(te, n);
                for (int i = 0; i < n; i++)
                {
                    copy.SetValue(CopySerializedValue(src.GetValue(i), te, map, depth), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type te = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                IList src = value as IList;
                if (src != null)
                {
                    foreach (object v in src)
                    {
                        copy.Add(CopySerializedValue(v, te, map, depth));
                    }
                }
                return copy;
            }
            if (type.IsValueType)
            {
                if (type.Namespace == "UnityEngine" || value == null)
                {
                    return value;
                }
                object boxed = Activator.CreateInstance(type);
                CopySerializedFields(value, boxed, typeof(ValueType), map, depth + 1);
                return boxed;
            }
            // a [Serializable] class, copied by value
            if (depth >= MAX_DEPTH)
            {
                return null;
            }
            if (value == null)
            {
                return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : null;
            }
            object obj = Activator.CreateInstance(value.GetType(), true);
            CopySerializedFields(value, obj, typeof(object), map, depth + 1);
            return obj;
        }
    }
}
