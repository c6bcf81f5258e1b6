/// <summary>
/// Tests of world generation driven by the settings panel. A seed must give the same settlement
/// places on every run and another seed different ones. Each settlement needs a listed name, a
/// ruling faction with a leader and a single martial art, a height inside the chosen limits, and a
/// mark on the texture. Size and sea-level choices must change the noise map, and region heights
/// must run in ascending order. Each test builds a fresh Scene and reads its results from the
/// static Settlements and Noise members.
/// </summary>
public class WorldGenerationTests
{
    /// <summary>
    /// Takes the (x, y) of each settlement, in list order, so two generations can be compared by
    /// value.
    /// </summary>
    private static List<(int, int)> Places() => Settlements.SettlementList.Select(s => (s.x, s.y)).ToList();

    [Fact]
    public void SeedGivesTheSameSettlementsEachRuledByAFaction()
    {
        // UsedSettlementNames is static and kept between tests, so it is emptied before
        // generating.
        Settlements.UsedSettlementNames.Clear();
        var scene = new Scene();
        var map = scene.Map;
        map.SeedInput.text = "river";
        map.GenerateMap();

        var texture = scene.Display.meshRenderer.sharedMaterial.mainTexture;
        // The dropdown indices select region heights, and every settlement's noise height must lie
        // between these two.
        var lowest = map.regions[map.MinimumSettlementHeightSelect.value].height;
        var highest = map.regions[map.MaximumSettlementHeightSelect.value].height;
        Assert.Equal(10, Settlements.SettlementList.Select(s => s.Name).Distinct().Count());
        foreach (var settlement in Settlements.SettlementList)
        {
            Assert.Contains(settlement.Name, GameData.SettlementData.SettlementNames);
            var faction = settlement.OwningFaction;
            Assert.Contains(faction.FactionName, GameData.FactionData.FactionNames);
            Assert.Same(faction, faction.FactionLeader.Faction);
            Assert.Equal(faction.FactionName + " 0", Assert.Single(faction.AssociatedMartialArts).ArtName);
            Assert.InRange(map.noiseMap[settlement.x, settlement.y], lowest, highest);
            Assert.Equal(map.settlementColour, texture.GetPixel(settlement.x, settlement.y));
        }
        Assert.True(map.WorldGenerationContinueButton.gameObject.activeSelf);

        var places = Places();
        map.GenerateMap();
        Assert.Equal(places, Places());
        map.SeedInput.text = "lake";
        map.GenerateMap();
        Assert.NotEqual(places, Places());
        // Even an empty seed gives ten settlements.
        map.SeedInput.text = "";
        map.GenerateMap();
        Assert.Equal(10, Settlements.SettlementCounter);
    }

    [Fact]
    public void SettingsPanelSetsSizeSeaLevelAndWater()
    {
        var map = new Scene().Map;
        map.SeedInput.text = "river";

        // Size option 2 gives a 200 by 200 map and option 1 gives 150. Option 3 keeps a width and
        // height set by hand, here 60.
        map.WorldSizeSelect.value = 2;
        map.GenerateMap();
        Assert.Equal((200, 200), (map.noiseMap.GetLength(0), map.noiseMap.GetLength(1)));
        map.WorldSizeSelect.value = 1;
        map.GenerateMap();
        Assert.Equal((150, 150), (map.mapWidth, map.mapHeight));
        map.WorldSizeSelect.value = 3;
        map.mapWidth = map.mapHeight = 60;
        map.GenerateMap();
        Assert.Equal((60, 60), (map.mapWidth, map.mapHeight));

        // A lower sea leaves more land; without the surrounding water the corner is land.
        map.SeaLevelSelect.value = 2;
        map.GenerateMap();
        var land = Noise.NonZeroHeightsNumber;
        map.SeaLevelSelect.value = 0;
        map.GenerateMap();
        Assert.True(Noise.NonZeroHeightsNumber > land);
        // With the surrounding water on, the corner stays at 0. Turning the water off leaves 0.2
        // there.
        Assert.Equal(0f, map.noiseMap[0, 0]);
        map.SurroundWithWaterToggle.isOn = false;
        map.GenerateMap();
        Assert.Equal(0.2f, map.noiseMap[0, 0]);
    }

    [Fact]
    public void RegionHeightsRiseFromWaterToSnow()
    {
        var map = new Scene().Map;
        map.SeedInput.text = "river";
        map.GenerateMap();

        var heights = map.regions.Select(region => region.height).ToArray();
        Assert.Equal(0f, heights[0]);
        Assert.Equal(1f, heights[^1]);
        Assert.Equal(heights.OrderBy(height => height), heights);
        // The minimum height dropdown has one option fewer than there are regions.
        Assert.Equal(map.regions.Length - 1, map.MinimumSettlementHeightSelect.options.Count);
    }
}
