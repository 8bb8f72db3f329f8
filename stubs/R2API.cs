// Small replacement for the R2API library: the members the plug-in calls, working on the stand-ins.
using System;
using System.Reflection;
using RoR2;
using UnityEngine;

namespace R2API
{
    /// <summary>
    /// These three are empty here, unlike R2API, whose PrefabAPI, SurvivorAPI and ResourcesAPI have
    /// members such as PrefabAPI.InstantiateClone and ResourcesAPI.AddProvider; code calling those
    /// would not compile against this stub.
    /// </summary>
    public static class PrefabAPI { }

    public static class SurvivorAPI { }

    public static class ResourcesAPI { }

    public class AssetBundleResourcesProvider
    {
        public readonly string Prefix;
        public readonly AssetBundle Bundle;

        public AssetBundleResourcesProvider(string prefix, AssetBundle bundle)
        {
            Prefix = prefix;
            Bundle = bundle;
        }
    }

    public static class LoadoutAPI
    {
        public struct SkinDefInfo
        {
            public SkinDef[] BaseSkins;
            public Sprite Icon;
            public string Name, NameToken, UnlockableName;
            public GameObject RootObject;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public CharacterModel.RendererInfo[] RendererInfos;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
        }

        // Each field goes to the SkinDef's field of the same name in camel case (Name to name).
        public static SkinDef CreateNewSkinDef(SkinDefInfo skin)
        {
            var skinDef = new SkinDef();
            foreach (FieldInfo field in typeof(SkinDefInfo).GetFields())
                typeof(SkinDef).GetField(char.ToLower(field.Name[0]) + field.Name.Substring(1)).SetValue(skinDef, field.GetValue(skin));
            return skinDef;
        }
    }
}

namespace R2API.Utils
{
    public class R2APISubmoduleDependency : Attribute
    {
        public R2APISubmoduleDependency(params string[] submodules) { }
    }

    public static class Reflection
    {
        const BindingFlags StaticField = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T GetFieldValue<T>(this Type type, string name) => (T)type.GetField(name, StaticField).GetValue(null);

        public static void SetFieldValue<T>(this Type type, string name, T value) => type.GetField(name, StaticField).SetValue(null, value);
    }
}
