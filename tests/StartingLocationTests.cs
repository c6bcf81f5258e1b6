/*
 * Tests of the start-location flow, run on a Scene built in memory. They cover generating a world
 * from a fixed seed and switching between the world settings panel and the settlement selection
 * panel. They also cycle through settlements and check the shown details and the texture
 * highlight, open and close the pause menu with the Cancel button, and check how OnValidate clamps
 * inspector values. Settlement data is read back from the static Settlements.SettlementList after
 * each generation.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class StartingLocationTests
{
    /// <summary>
    /// Builds a new scene and generates a map from the seed "river", so each test starts with
    /// settlements already in the static list. The seed text is set before GenerateMap.
    /// </summary>
    private static Scene GeneratedScene()
    {
        var scene = new Scene();
        scene.Map.SeedInput.text = "river";
        scene.Map.GenerateMap();
        return scene;
    }

    [Fact]
    public void ContinueAndBackSwitchBetweenThePanels()
    {
        var map = GeneratedScene().Map;

        // Continuing moves the map view's x from 0 to 5 and makes the selection panel the active
        // one. The returning step below restores x to 0.
        map.MoveToChooseStartingLocation();
        Assert.Equal(new Vector3(5, 0, 99), map.WorldMapView.transform.position);
        Assert.False(map.WorldSettingsImage.activeSelf);
        Assert.True(map.VillageSelectionImage.activeSelf);

        // A settlement is selected first so that returning can be seen to clear every detail text
        // to empty and to hide the orthodox toggle and continue button.
        map.ChangeSelectedSettlement(1);
        map.ReturnToWorldGeneration();
        Assert.Equal(new Vector3(0, 0, 99), map.WorldMapView.transform.position);
        Assert.True(map.WorldSettingsImage.activeSelf);
        Assert.False(map.VillageSelectionImage.activeSelf);
        Assert.All(new[] { map.SettlementName, map.RulingFactionName, map.RulingFactionLeader, map.RulingFactionMartialArt },
            text => Assert.Equal("", text.text));
        Assert.False(map.IsRulingFactionOrthodox.gameObject.activeSelf);
        Assert.False(map.SettlementContinueButton.gameObject.activeSelf);
    }

    [Fact]
    public void SettlementsCycleWithTheSelectedOneShownAndHighlighted()
    {
        var scene = GeneratedScene();
        var map = scene.Map;
        var settlements = Settlements.SettlementList;

        // On a freshly generated map, stepping back by one selects index 0.
        map.ChangeSelectedSettlement(-1);
        Assert.Equal(0, map.currentlySelectedSettlement);
        var faction = settlements[0].OwningFaction;
        Assert.Equal(settlements[0].Name, map.SettlementName.text);
        Assert.Equal(faction.FactionName, map.RulingFactionName.text);
        // The leader is shown as last name, a space, then first name. Only the first associated
        // martial art is shown.
        Assert.Equal(faction.FactionLeader.LastName + " " + faction.FactionLeader.FirstName, map.RulingFactionLeader.text);
        Assert.Equal(faction.AssociatedMartialArts[0].ArtName, map.RulingFactionMartialArt.text);
        Assert.Equal(faction.IsOrthodox, map.IsRulingFactionOrthodox.isOn);
        Assert.True(map.IsRulingFactionOrthodox.gameObject.activeSelf);
        Assert.True(map.SettlementContinueButton.gameObject.activeSelf);

        var texture = scene.Display.meshRenderer.sharedMaterial.mainTexture;
        int x = settlements[0].x, y = settlements[0].y, other = settlements[1].x;
        // The selected marker reaches 3 pixels right and 3 down but not 4 pixels right. The
        // unselected marker below reaches only 1 pixel out, with no colour 2 pixels to the right.
        Assert.Equal(map.selectedSettlementColor, texture.GetPixel(x + 3, y - 3));
        Assert.NotEqual(map.selectedSettlementColor, texture.GetPixel(x + 4, y));
        Assert.Equal(map.settlementColour, texture.GetPixel(other + 1, settlements[1].y + 1));
        Assert.NotEqual(map.settlementColour, texture.GetPixel(other + 2, settlements[1].y));

        // Stepping back from index 0 wraps to the last index.
        map.ChangeSelectedSettlement(-1);
        Assert.Equal(settlements.Count - 1, map.currentlySelectedSettlement);
        // Count steps forward from the last index make a full cycle back to it, and one more step
        // wraps to index 0.
        for (var press = 0; press < settlements.Count; press++)
            map.ChangeSelectedSettlement(1);
        Assert.Equal(settlements.Count - 1, map.currentlySelectedSettlement);
        map.ChangeSelectedSettlement(1);
        Assert.Equal(settlements[0].Name, map.SettlementName.text);

        // The highlight stops at the map's left edge rather than running on at the right.
        settlements[0].x = 0;
        // A step of 0 redraws the current selection without moving it, so the texture is read
        // again afterwards.
        map.ChangeSelectedSettlement(0);
        texture = scene.Display.meshRenderer.sharedMaterial.mainTexture;
        // The last column, mapWidth - 1, on the same row is where an x of -1 would land if it
        // wrapped around.
        Assert.NotEqual(map.selectedSettlementColor, texture.GetPixel(map.mapWidth - 1, settlements[0].y));

        // A height range with no land between its limits gives no settlements to cycle through.
        map.ReturnToWorldGeneration();
        map.MaximumSettlementHeightSelect.value = map.MinimumSettlementHeightSelect.value;
        map.GenerateMap();
        // With an empty list, stepping must leave the name text empty.
        map.ChangeSelectedSettlement(1);
        Assert.Empty(Settlements.SettlementList);
        Assert.Equal("", map.SettlementName.text);
    }

    [Fact]
    public void EscapeOpensOnePauseMenuThatClosesAndQuits()
    {
        var scene = new Scene();
        // Queues Cancel as pressed and runs one frame. Two presses must still leave exactly one
        // PauseMenu, parented to the canvas.
        void Escape()
        {
            Input.ButtonsDown.Add("Cancel");
            scene.Frame();
        }

        Escape();
        Escape();
        var menu = Assert.Single(Object.FindObjectsOfType<PauseMenu>());
        Assert.Same(scene.Canvas.transform, menu.transform.parent);

        menu.CloseMenu();
        // Closing removes the menu object, and a further Escape opens a new one for the quit
        // check.
        Assert.Empty(Object.FindObjectsOfType<PauseMenu>());
        Escape();
        var quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Object.FindObjectOfType<PauseMenu>().QuitGame();
        // Application.quitting is a static event, so the handler is detached again before the
        // assert.
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void OnValidateKeepsTheInspectorValuesInRange()
    {
        var map = new Scene().Map;
        map.mapWidth = 0;
        map.mapHeight = -2;
        map.lacunarity = 0.5f;
        map.octaves = -1;
        // OnValidate is invoked by name through SendMessage.
        map.SendMessage("OnValidate");
        // Width and height are raised to at least 1, lacunarity to at least 1 and octaves to at
        // least 0.
        Assert.Equal((1, 1, 1f, 0), (map.mapWidth, map.mapHeight, map.lacunarity, map.octaves));

        map.lacunarity = 2.5f;
        map.octaves = 0;
        map.SendMessage("OnValidate");
        // Values already in range, here 2.5 and 0, are kept unchanged.
        Assert.Equal((2.5f, 0), (map.lacunarity, map.octaves));
    }
}
