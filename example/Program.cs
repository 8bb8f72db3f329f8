// Does the host's part: BepInEx adds the plug-in, then the game builds its survivor catalog.
using RoR2;
using UnityEngine;

// AddComponent runs the plug-in's non-public Awake at once, so anything it adds to
// On.RoR2.SurvivorCatalog.Init is in place before Init runs those hooks below.
new GameObject("BepInEx_Manager").AddComponent<Bondrewd.Bondrewd>();
SurvivorCatalog.Init();

GameObject body = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Mage).bodyPrefab;
// This is the skins array BodyCatalog stored at its own Init, so a new skin shows up here only if
// that stored entry was itself replaced.
SkinDef[] skins = BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(body));
Console.WriteLine("Artificer skins: " + string.Join(", ", skins.Select(skin => skin.name)));
SkinDef skin = skins[^1];
// baseSkins[0] throws if the skin has no base skins, while a missing icon only prints empty.
Console.WriteLine($"{skin.name}: icon {skin.icon?.name}, token {skin.nameToken}, base skin {skin.baseSkins[0].name}");
foreach (var activation in skin.gameObjectActivations)
    Console.WriteLine($"  {activation.gameObject.name} active: {activation.shouldActivate}");
foreach (var info in skin.rendererInfos)
{
    Material material = info.defaultMaterial;
    Console.WriteLine($"  {info.renderer.gameObject.name}: " + (material == null ? "no material" :
        $"{material.name}, _MainTex {material.GetTexture("_MainTex")?.name}, _EmTex {material.GetTexture("_EmTex")?.name}, " +
        $"_EmColor {material.GetColor("_EmColor")}, _EmPower {material.GetFloat("_EmPower")}"));
}
foreach (var replacement in skin.meshReplacements)
    Console.WriteLine($"  {replacement.renderer.gameObject.name} mesh: {replacement.mesh.name}");
