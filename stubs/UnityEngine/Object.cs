// Stands in for the Unity engine's Object base class, the script attributes and Debug.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        public virtual string name { get; set; }
        internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj, true);
        public static void DontDestroyOnLoad(Object obj) => Engine.KeepOnLoad(obj);
        public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
        public static Object FindObjectOfType(Type type) { var a = Engine.FindAll(type, true); return a.Length > 0 ? a[0] : null; }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type, true);
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The menu name is dropped here, while Unity keeps it as the item's text in the inspector's
    /// context menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public static class Debug
    {
        public static void Log(object message) => Line("[Log] ", message);
        public static void LogWarning(object message) => Line("[Warning] ", message);
        public static void LogError(object message) => Line("[Error] ", message);
        public static void LogException(Exception e) => Engine.LogException(e);
        /// <summary>
        /// Unlike Unity's console, output goes to standard output as one line with a kind prefix:
        /// carriage returns are dropped, newlines become spaces, and no stack trace is written.
        /// </summary>
        internal static void Line(string kind, object message) => Console.WriteLine(kind + (message?.ToString() ?? "Null").Replace("\r", "").Replace('\n', ' '));
    }
}

// The game only imports this namespace; one internal type makes it exist.
namespace UnityEngine.UI { internal static class Namespace { } }
