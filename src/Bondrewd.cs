/*
 * Adds one extra skin to the Mage survivor body once the survivor catalog is ready. On startup the
 * plugin loads an embedded asset bundle and hooks catalog initialisation. After the original
 * initialisation runs, AddSkin builds a material from a cloned body material and the bundle's
 * textures. It then builds a skin definition with mesh, renderer and activation overrides, appends
 * it to the body's skin controller, and writes the grown array back into BodyCatalog.
 */
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;

namespace Bondrewd
{
    /// <summary>
    /// The listed submodules must be loaded for the PrefabAPI, LoadoutAPI, SurvivorAPI and
    /// ResourcesAPI calls; AddSkin depends on LoadoutAPI.CreateNewSkinDef and SkinDefInfo.
    /// </summary>
    [R2APISubmoduleDependency(nameof(PrefabAPI), nameof(LoadoutAPI), nameof(SurvivorAPI), nameof(ResourcesAPI))]
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.Garterio.BondrewdArtificerSkin", "Bondrewd", "1.0.0")]
    public class Bondrewd : BaseUnityPlugin
    {
        /// <summary>
        /// Static, so the bundle is loaded at most once per process even if Awake runs again;
        /// AddSkin reads the icon, material and mesh from it.
        /// </summary>
        public static AssetBundle MainAssetBundle;
        public static R2API.AssetBundleResourcesProvider Provider;

        /// <summary>
        /// Runs when BepInEx loads the plugin, before the survivor catalog exists, so skin work is
        /// deferred to the hook below.
        /// </summary>
        void Awake()
        {
            if (MainAssetBundle == null)
            {
                // The manifest resource name is the default namespace plus the embedded file name;
                // the stream is disposed right after the bundle is read from it.
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Bondrewd.bondrewd"))
                {
                    MainAssetBundle = AssetBundle.LoadFromStream(stream);
                    Provider = new R2API.AssetBundleResourcesProvider("@Bondrewd", MainAssetBundle);
                }
            }

            // orig() must run first so the survivor defs and body prefabs that AddSkin reads are
            // populated.
            On.RoR2.SurvivorCatalog.Init += (orig) =>
            {
                orig();
                AddSkin();
            };
        }

        void AddSkin()
        {
            // Takes the body prefab itself, so the new skin applies to every spawned instance.
            SurvivorDef survivor = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Mage);
            GameObject artiBody = survivor.bodyPrefab;

            //Gets renderers from artificer body for use in SkinDef
            Renderer[] renderers = artiBody.GetComponentsInChildren<Renderer>(true);

            // The object holding ModelSkinController is the model root that the SkinDef's
            // RootObject must point to.
            ModelSkinController skinController = artiBody.GetComponentInChildren<ModelSkinController>();
            GameObject modelObj = skinController.gameObject;



            //Create material
            Material CommandoMat = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody")
                .GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            
            // The property names come from the shader of the cloned material; Instantiate gives a
            // copy, so the source body's material is not changed.
            CommandoMat.SetColor("_Color", Color.white);
            CommandoMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("Bondrewd").GetTexture("_MainTex"));
            CommandoMat.SetColor("_EmColor", Color.magenta);
            CommandoMat.SetFloat("_EmPower", 1.8f);
            CommandoMat.SetTexture("_EmTex", MainAssetBundle.LoadAsset<Material>("Bondrewd").GetTexture("_EmissionMap"));
            CommandoMat.SetFloat("_NormalStrength", 1f);

            // Create SkinDef
            LoadoutAPI.SkinDefInfo newSkinDef = new LoadoutAPI.SkinDefInfo
            {
                // Icon is what will appear on the Skins selection pannel
                Icon = MainAssetBundle.LoadAsset<Sprite>("portrait"),
                // Name is what appears if you open the skin pannel
                Name = "Bondrewd",
                // NameToken is what appears when you hover over the skins pannel, does skin name in the bottom left corner
                NameToken = "Bondrewd",

                RootObject = modelObj,
                BaseSkins = new SkinDef[]
                    {
                        skinController.skins[0]
                    },
                UnlockableName = "",
            
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                        new SkinDef.GameObjectActivation
                        {
                            // The renderer indices follow the order GetComponentsInChildren
                            // returns, inactive children included. The body must have at least
                            // eight renderers, or indexing throws when the catalog initialises.
                            gameObject = renderers[0].gameObject,
                            shouldActivate = false
                        },
                        new SkinDef.GameObjectActivation
                        {
                            gameObject = renderers[1].gameObject,
                            shouldActivate = false
                        },
                        new SkinDef.GameObjectActivation
                        {
                            gameObject = renderers[6].gameObject,
                            shouldActivate = false
                        }
                    },
                

                RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                       {
                           // Only renderers[7] gets the new material. The other four entries use
                           // no material, no shadows and ignore overlays.
                           defaultMaterial = CommandoMat,
                           defaultShadowCastingMode = ShadowCastingMode.On,
                           ignoreOverlays = false,
                           renderer = renderers[7]
                       },
                       new CharacterModel.RendererInfo
                       {
                           defaultMaterial = null,
                           defaultShadowCastingMode = ShadowCastingMode.Off,
                           ignoreOverlays = true,
                           renderer = renderers[3]
                       },
                       new CharacterModel.RendererInfo
                       {
                           defaultMaterial = null,
                           defaultShadowCastingMode = ShadowCastingMode.Off,
                           ignoreOverlays = true,
                           renderer = renderers[4]
                       },
                       new CharacterModel.RendererInfo
                       {
                           defaultMaterial = null,
                           defaultShadowCastingMode = ShadowCastingMode.Off,
                           ignoreOverlays = true,
                           renderer = renderers[5]
                       },
                       new CharacterModel.RendererInfo
                       {
                           defaultMaterial = null,
                           defaultShadowCastingMode = ShadowCastingMode.Off,
                           ignoreOverlays = true,
                           renderer = renderers[2]
                       }
                    },
                // Loads in the repladed mesh for the body, default appearance
                MeshReplacements = new SkinDef.MeshReplacement[]
                    {
                        new SkinDef.MeshReplacement
                        {
                            // The mesh goes on the same renderers[7] that receives CommandoMat, so
                            // mesh and material change together.
                            mesh = MainAssetBundle.LoadAsset<Mesh>("Bondrewd"),
                            renderer = renderers[7]
                        }
                    },
            
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            // Array.Resize allocates a new array and assigns it to the field; for example, two
            // skins become a length-3 array with the new skin at index 2.
            Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
            skinController.skins[skinController.skins.Length - 1] = LoadoutAPI.CreateNewSkinDef(newSkinDef);
            // BodyCatalog keeps its own skins array per body index and still points at the old
            // array after the resize, so its entry is replaced via reflection.
            var skinsField = typeof(BodyCatalog).GetFieldValue<SkinDef[][]>("skins");
            skinsField[BodyCatalog.FindBodyIndex(artiBody)] = skinController.skins;
            // Writes the modified outer array back to the private "skins" field by name.
            typeof(BodyCatalog).SetFieldValue("skins", skinsField);
        }
    }
}
