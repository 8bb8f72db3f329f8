// Stand-in for the game's RoR2 assembly: two survivors with plain bodies, and the catalogs the plug-in reads.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace RoR2
{
    public enum SurvivorIndex { Commando, Mage }

    public class SurvivorDef
    {
        public GameObject bodyPrefab;
    }

    public static class SurvivorCatalog
    {
        static SurvivorDef[] survivorDefs;

        /// <summary>
        /// An index beyond the array throws here, while the game's catalog returns null for an
        /// out-of-range survivor index.
        /// </summary>
        public static SurvivorDef GetSurvivorDef(SurvivorIndex survivorIndex) => survivorDefs[(int)survivorIndex];

        // Runs through the hooks on On.RoR2.SurvivorCatalog.Init, the last of which gets the catalog's own init.
        public static void Init() => On.RoR2.SurvivorCatalog.Run(() =>
        {
            BodyCatalog.Init();
            survivorDefs = BodyCatalog.bodyPrefabs.Select(body => new SurvivorDef { bodyPrefab = body }).ToArray();
        });
    }

    public static class BodyCatalog
    {
        internal static GameObject[] bodyPrefabs;
        // As in the game, the catalog keeps its own reference to each body's skins array.
        static SkinDef[][] skins;

        internal static void Init()
        {
            var commando = new GameObject("CommandoBody");
            new GameObject("mdlCommando", commando).AddComponent<CharacterModel>().baseRendererInfos = new[]
            {
                new CharacterModel.RendererInfo { defaultMaterial = new Material { name = "matCommando" } }
            };
            var mage = new GameObject("MageBody");
            var model = new GameObject("mdlMage", mage);
            model.AddComponent<ModelSkinController>().skins = new[] { new SkinDef { name = "skinMageDefault" } };
            for (int i = 0; i < 8; i++)
                new GameObject("MageRenderer" + i, model).AddComponent<Renderer>();
            bodyPrefabs = new[] { commando, mage };
            skins = bodyPrefabs.Select(body => body.GetComponentInChildren<ModelSkinController>()?.skins ?? new SkinDef[0]).ToArray();
        }

        public static int FindBodyIndex(GameObject bodyPrefab) => Array.IndexOf(bodyPrefabs, bodyPrefab);

        public static SkinDef[] GetBodySkins(int bodyIndex) => skins[bodyIndex];
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins;
    }

    public class CharacterModel : MonoBehaviour
    {
        public RendererInfo[] baseRendererInfos;

        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }
    }

    public class SkinDef : ScriptableObject
    {
        public SkinDef[] baseSkins;
        public Sprite icon;
        public string nameToken, unlockableName;
        public GameObject rootObject;
        public GameObjectActivation[] gameObjectActivations;
        public CharacterModel.RendererInfo[] rendererInfos;
        public MeshReplacement[] meshReplacements;
        public ProjectileGhostReplacement[] projectileGhostReplacements;
        public MinionSkinReplacement[] minionSkinReplacements;

        public struct GameObjectActivation { public GameObject gameObject; public bool shouldActivate; }

        public struct MeshReplacement { public Renderer renderer; public Mesh mesh; }

        /// <summary>
        /// Both structs are empty in this stub; in the game, ProjectileGhostReplacement holds a
        /// projectile prefab and its replacement ghost, and MinionSkinReplacement holds a minion
        /// body prefab and its skin.
        /// </summary>
        public struct ProjectileGhostReplacement { }

        public struct MinionSkinReplacement { }
    }
}
