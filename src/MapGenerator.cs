/*
 * Drives world creation from the setup UI. It reads the size, seed, sea-level offset and
 * water-border choices, asks Noise for a height map, and sets region thresholds from that map's
 * height percentiles. It then loads faction, person and settlement data, places up to
 * maxNumberOfSettlements settlements on random points whose height lies between two chosen region
 * heights, colours each cell by region or settlement, and hands the mesh and texture to
 * MapDisplay. After generation the player can cycle through settlements, which repaints the map
 * around the selected one and fills the info panel. noiseMap, the region heights and
 * SettlementList are shared between these steps, so the call order in GenerateMap matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapGenerator : MonoBehaviour
{
    public Dropdown WorldSizeSelect;
    public InputField SeedInput;
    public Toggle SurroundWithWaterToggle;
    public Dropdown SeaLevelSelect;
    public Dropdown MinimumSettlementHeightSelect;
    public Dropdown MaximumSettlementHeightSelect;
    public Button WorldGenerationContinueButton;
    public GameObject WorldMesh;
    public GameObject WorldMapView;
    public GameObject WorldSettingsImage;
    public GameObject VillageSelectionImage;
    public Text SettlementName;
    public Text RulingFactionName;
    public Text RulingFactionLeader;
    public Text RulingFactionMartialArt;
    public Toggle IsRulingFactionOrthodox;
    public Button SettlementContinueButton;
    
    private const float MeshSize = 0.02683333f;

    /// <summary>
    /// Set by the world-size dropdown on each generation; OnValidate keeps both at least 1 when
    /// they are edited in the inspector.
    /// </summary>
    public int mapWidth;
    public int mapHeight;
    /// <summary>
    /// Added to every noise sample before it is clamped to 0..1, so a larger value lifts the whole
    /// map; the sea-level dropdown sets it.
    /// </summary>
    public float scale;
    public int octaves;
    [Range(0.01f, 1f)] public float gain;
    [Range(0.01f, 1f)] public float frequency;
    public float lacunarity;
    Utils.ShortGuid seedGuid;
    /// <summary>
    /// Hash of seedGuid; it seeds both FastNoise and UnityEngine.Random.
    /// </summary>
    private int seed;
    /// <summary>
    /// Heights indexed [x, y], each clamped to 0..1 by Noise; zero means the clamp floored it.
    /// </summary>
    public float[,] noiseMap;
    /// <summary>
    /// Row-major, with cell (x, y) at y * mapWidth + x; rebuilt on every SetColourMap.
    /// </summary>
    public Color[] colourMap;
    private float[] sortedArray;

    public Color settlementColour;
    public Color selectedSettlementColor;
    /// <summary>
    /// SetColourMap reads these in order and takes the first region whose height is at least the
    /// cell's, so heights must rise with the index; SetHeights overwrites heights by region name.
    /// </summary>
    public TerrainType[] regions;

    public GameObject pauseMenu; //Prefab to be instantiated

    public bool autoUpdate;
    public Vector3? WorldMeshScale = null;
    public bool useFallOffMap = true;

    public int maxNumberOfSettlements = 10;
    /// <summary>
    /// Index into Settlements.SettlementList; it stays null until the first
    /// ChangeSelectedSettlement.
    /// </summary>
    public int? currentlySelectedSettlement = null;

    private void Start()
    {
        MinimumSettlementHeightSelect.ClearOptions();
        MaximumSettlementHeightSelect.ClearOptions();

        var dropdownList = new List<Dropdown.OptionData>();
        // Skips regions[0], so option i names regions[i + 1].
        for (var i = 0; i < regions.Length - 1; i++)
        {
            dropdownList.Add(new Dropdown.OptionData(regions[i + 1].name));
        }

        MinimumSettlementHeightSelect.AddOptions(dropdownList);
        MinimumSettlementHeightSelect.value = 1;
        MaximumSettlementHeightSelect.AddOptions(dropdownList);
        MaximumSettlementHeightSelect.value = 2;
    }

    public void Update()
    {
        // A menu is only created if no PauseMenu is open, so repeated presses do not stack menus.
        if (Input.GetButtonDown("Cancel"))
        {
            if (FindObjectOfType<PauseMenu>() == null)
            {
                // Parents the menu under the scene object named Canvas so it renders in that UI.
                Instantiate(pauseMenu, GameObject.Find("Canvas").transform);
            }
        }
    }

    public void GenerateMap()
    {
        // Must run first, because it sets the size, seed, offset and falloff flag that the noise
        // call reads.
        InitFromInputs();
        
        noiseMap = Noise.GenerateNoiseMap(mapWidth, mapHeight, seed,
            scale, octaves, lacunarity, gain, frequency, useFallOffMap);

        // Reads Noise.NonZeroHeightsNumber, so it has to follow the noise call that produced
        // noiseMap.
        SetHeights();
        
        GameData.FactionData = Utils.ReadJSON<GameData.FactionDataSet>("FactionData");
        GameData.MartialArtistData = Utils.ReadJSON<GameData.MartialArtistDataSet>("PersonData");
        GameData.SettlementData = Utils.ReadJSON<GameData.SettlementDataSet>("SettlementData");
        
        // Placement reads the region heights just set, and it runs after the three data sets are
        // loaded.
        GenerateSettlements();
        // Comes after placement because it paints the cells listed in SettlementList, and it then
        // draws the mesh.
        SetColourMap();
        
        WorldGenerationContinueButton.gameObject.SetActive(true);
    }

    public void MoveToChooseStartingLocation()
    {
        // Moving the view from x 0 to 5 pairs with ReturnToWorldGeneration, which moves it back.
        WorldMapView.transform.position = new Vector3(5, 0, 99);
        WorldSettingsImage.SetActive(false);
        VillageSelectionImage.SetActive(true);
    }

    /// <summary>
    /// The first call always selects index 0 whatever the step; after that the index wraps at both
    /// ends, so -1 from 0 goes to the last settlement. With no settlements nothing changes.
    /// </summary>
    public void ChangeSelectedSettlement(int value)
    {
        if (Settlements.SettlementList.Count() == 0)
            return;

        if (currentlySelectedSettlement == null)
            currentlySelectedSettlement = 0;
        else
            currentlySelectedSettlement += value;

        if (currentlySelectedSettlement == -1)
            currentlySelectedSettlement = Settlements.SettlementList.Count() - 1;

        if (currentlySelectedSettlement == Settlements.SettlementList.Count())
            currentlySelectedSettlement = 0;
        
        // Refreshes the panel, then repaints the map with the chosen settlement drawn as a 7x7
        // block in the selection colour.
        UpdateSettlementInfo(true);
        SetColourMap(true);
    }

    public void ReturnToWorldGeneration()
    {
        WorldSettingsImage.SetActive(true);
        WorldMapView.transform.position = new Vector3(0, 0, 99);
        VillageSelectionImage.SetActive(false);
        
        UpdateSettlementInfo(false);
    }

    /// <summary>
    /// With activate false, every label is blanked and the toggle and continue button are hidden.
    /// With true, currentlySelectedSettlement must hold a valid index.
    /// </summary>
    private void UpdateSettlementInfo(bool activate)
    {
        Settlement set = null;
        if (activate)
            set = Settlements.SettlementList[currentlySelectedSettlement.Value];

        SettlementName.text = activate == false ? "" : set.Name;
        RulingFactionName.text = activate == false ? "" : set.OwningFaction.FactionName;
        RulingFactionLeader.text = activate == false ? "" : set.OwningFaction.FactionLeader.FullName();
        RulingFactionMartialArt.text = activate == false ? "" : set.OwningFaction.AssociatedMartialArts.FirstOrDefault().ArtName;
        IsRulingFactionOrthodox.gameObject.SetActive(activate == true);
        IsRulingFactionOrthodox.isOn = activate && set.OwningFaction.IsOrthodox;
        SettlementContinueButton.gameObject.SetActive(activate == true);
    }

    /// <summary>
    /// A step whose control is missing keeps the previous value, except the seed, which falls back
    /// to a random one.
    /// </summary>
    private void InitFromInputs()
    {
        WorldSizeDropDownUsage();

        SeedInputUsage();
        
        SeaLevelSelectUsage();

        SurroundWithWaterUsage();
    }

    private void SurroundWithWaterUsage()
    {
        if (SurroundWithWaterToggle != null) useFallOffMap = SurroundWithWaterToggle.isOn;
    }

    private void SeaLevelSelectUsage()
    {
        if (SeaLevelSelect != null)
        {
            // Option 0 lifts every height by 0.2 and option 2 adds nothing; any other value keeps
            // the last scale.
            switch (SeaLevelSelect.value)
            {
                case 0:
                    scale = 0.2f;
                    break;
                case 1:
                    scale = 0.1f;
                    break;
                case 2:
                    scale = 0;
                    break;
            }
        }
    }

    private void SeedInputUsage()
    {
        // Empty or missing text seeds from a fresh Guid, so the seed changes on each such call.
        if (SeedInput != null && !string.IsNullOrEmpty(SeedInput.text))
            seedGuid = Utils.ShortGuid.CreateDeterministicSGuid(SeedInput.text);
        else
            seedGuid = Utils.ShortGuid.CreateDeterministicSGuid(Guid.NewGuid().ToString());

        seed = seedGuid.GetHashCode();
        // Seeding Unity's Random here makes the later Random.Range draws during generation follow
        // from this seed.
        UnityEngine.Random.InitState(seed);
    }

    /// <summary>
    /// The map is square, small, medium or large. Other values leave the previous size.
    /// </summary>
    private void WorldSizeDropDownUsage()
    {
        if (WorldSizeSelect != null)
        {
            switch (WorldSizeSelect.value)
            {
                case 0:
                    mapWidth = mapHeight = 100;
                    break;
                case 1:
                    mapWidth = mapHeight = 150;
                    break;
                case 2:
                    mapWidth = mapHeight = 200;
                    break;
            }
        }
    }


    /// <summary>
    /// Turns the sorted non-zero heights into region thresholds by percentile. With 1000 non-zero
    /// cells, Shore takes sortedArray[200], Flat [500], Hill [750] and Mountain [900]. Water at 0
    /// only catches cells clamped to zero, and Snow at 1 catches the rest. At least one non-zero
    /// height is needed, since index 0 of an empty array throws.
    /// </summary>
    private void SetHeights()
    {
        // Sized from the count Noise kept, which matches the cells filled below only when noiseMap
        // and the map size come from that same call.
        sortedArray = new float[Noise.NonZeroHeightsNumber];
        
        var sortedArrayIndex = 0;
        for (var x = 0; x < mapWidth; x++)
        {
            for (var y = 0; y < mapHeight; y++)
            {
                if (noiseMap[x, y] != 0)
                    sortedArray[sortedArrayIndex++] = noiseMap[x, y];
            }
        }

        Array.Sort(sortedArray);
        
        for (var i = 0; i < regions.Length; i++)
        {
            // Regions are matched by name; any other name keeps its inspector height.
            switch (regions[i].name)
            {
                case "Water":
                    regions[i].height = 0;
                    break;
                case "Shore":
                    regions[i].height = sortedArray[(int) (sortedArray.Length * 0.2)];
                    break;
                case "Flat":
                    regions[i].height = sortedArray[(int) (sortedArray.Length * 0.5)];
                    break;
                case "Hill":
                    regions[i].height = sortedArray[(int) (sortedArray.Length * 0.75)];
                    break;
                case "Mountain":
                    regions[i].height = sortedArray[(int) (sortedArray.Length * 0.9)];
                    break;
                case "Snow":
                    regions[i].height = 1;
                    break;
            }
        }
    }

    private void SetColourMap(bool selectVillage = false)
    {
        colourMap = new Color[mapWidth * mapHeight];
        
        for (var y = 0; y < mapHeight; y++) {
            for (var x = 0; x < mapWidth; x++) {
                if(CheckIfSettlement(x, y))
                {
                    // The selected settlement gets a 7x7 block and every other settlement a 3x3
                    // block. Block rows reaching back into cells already scanned overwrite their
                    // terrain colour.
                    if (selectVillage == true && Settlements.SettlementList[currentlySelectedSettlement.Value].x == x && Settlements.SettlementList[currentlySelectedSettlement.Value].y == y)
                        SetColourForThisAndNeighbours(colourMap, y, x, selectedSettlementColor, 3, 3);
                    else
                        SetColourForThisAndNeighbours(colourMap, y, x, settlementColour);
                }
                else
                {
                    // Cells whose colour hashes to non-zero are skipped, so a settlement block
                    // painted from an earlier cell is not overwritten by terrain.
                    if (colourMap[y * mapWidth + x].GetHashCode() != 0)
                    {
                        continue;
                    }

                    var currentHeight = noiseMap[x, y];

                    // Picks the first region whose height is at least this one. For example, with
                    // Shore at 0.3 and Flat at 0.5, a height of 0.4 gets Flat's colour.
                    for (var regionIndex = 0; regionIndex < regions.Length; regionIndex++)
                    {
                        if (currentHeight > regions[regionIndex].height) continue;

                        colourMap[(y * mapWidth + x)] = regions[regionIndex].colour;
                        break;
                    }
                }
            }
        }

        DrawMesh();
    }

    /// <summary>
    /// Paints a (2 * width + 1) by (2 * height + 1) block, 3x3 by default and 7x7 for the
    /// selection. Cells beyond the map's edges are skipped.
    /// </summary>
    private void SetColourForThisAndNeighbours(Color[] colourMap, int y, int x, Color settlementColour, int width = 1, int height = 1)
    {
        for (var i = -width; i <= width; i++)
        {
            for (var j = -height; j <= height; j++)
            {
                //https://stackoverflow.com/questions/7645118/indexoutofrangeexception-occured-when-using-square-filter
                if (x + j >= 0 && x + j < mapWidth && y + i >= 0 && y + i < mapHeight)
                    colourMap[(y + i) * mapWidth + (x + j)] = settlementColour;
            }
        }
    }
    
    /// <summary>
    /// A linear scan of every settlement, run once per map cell by SetColourMap.
    /// </summary>
    private bool CheckIfSettlement(int x, int y)
    {
        foreach (Settlement set in Settlements.SettlementList)
        {
            if(set.x == x && set.y == y)
                return true;
        }
        return false;
    }

    private void GenerateSettlements()
    {
        List<Vector2> possibleSettlementPoints = new List<Vector2>();
        
        float minimumSettlementHeight = regions[MinimumSettlementHeightSelect.value].height;
        float maximumSettlementHeight = regions[MaximumSettlementHeightSelect.value].height;

        for (var x = 0; x < mapWidth; x++)
        {
            for (var y = 0; y < mapHeight; y++)
            {
                // Both bounds are strict, so a point exactly on a region threshold is never a
                // candidate.
                if (noiseMap[x, y] > minimumSettlementHeight
                    && noiseMap[x, y] < maximumSettlementHeight)
                {
                    possibleSettlementPoints.Add(new Vector2(x, y));
                }
            }
        }
        
        GameData.ClearData();
        
        // The loop stops on SettlementCounter, which GenerateSettlement raises. Rand can pick the
        // same point twice.
        while (Settlements.SettlementCounter < maxNumberOfSettlements
               && Settlements.SettlementCounter < possibleSettlementPoints.Count)
        {
            var randomPoint = possibleSettlementPoints.Rand();

            Settlements.GenerateSettlement((int) randomPoint.x, (int) randomPoint.y);
        }
    }

    private void DrawMesh()
    {
        // Uses the first MapDisplay found in the scene; mesh heights come from noiseMap and the
        // texture from colourMap at the current size.
        MapDisplay display = FindObjectOfType<MapDisplay>();
        display.DrawMesh(MeshGenerator.GenerateTerrainMesh(noiseMap), TextureGenerator.TextureFromColourMap(colourMap, mapWidth, mapHeight));
    }

    /// <summary>
    /// Unity calls this on inspector edits; it keeps width, height, lacunarity and octaves in
    /// range.
    /// </summary>
    void OnValidate ()
    {
        if (mapWidth < 1) 
        {
            mapWidth = 1;
        }
        if (mapHeight < 1) 
        {
            mapHeight = 1;
        }
        if (lacunarity < 1) 
        {
            lacunarity = 1;
        }
        if (octaves < 0) 
        {
            octaves = 0;
        }
    }
}
