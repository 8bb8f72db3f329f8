/*
 * Tests the plug-in through what it exposes after Awake. One test checks the asset bundle and
 * resources provider it keeps, and that a second instance keeps the same bundle. The other runs
 * the catalog's init and inspects the Mage body's last skin, with its renderers, mesh and
 * materials.
 */
using RoR2;
using UnityEngine;
using Xunit;
using Plugin = Bondrewd.Bondrewd;

// The bundle and the hooks are static: each test starts the plug-in and holds in any order.
public class BondrewdTests
{
    [Fact]
    public void AwakeLoadsTheEmbeddedBundleOnce()
    {
        new GameObject("BepInEx_Manager").AddComponent<Plugin>();
        AssetBundle bundle = Plugin.MainAssetBundle;
        Assert.NotNull(bundle.LoadAsset<Mesh>("Bondrewd"));
        Assert.Equal("@Bondrewd", Plugin.Provider.Prefix);
        Assert.Same(bundle, Plugin.Provider.Bundle);

        new GameObject("BepInEx_Manager").AddComponent<Plugin>();
        Assert.Same(bundle, Plugin.MainAssetBundle);
    }

    [Fact]
    public void CatalogInitGivesTheArtificerTheBondrewdSkin()
    {
        new GameObject("BepInEx_Manager").AddComponent<Plugin>();
        SurvivorCatalog.Init();

        GameObject body = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Mage).bodyPrefab;
        SkinDef[] skins = BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(body));
        // BodyCatalog captured the array at its own Init, so this holds only if the catalog's
        // stored entry and the controller point at the same array after the hooks have run.
        Assert.Same(body.GetComponentInChildren<ModelSkinController>().skins, skins);
        SkinDef skin = skins[^1];
        Assert.Equal("Bondrewd", skin.name);
        Assert.Same(skins[0], skin.baseSkins[0]);

        Renderer[] renderers = body.GetComponentsInChildren<Renderer>(true);
        // The stub builds MageRenderer0 to MageRenderer7 in order, and the depth-first lookup
        // keeps that order, so the deactivated objects must be MageRenderer0, 1 and 6, in that
        // sequence.
        Assert.Equal(new[] { renderers[0], renderers[1], renderers[6] }.Select(renderer => renderer.gameObject),
            skin.gameObjectActivations.Where(activation => !activation.shouldActivate).Select(activation => activation.gameObject));
        SkinDef.MeshReplacement replacement = Assert.Single(skin.meshReplacements);
        Assert.Same(renderers[7], replacement.renderer);
        Assert.Same(Plugin.MainAssetBundle.LoadAsset<Mesh>("Bondrewd"), replacement.mesh);

        Material material = skin.rendererInfos.Single(info => info.renderer == renderers[7]).defaultMaterial;
        Assert.Same(Plugin.MainAssetBundle.LoadAsset<Material>("Bondrewd").GetTexture("_MainTex"), material.GetTexture("_MainTex"));
        Assert.Equal(1.8f, material.GetFloat("_EmPower"));
        Material commando = Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody")
            .GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial;
        // Commando's material must still lack _MainTex, which shows that setting up the Mage skin
        // left Commando's stub material unchanged.
        Assert.Null(commando.GetTexture("_MainTex"));
    }
}
