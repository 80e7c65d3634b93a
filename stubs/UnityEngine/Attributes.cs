// Stand-in for Unity's script attributes (no Unity here): markers; SerializeField decides what
// Instantiate copies, RequireComponent what AddComponent adds first, RuntimeInitializeOnLoadMethod
// what StandInHost runs before the first frame.
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public sealed class MultilineAttribute : PropertyAttribute { }
}
