// The host's part of Unity's scene and prefab assets: objects with the project's own components,
// their serialized fields wired as a scene would have them (new objects of each field's type).
#pragma warning disable SYSLIB0050 // [NonSerialized] and [Serializable] decide what a scene holds, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Ralvizo.Example
{
    /// <summary>
    /// Builds GameObjects with the given components and fills their serialized fields by
    /// reflection. It also reads and writes fields by name, non-public ones included.
    /// </summary>
    public static class SceneKit
    {
        /// <summary>
        /// DeclaredOnly returns only the fields of the type being checked. Set, Get and Wire
        /// therefore walk BaseType themselves, so that inherited private fields are reached.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A child object holding the given components, their fields wired.</summary>
        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name);
            // Passing false keeps the local transform unchanged under the parent. A null parent
            // leaves the object at the root.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            foreach (var type in components) Wire(go.AddComponent(type), go, 0);
            return go;
        }

        /// <summary>A prefab (an asset of Resources or of a bundle) holding the given components.</summary>
        public static GameObject Prefab(string path, params Type[] components)
        {
            // The object takes the last path segment as its name, for example
            // "Prefabs/Common/PopupFrame" gives "PopupFrame". It is registered under the full path
            // and has no parent.
            var go = new GameObject(System.IO.Path.GetFileName(path));
            StandInHost.RegisterResource(path, go);
            foreach (var type in components) Wire(go.AddComponent(type), go, 0);
            return go;
        }

        public static void Set(object target, string field, object value)
        {
            // The walk goes from the runtime type toward its bases, so the most derived field with
            // that name is the one set.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Fields);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Uses the same lookup as Set: the most derived field wins, and an unknown name throws
        /// MissingFieldException.
        /// </summary>
        public static object Get(object target, string field)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Fields);
                if (f != null) return f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Fills the serialized fields Unity would never leave null: objects, arrays, lists, strings, [Serializable] classes.</summary>
        public static void Wire(object target, GameObject owner, int depth)
        {
            // Stops at object and at types from UnityEngine's own assembly, so only fields
            // declared by project classes are filled.
            for (var t = target.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    // Skips [NonSerialized], readonly and const fields.
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    // A non-public field is filled only if it carries [SerializeField], which
                    // matches what a scene would serialize.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    var value = f.GetValue(target);
                    var type = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(type))
                    {
                        // The cast to Object uses Unity's equality, so a destroyed object also
                        // counts as null. The depth limit of 4 stops chains of objects that each
                        // create the next.
                        if ((Object)value == null && depth < 4) f.SetValue(target, Make(type, f.Name, owner, depth));
                    }
                    else if (type == typeof(string)) { if (value == null) f.SetValue(target, ""); }
                    else if (type.IsArray) { if (value == null) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0)); }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) { if (value == null) f.SetValue(target, Activator.CreateInstance(type)); }
                    else if (typeof(UnityEventBase).IsAssignableFrom(type)) { if (value == null && !type.IsAbstract) f.SetValue(target, Activator.CreateInstance(type, true)); }
                    else if (type.IsClass && !type.IsAbstract && !type.IsGenericType && (type.Attributes & TypeAttributes.Serializable) != 0
                        && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Fields, null, Type.EmptyTypes, null) != null && depth < 4)
                    {
                        // A field that already holds an object keeps it. Its own fields are still
                        // wired, one level deeper.
                        if (value == null) f.SetValue(target, value = Activator.CreateInstance(type, true));
                        Wire(value, owner, depth + 1);
                    }
                }
        }

        static Object Make(Type type, string name, GameObject owner, int depth)
        {
            // Fields of type GameObject or Object get a new child that is named after the field.
            if (type == typeof(GameObject) || type == typeof(Object)) return Child(owner, name);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                var go = Child(owner, name);
                // For a RectTransform field the child gets a RectTransform added. Any other
                // Transform type gets the child's plain transform.
                return type == typeof(RectTransform) ? go.AddComponent<RectTransform>() : go.transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // A component already on the owner with a matching type is reused. This way a
                // field typed like a sibling component points at that sibling.
                var own = owner.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
                if (own != null) return own;
                // Abstract types, page and scene roots, and singleton-derived components are left
                // null, so that none is created as a side effect.
                if (type.IsAbstract || typeof(PageRoot).IsAssignableFrom(type) || typeof(SceneRoot).IsAssignableFrom(type) || IsSingleton(type)) return null;
                var go = Child(owner, name);
                var c = go.AddComponent(type);
                Wire(c, go, depth + 1);
                return c;
            }
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2);
            if (type == typeof(Sprite)) return Blank();
            // Any other Unity Object type is left null.
            return null;
        }

        /// <summary>A blank sprite (missing art).</summary>
        public static Sprite Blank()
        {
            // The sprite spans the whole 2×2 texture, and its pivot is at the bottom-left corner.
            return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        }

        public static List<Sprite> Blanks(int count)
        {
            // Each element is a separate sprite. A count of 0 gives an empty list.
            return Enumerable.Range(0, count).Select(_ => Blank()).ToList();
        }

        static bool IsSingleton(Type type)
        {
            // Returns true if the type itself or any base in its chain is generic and has
            // "Singleton" in its name.
            for (var t = type; t != null; t = t.BaseType)
                if (t.IsGenericType && t.Name.Contains("Singleton")) return true;
            return false;
        }
    }
}
