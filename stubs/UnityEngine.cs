// Stand-in for the Unity engine: plain objects with only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// The copy is shallow here: a copied GameObject keeps its name and shares the original's
        /// component and child lists, while Unity clones the whole hierarchy and adds "(Clone)" to
        /// the name.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)original.Copy();

        internal virtual Object Copy() => (Object)MemberwiseClone();
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component { }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        readonly List<Component> components = new();
        readonly List<GameObject> children = new();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            parent?.children.Add(this);
        }

        // As Unity does, the new component's Awake runs as it is added.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        // Unity's order: this object, then each child depth-first.
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            components.OfType<T>().Concat(children.SelectMany(child => child.GetComponentsInChildren<T>(includeInactive))).ToArray();

        /// <summary>
        /// includeInactive is ignored and nothing here can be inactive, while Unity's
        /// GetComponentInChildren and GetComponentsInChildren(false) skip inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
    }

    public class Renderer : Component { }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);
        public static Color magenta => new Color(1, 0, 1, 1);
    }

    /// <summary>
    /// Unlike Unity's Material, which needs a shader or another material to be constructed, this
    /// one can be made with new and no arguments.
    /// </summary>
    public class Material : Object
    {
        Dictionary<string, object> properties = new();

        internal override Object Copy()
        {
            var copy = (Material)base.Copy();
            copy.properties = new(properties);
            return copy;
        }

        public void SetColor(string property, Color value) => properties[property] = value;
        public void SetFloat(string property, float value) => properties[property] = value;
        public void SetTexture(string property, Texture value) => properties[property] = value;
        public Color GetColor(string property) => Get<Color>(property);
        public float GetFloat(string property) => Get<float>(property);
        public Texture GetTexture(string property) => Get<Texture>(property);
        T Get<T>(string property) => properties.TryGetValue(property, out object value) ? (T)value : default;
    }

    public class AssetBundle : Object
    {
        readonly List<Object> assets = new();

        // The placeholder bundle's lines: a blank asset's type, name and texture properties.
        public static AssetBundle LoadFromStream(Stream stream)
        {
            var bundle = new AssetBundle();
            foreach (string[] words in new StreamReader(stream).ReadToEnd().Split('\n').Select(line => line.Trim().Split(' ')))
            {
                if (words.Length < 2 || words[0].StartsWith("#")) continue;
                var asset = (Object)Activator.CreateInstance(Type.GetType("UnityEngine." + words[0]));
                asset.name = words[1];
                foreach (string property in words.Skip(2))
                    ((Material)asset).SetTexture(property, new Texture { name = words[1] + property });
                bundle.assets.Add(asset);
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object => assets.OfType<T>().FirstOrDefault(asset => asset.name == name);
    }

    // The game's Resources folder: here the body prefabs of the game stand-in.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            RoR2.BodyCatalog.bodyPrefabs?.FirstOrDefault(body => path == "Prefabs/CharacterBodies/" + body.name) as T;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
