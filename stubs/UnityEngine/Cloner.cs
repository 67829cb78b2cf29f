// Stand-in for Unity's Instantiate (Unity engine): clones a whole hierarchy with its components' serialized
// fields (public or [SerializeField]); references that point inside the cloned hierarchy are pointed at the
// clones, others are kept; arrays, lists and [Serializable] classes are copied by value. The clone then wakes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject;
            Component sourceComp = original as Component;
            if (sourceComp != null) sourceGo = sourceComp.gameObject;
            if (sourceGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(), typeof(Object));
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            EngineLoop.BeginBuild();
            GameObject clone = CloneObject(sourceGo, null, map, pairs);
            clone.name = sourceGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map, typeof(Component));
            clone.transform.localPosition = position ?? sourceGo.transform.position;
            clone.transform.localRotation = rotation ?? sourceGo.transform.rotation;
            clone.transform.localScale = sourceGo.transform.localScale;
            EngineLoop.EndBuild();
            return sourceComp != null ? (Object)map[sourceComp] : clone;
        }

        private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.tag = source.tag;
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.children) CloneObject(child.gameObject, go.transform, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                if (pair.Value.gameObject == go) EngineLoop.ComponentAdded(pair.Value);
            }
            return go;
        }

        /// <summary>Copies the serialized fields declared below the given engine base type.</summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map, Type stopAt)
        {
            for (Type t = source.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (!IsSerialized(f)) continue;
                    object value = CopyValue(f.GetValue(source), map, 0);
                    if (value != NotSerialized) f.SetValue(target, value);
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        /// <summary>A value Unity would not serialize: the clone keeps what its own initializer gave it.</summary>
        private static readonly object NotSerialized = new object();

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // Past nesting depth 8, the original reference is returned, so a serialized class
            // instance there ends up shared by the original and the clone, and an Object reference
            // there is not pointed at its clone; Unity never shares plain serialized class
            // instances this way.
            if (value == null || depth > 8) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            // Arrays and lists are copied whatever their element type. Nested arrays or lists,
            // which Unity does not serialize, are copied too. Elements of a type Unity would skip
            // become null, where Unity would leave the whole field to the clone's initializer.
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object element = CopyValue(source.GetValue(i), map, depth + 1);
                    copy.SetValue(element == NotSerialized ? null : element, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element = CopyValue(item, map, depth + 1);
                    copy.Add(element == NotSerialized ? null : element);
                }
                return copy;
            }
            // Every struct is copied as it stands, including structs without [Serializable] that
            // Unity would leave at their defaults. Object references inside a struct are not
            // pointed at the clones.
            if (type.IsValueType) return value;
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is IEnumerable))
            {
                object copy = type.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map, typeof(object));
                return copy;
            }
            return NotSerialized;
        }
    }
}
