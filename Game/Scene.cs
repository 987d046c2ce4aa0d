// The scene, as a Unity scene file would hold it: the objects, their components, the inspector
// values the scripts read, the prefabs registered for Resources.Load, and the buttons wired to their
// handlers. Built in code by the host, then set going.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public static partial class Scene
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static GameObject prefabs;

        static Scene()
        {
            // The touch plug-in's touches follow the pointer of the input device.
            Mouse.TouchBegan += () => { FingerGestures.Touches.Clear(); FingerGestures.Touches.Add(new FingerGestures.Finger { StarTime = Time.time }); };
            Mouse.TouchEnded += () => FingerGestures.Touches.Clear();
        }

        /// <summary>Builds the named scene and sets it going; false for an unknown name.</summary>
        public static bool Load(string name)
        {
            Engine.Reset();
            Resources.Registry.Clear();
            roots.Clear();
            prefabs = null;
            switch (name)
            {
                case "Main": BuildMain(); break;
                case "ChatServer": BuildChatServer(); break;
                case "ChatClient": BuildChatClient(); break;
                default: return false;
            }
            foreach (GameObject r in roots) Fill(r);
            foreach (GameObject r in roots) if (r != prefabs) r.SetActive(true);
            Engine.Step();
            return true;
        }

        // ---------------- building blocks ----------------

        /// <summary>A root object, inactive until the whole scene is built.</summary>
        static GameObject Root(string name, params Type[] components)
        {
            GameObject g = new GameObject(name);
            g.SetActive(false);
            foreach (Type t in components) g.AddComponent(t);
            roots.Add(g);
            return g;
        }

        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(parent.transform, false);
            foreach (Type t in components) g.AddComponent(t);
            return g;
        }

        static GameObject Hidden(GameObject parent, string name, params Type[] components)
        {
            GameObject g = Child(parent, name, components);
            g.SetActive(false);
            return g;
        }

        static T C<T>(GameObject g) where T : Component { return g.GetComponent<T>() ?? g.AddComponent<T>(); }

        static Text Label(GameObject parent, string name, string text = "")
        {
            Text t = Child(parent, name, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        static Button Btn(GameObject parent, string name, UnityEngine.Events.UnityAction onClick = null)
        {
            Button b = Child(parent, name, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        static InputField Field(GameObject parent, string name)
        {
            GameObject g = Child(parent, name, typeof(RectTransform), typeof(Image), typeof(InputField));
            InputField f = g.GetComponent<InputField>();
            f.textComponent = Label(g, "Text");
            return f;
        }

        /// <summary>A prefab: kept inactive under the prefab root, registered for Resources.Load.</summary>
        static GameObject Prefab(string name, params Type[] components)
        {
            if (prefabs == null) prefabs = Root("~Prefabs");
            GameObject g = Child(prefabs, name, components);
            Resources.Register(name, g);
            return g;
        }

        /// <summary>
        /// Gives each serialized field that the scene left empty a plain placeholder: an engine
        /// component on a child named after the field, an inactive child for a GameObject or game
        /// script. Arrays and lists stay as set.
        /// </summary>
        static void Fill(GameObject root)
        {
            foreach (var field in InspectorFields(root))
            {
                MonoBehaviour mb = field.Key;
                FieldInfo f = field.Value;
                Type ft = f.FieldType;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(ft) || ft.IsAbstract || typeof(UnitStatus).IsAssignableFrom(ft)) continue;
                if (f.GetValue(mb) as UnityEngine.Object != null || LeftEmpty.Contains(f)) continue;
                object v = Placeholder(mb.gameObject, f.Name, ft);
                if (v != null) f.SetValue(mb, v);
            }
        }

        /// <summary>Fields the scene leaves empty, as a script fills them at run time and tests them for null.</summary>
        static readonly HashSet<FieldInfo> LeftEmpty = new HashSet<FieldInfo>();

        /// <summary>The serialized fields of the game's scripts under root, as the inspector lists them.</summary>
        static IEnumerable<KeyValuePair<MonoBehaviour, FieldInfo>> InspectorFields(GameObject root)
        {
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.GetType().Assembly == typeof(GameObject).Assembly) continue;
                for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized)
                            yield return new KeyValuePair<MonoBehaviour, FieldInfo>(mb, f);
            }
        }

        static object Placeholder(GameObject owner, string name, Type t)
        {
            if (t == typeof(GameObject)) return Hidden(owner, name);
            if (t == typeof(Transform)) return Child(owner, name).transform;
            if (t == typeof(RectTransform)) return Child(owner, name, typeof(RectTransform)).transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                bool shown = t.Assembly == typeof(GameObject).Assembly && t.Namespace == "UnityEngine";
                GameObject g = shown ? Child(owner, name) : Hidden(owner, name);
                return g.AddComponent(t);
            }
            if (t == typeof(Material)) return new Material((Shader)null);
            if (typeof(Texture).IsAssignableFrom(t) || t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Font))
                return Activator.CreateInstance(t);
            return null;
        }
    }
}
