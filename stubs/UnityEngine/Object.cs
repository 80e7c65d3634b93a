// Stand-in for Unity's UnityEngine.Object (no Unity here): identity, Unity's null semantics for
// destroyed objects, Instantiate (a copy of the hierarchy), Destroy and the Find* queries.
#pragma warning disable SYSLIB0050 // [NonSerialized] and [Serializable] decide what Instantiate copies, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName;

        public string name
        {
            get { var c = this as Component; return c != null && c.go != null ? c.go.name : objName ?? ""; }
            set { var c = this as Component; if (c != null && c.go != null) c.go.name = value; else objName = value; }
        }

        public int GetInstanceID() { return id; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object x, Object y) { return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y); }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) StandInHost.QueueDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Life.DestroyNow(obj); }

        /// <summary>
        /// This stub keeps the whole root hierarchy of target alive across a level load even when
        /// target sits under a parent; Unity applies DontDestroyOnLoad only to root objects and
        /// warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in StandInHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.comps) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        // Instantiate: the hierarchy's objects and components are copied, serialized fields copied
        // (references into the copied hierarchy remapped), then the copies wake up.
        static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An object outside any hierarchy is copied with MemberwiseClone, so its arrays,
                // lists and other reference fields are shared with the original, where Unity's
                // Instantiate gives the copy its own serialized copies.
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.objName = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            var root = CopyTree(srcGo, map, made);
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            if (placed) { root.transform.position = position; root.transform.rotation = rotation; }
            foreach (var go in made) StandInHost.Register(go);
            if (root.activeInHierarchy) Life.Activate(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
        {
            var go = new GameObject(src.name, true);
            go.activeSelfField = src.activeSelfField; go.tagField = src.tagField; go.layer = src.layer; go.isStatic = src.isStatic;
            map[src] = go;
            made.Add(go);
            foreach (var c in src.comps)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.comps.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cgo = CopyTree(child.gameObject, map, made);
                cgo.transform.parentT = go.transform;
                go.transform.children.Add(cgo.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (CopyValue(f.GetValue(src), f.FieldType, map, depth, out object v)) f.SetValue(dst, v);
                }
        }

        // As Unity serializes, by the field's type: values, strings, Unity objects (remapped into the
        // copy), arrays and List<T> of those, [Serializable] classes; other fields keep the copy's own.
        static bool CopyValue(object value, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            if (type.IsValueType || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type)) { if (value != null && map.TryGetValue(value, out object m)) result = m; return true; }
            if (value == null || depth > 7) return false;
            // The copy gets a new event with no listeners, so persistent listeners that Unity's
            // Instantiate would carry over are lost.
            if (value is Events.UnityEventBase) { result = Activator.CreateInstance(value.GetType(), true); return true; }
            if (type.IsArray)
            {
                var arr = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (CopyValue(arr.GetValue(i), type.GetElementType(), map, depth + 1, out object e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                var et = type.GetGenericArguments()[0];
                foreach (var item in (IList)value)
                    list.Add(CopyValue(item, et, map, depth + 1, out object e) ? e : null);
                result = list;
                return true;
            }
            if ((type.Attributes & TypeAttributes.Serializable) == 0 || type.IsAbstract || type.IsGenericType || typeof(Delegate).IsAssignableFrom(type)) return false;
            var obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, obj, map, depth + 1);
            result = obj;
            return true;
        }
    }
}
