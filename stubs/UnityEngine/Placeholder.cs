// Blank placeholders for what a scene or prefab would hold: the project has no scenes or prefabs, so where a
// script's serialized references would be set in the editor, the host and the tests give it blank objects.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholder
    {
        /// <summary>Adds T to a new GameObject, gives its empty references blank objects, lets setup set what it
        /// needs, then activates it (Awake and OnEnable run then, as when a scene loads).</summary>
        public static T Create<T>(string name = null, Action<T> setup = null) where T : Component
        {
            return (T)Create(typeof(T), name, c => { if (setup != null) setup((T)c); });
        }

        public static Component Create(Type type, string name = null, Action<Component> setup = null)
        {
            GameObject go = new GameObject(name ?? type.Name);
            go.SetActive(false);
            Component c = go.AddComponent(type);
            Fill(c, 0);
            if (setup != null) setup(c);
            go.SetActive(true);
            return c;
        }

        // empty references to GameObjects and components get a child object of the field's name holding them;
        // empty arrays and lists are empty, as Unity's serializer leaves them
        static void Fill(Component c, int depth)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) as Object != null) continue;
                    Type ft = f.FieldType;
                    if (f.GetValue(c) == null && ft.IsArray && ft.GetArrayRank() == 1) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                    if (f.GetValue(c) == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
                    bool isGo = ft == typeof(GameObject);
                    if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft == typeof(Component))) continue;
                    GameObject child = new GameObject(char.ToUpperInvariant(f.Name[0]) + f.Name.Substring(1));
                    child.transform.SetParentRaw(c.transform);
                    child.layer = c.gameObject.layer;
                    if (isGo) { f.SetValue(c, child); continue; }
                    Component value = ft == typeof(Transform) ? child.transform : child.AddComponent(ft);
                    f.SetValue(c, value);
                    if (depth < 1 && !(value is Transform)) Fill(value, depth + 1);
                }
        }
    }
}
