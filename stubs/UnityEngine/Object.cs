// Stand-in for the engine's object model: Object (fake null, deferred Destroy, Instantiate), Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = !a, b_null = !b;
            if (a_null || b_null) return a_null && b_null;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override string ToString() { return name; }

        /// Deferred to the end of the frame; a GameObject takes its children with it.
        public static void Destroy(Object obj)
        {
            if (obj) Engine.pendingDestroy.Add(obj);
        }

        /// After t seconds of frames.
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.timedDestroy[obj] = t;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, true, position, rotation); }

        // Deep copy into the scene: objects and components made anew, then fields copied with inner references remapped.
        static Object Clone(Object original, bool set_pose, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyMembers(c, (Component)pair.Value, map);
            }
            if (set_pose)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Engine.AwakeTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.active = src.active;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (!ReferenceEquals(parent, null)) t.Attach(parent);
            map[src] = go;
            map[st] = t;
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(n);
                map[c] = n;
            }
            foreach (var child in st.children.ToArray()) CopyTree(child.gameObject, t, map);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();

        // The public fields, as the engine serialises them.
        static FieldInfo[] CopyFieldsOf(Type type)
        {
            if (copyFields.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Unity also copies private fields marked [SerializeField] and skips public
                    // ones marked [NonSerialized]; this stub takes every public instance field
                    // that is not readonly, with no regard to either attribute.
                    if (!f.IsInitOnly) list.Add(f);
                }
            }
            return copyFields[type] = list.ToArray();
        }

        static void CopyMembers(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in CopyFieldsOf(src.GetType()))
            {
                Type type = f.FieldType;
                object v = f.GetValue(src);
                if (v is Object o) v = map.TryGetValue(o, out var mapped) ? mapped : o;
                else if (v is Array a)
                {
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(MapItem(a.GetValue(i), map), i);
                    v = na;
                }
                else if (v is IList l && type.IsGenericType)
                {
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in l) nl.Add(MapItem(item, map));
                    v = nl;
                }
                else if (v != null && !type.IsValueType && !(v is string)) continue;
                else if (v == null && !(typeof(Object).IsAssignableFrom(type) || type == typeof(string) || typeof(IList).IsAssignableFrom(type))) continue;
                f.SetValue(dst, v);
            }
        }

        static object MapItem(object item, Dictionary<Object, Object> map)
        {
            return item is Object o && map.TryGetValue(o, out var mapped) ? mapped : item;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }
}
