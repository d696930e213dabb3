// Blank placeholders for what a scene or prefab would hold: the project has no scenes or prefabs, so where a
// script's serialized references would be set in the editor, the host and the tests give it blank objects.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholder
    {
        /// <summary>Adds T to a new GameObject, gives its empty references blank objects, lets setup set what it
        /// needs, then activates it (Awake and OnEnable run then, as when a scene loads).
        /// Under an inactive parent it wakes when the parent is activated.</summary>
        public static T Create<T>(string name = null, Action<T> setup = null, Transform parent = null) where T : Component
        {
            return (T)Create(typeof(T), name, c => { if (setup != null) setup((T)c); }, parent);
        }

        /// <summary>A prefab that another prefab or a scene object references (an asset, not in the scene): setup
        /// gives it the scripts and values the prefab holds; nothing is filled in.</summary>
        public static GameObject Prefab(string name, Action<GameObject> setup = null)
        {
            GameObject go = GameObject.Asset(name);
            if (setup != null) setup(go);
            return go;
        }

        /// <summary>A referenced prefab holding T, its empty references given blank objects as Create does.</summary>
        public static T Prefab<T>(string name = null, Action<T> setup = null) where T : Component
        {
            T c = Prefab(name ?? typeof(T).Name).AddComponent<T>();
            Fill(c, 0);
            if (setup != null) setup(c);
            return c;
        }

        public static Component Create(Type type, string name = null, Action<Component> setup = null, Transform parent = null)
        {
            GameObject go = new GameObject(name ?? type.Name);
            go.SetActive(false);
            Component c = go.AddComponent(type);
            Fill(c, 0);
            if (setup != null) setup(c);
            if (parent != null) go.transform.SetParentRaw(parent);
            go.SetActive(true);
            return c;
        }

        /// <summary>The prefab the code loads from a Resources path, which the project lacks: build gives it the scripts
        /// and values it holds, then their empty references get the prefab's own component of that type (or stay empty),
        /// and blank child objects for GameObjects and Transforms (unless fill is false: build sets all it holds).
        /// Resources.Load of the path gives it from then on.</summary>
        public static GameObject ResourcePrefab(string path, Action<GameObject> build, bool fill = true)
        {
            GameObject go = Resources.BlankPrefab(path);    // a blank one handed out before is the same asset
            if (go == null) go = Prefab(path.Substring(path.LastIndexOf('/') + 1), build);
            else if (build != null) build(go);
            if (fill) foreach (Component c in go.GetComponents<Component>()) if (!(c is Transform)) Fill(c, 0, go);
            Resources.AddPrefab(path, go);
            return go;
        }

        // empty references to GameObjects and components get a child object of the field's name holding them (a
        // GameObject one with a collider, as the UI's buttons have);
        // empty arrays and lists are empty, as Unity's serializer leaves them
        static void Fill(Component c, int depth, GameObject own = null)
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
                    if (!isGo && own != null && ft != typeof(Transform))
                    {
                        if (typeof(Component).IsAssignableFrom(ft) && own.GetComponent(ft) != null) f.SetValue(c, own.GetComponent(ft));
                        continue;
                    }
                    if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft == typeof(Component))) continue;
                    GameObject child = new GameObject(char.ToUpperInvariant(f.Name[0]) + f.Name.Substring(1));
                    child.transform.SetParentRaw(c.transform);
                    child.layer = c.gameObject.layer;
                    if (isGo) { child.AddComponent<BoxCollider>(); f.SetValue(c, child); continue; }
                    Component value = ft == typeof(Transform) ? child.transform : child.AddComponent(ft);
                    f.SetValue(c, value);
                    if (depth < 1 && !(value is Transform)) Fill(value, depth + 1);
                }
        }
    }
}
