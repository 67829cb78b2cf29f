// Stand-in for UnityEngine.Object and ScriptableObject (Unity engine): names, the destroyed-equals-null rule,
// Destroy at the end of the frame, DontDestroyOnLoad and Instantiate.
using System;

namespace UnityEngine
{
    public class Object
    {
        private string mName;
        internal bool destroyed;
        internal bool destroyPending;
        internal bool dontDestroyOnLoad;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        internal bool IsAlive { get { return !destroyed; } }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>Unity's rule: a destroyed object equals null, and any object equals itself (so lists can remove it).</summary>
        public override bool Equals(object other)
        {
            if (ReferenceEquals(this, other)) return true;
            Object o = other as Object;
            if (ReferenceEquals(other, null)) return destroyed;
            return o != null && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Unity writes the full type name with its namespace here, as in Cube
            // (UnityEngine.GameObject); this stub writes only the short name.
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            if (!obj) return;
            EngineLoop.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component c = target as Component;
            if (c != null) go = c.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
            else if (target != null) target.dontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T obj = new T();
            // Unity leaves a new ScriptableObject's name empty; this stub names it after the type.
            obj.name = typeof(T).Name;
            return obj;
        }
    }
}
