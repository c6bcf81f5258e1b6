// The start plays the engine's part and no more: it builds the scene as the editor holds it, plays
// its frames, turns typed commands into UI actions and tells what the screen would show.
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Map holds every panel and control as a field, so Run sets values through it and Describe reads
/// them back. Display's material carries the map texture once one is set.
/// </summary>
public class Scene
{
    public readonly GameObject Canvas;
    public readonly MapGenerator Map;
    public readonly MapDisplay Display;

    /// <summary>
    /// Holds the game objects already sent Start. Add returns false for an object already in the
    /// set, so each object gets Start only once, however many frames find it.
    /// </summary>
    private readonly HashSet<GameObject> _started = new HashSet<GameObject>();

    /// <summary>
    /// A new scene replaces the last, whose objects the engine unloads; it ends with the first
    /// frame, which sends Start.
    /// </summary>
    public Scene()
    {
        // Only active objects are found, so only they are taken out of the live list. This
        // instance's started set begins empty.
        foreach (var old in Object.FindObjectsOfType<GameObject>())
            Object.Destroy(old);

        Canvas = new GameObject("Canvas");
        Display = new GameObject("MapDisplay").AddComponent<MapDisplay>();
        Display.meshFilter = Display.gameObject.AddComponent<MeshFilter>();
        Display.meshRenderer = Display.gameObject.AddComponent<MeshRenderer>();
        // The material starts with no texture, so Describe leaves out the map and its settlements
        // until a texture is set on it.
        Display.meshRenderer.sharedMaterial = new Material();

        Map = new GameObject("MapGenerator").AddComponent<MapGenerator>();
        Map.WorldMesh = Display.gameObject;
        Map.WorldMapView = new GameObject("WorldMapView");
        Map.WorldMapView.transform.position = new Vector3(0, 0, 99);
        // Only the settings panel starts active; Describe prints a panel's lines only while that
        // panel is active.
        Map.WorldSettingsImage = Panel("WorldSettingsImage", true);
        Map.VillageSelectionImage = Panel("VillageSelectionImage", false);

        var settings = Map.WorldSettingsImage.transform;
        Map.WorldSizeSelect = Control<Dropdown>("WorldSizeSelect", settings);
        Map.WorldSizeSelect.AddOptions(Options("Small", "Medium", "Large"));
        Map.SeedInput = Control<InputField>("SeedInput", settings);
        Map.SurroundWithWaterToggle = Control<Toggle>("SurroundWithWaterToggle", settings);
        Map.SurroundWithWaterToggle.isOn = true;
        Map.SeaLevelSelect = Control<Dropdown>("SeaLevelSelect", settings);
        Map.SeaLevelSelect.AddOptions(Options("Low", "Medium", "High"));
        // Index 1 picks the second option, which Describe shows as Medium.
        Map.SeaLevelSelect.value = 1;
        // The two settlement-height dropdowns get no options here, so Describe prints their raw
        // index, which is 0 by default.
        Map.MinimumSettlementHeightSelect = Control<Dropdown>("MinimumSettlementHeightSelect", settings);
        Map.MaximumSettlementHeightSelect = Control<Dropdown>("MaximumSettlementHeightSelect", settings);
        Map.WorldGenerationContinueButton = Control<Button>("WorldGenerationContinueButton", settings);
        // The continue buttons start hidden, and Describe shows [Continue] for one only once it is
        // active.
        Map.WorldGenerationContinueButton.gameObject.SetActive(false);

        var selection = Map.VillageSelectionImage.transform;
        Map.SettlementName = Control<Text>("SettlementName", selection);
        Map.RulingFactionName = Control<Text>("RulingFactionName", selection);
        Map.RulingFactionLeader = Control<Text>("RulingFactionLeader", selection);
        Map.RulingFactionMartialArt = Control<Text>("RulingFactionMartialArt", selection);
        Map.IsRulingFactionOrthodox = Control<Toggle>("IsRulingFactionOrthodox", selection);
        Map.IsRulingFactionOrthodox.gameObject.SetActive(false);
        Map.SettlementContinueButton = Control<Button>("SettlementContinueButton", selection);
        Map.SettlementContinueButton.gameObject.SetActive(false);

        Map.mapWidth = Map.mapHeight = 100;
        Map.octaves = 8;
        Map.lacunarity = 2;
        Map.gain = 0.5f;
        Map.frequency = 0.02f;
        Map.regions = new[]
        {
            new TerrainType { name = "Water", colour = new Color(0.2f, 0.4f, 0.8f) },
            new TerrainType { name = "Shore", colour = new Color(0.9f, 0.85f, 0.6f) },
            new TerrainType { name = "Flat", colour = new Color(0.35f, 0.7f, 0.25f) },
            new TerrainType { name = "Hill", colour = new Color(0.2f, 0.45f, 0.15f) },
            new TerrainType { name = "Mountain", colour = new Color(0.45f, 0.4f, 0.35f) },
            new TerrainType { name = "Snow", colour = new Color(1f, 1f, 1f) }
        };
        Map.settlementColour = new Color(0.8f, 0.1f, 0.1f);
        Map.selectedSettlementColor = new Color(1f, 0.9f, 0f);

        // The prefab is an asset, not a scene object: nothing finds it, nothing starts it.
        Map.pauseMenu = new GameObject("PauseMenu");
        Map.pauseMenu.AddComponent<PauseMenu>();
        Map.pauseMenu.SetActive(false);

        // This frame also sends Update once, so the first Describe shows the state after it.
        Frame();
    }

    /// <summary>
    /// Start for new objects, then Update. What Update makes is started before the next input,
    /// as the engine starts it before its first frame.
    /// </summary>
    public void Frame()
    {
        StartNewObjects();
        // The found objects are an array made now, so an object created during Update is left out
        // of this loop and gets Start from the next pass instead.
        foreach (var gameObject in Object.FindObjectsOfType<GameObject>())
            gameObject.SendMessage("Update");
        StartNewObjects();
        // A button added by escape is seen only by this frame's Update, since the set is cleared
        // after it.
        Input.ButtonsDown.Clear();
    }

    private void StartNewObjects()
    {
        foreach (var gameObject in Object.FindObjectsOfType<GameObject>())
        {
            if (_started.Add(gameObject))
                gameObject.SendMessage("Start");
        }
    }

    /// <summary>
    /// Makes the UI action that the line names, plays a frame and tells what the screen shows.
    /// </summary>
    public string Run(string line)
    {
        // Splits at the first space only: "seed red river" gives the command seed and the argument
        // "red river". A line with no space gives an empty argument.
        var words = line.Trim().Split(' ', 2);
        var argument = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                // int.Parse throws on text such as "size big", and Run then returns the exception
                // with no frame played. The index is not range-checked, so "size 7" is kept and
                // Describe shows 7.
                case "size": Map.WorldSizeSelect.value = int.Parse(argument); break;
                case "seed": Map.SeedInput.text = argument; break;
                case "sea": Map.SeaLevelSelect.value = int.Parse(argument); break;
                // Only the exact word on turns it on; anything else, "ON" or nothing included,
                // turns it off.
                case "water": Map.SurroundWithWaterToggle.isOn = argument == "on"; break;
                case "min": Map.MinimumSettlementHeightSelect.value = int.Parse(argument); break;
                case "max": Map.MaximumSettlementHeightSelect.value = int.Parse(argument); break;
                case "generate": Map.GenerateMap(); break;
                case "continue": Map.MoveToChooseStartingLocation(); break;
                case "next": Map.ChangeSelectedSettlement(1); break;
                case "previous": Map.ChangeSelectedSettlement(-1); break;
                case "back": Map.ReturnToWorldGeneration(); break;
                // The press is only recorded; a script calling GetButtonDown("Cancel") sees it in
                // the frame played below.
                case "escape": Input.ButtonsDown.Add("Cancel"); break;
                case "close":
                    var menu = Object.FindObjectOfType<PauseMenu>();
                    // Only an active pause menu is found, so the inactive prefab gives null here
                    // and no frame is played.
                    if (menu == null)
                        return "no pause menu is open";
                    menu.CloseMenu();
                    break;
                case "quit":
                    // QuitGame reads nothing of its menu, so the prefab's serves when none is open.
                    (Object.FindObjectOfType<PauseMenu>() ?? Map.pauseMenu.GetComponent<PauseMenu>()).QuitGame();
                    break;
                // Returns at once, without a frame or a description. With no map texture yet, the
                // write throws and the exception text is returned.
                case "image": WriteImage(argument); return "wrote " + argument;
                default: return "unknown command: " + line;
            }
            // A frame is played after each handled command, so scripts answer the action in Update
            // before the screen is described.
            Frame();
        }
        catch (Exception e)
        {
            // Any exception from the action or the frame becomes a one-line reply, such as
            // "FormatException: ..." for a bad number, so the input loop goes on.
            return e.GetType().Name + ": " + e.Message;
        }
        return Describe();
    }

    /// <summary>
    /// Builds the screen in a fixed order: view position, settings, map with settlements, the
    /// settings continue button, the selection panel, then open pause menus. TrimEnd drops the
    /// final line break.
    /// </summary>
    public string Describe()
    {
        var screen = new StringBuilder();
        var view = Map.WorldMapView.transform.position;
        screen.AppendLine($"Map view at ({view.x}, {view.y}, {view.z})");
        if (Map.WorldSettingsImage.activeSelf)
        {
            screen.AppendLine($"World settings: size {Chosen(Map.WorldSizeSelect)}, seed \"{Map.SeedInput.text}\", "
                + $"sea level {Chosen(Map.SeaLevelSelect)}, surround with water {(Map.SurroundWithWaterToggle.isOn ? "on" : "off")}, "
                + $"settlement height from {Chosen(Map.MinimumSettlementHeightSelect)} to {Chosen(Map.MaximumSettlementHeightSelect)}");
        }
        var texture = Display.meshRenderer.sharedMaterial.mainTexture;
        if (texture != null)
        {
            screen.AppendLine($"Map {texture.width} by {texture.height}, {Settlements.SettlementList.Count} settlements:");
            foreach (var settlement in Settlements.SettlementList)
            {
                // A settlement is starred when its pixel equals the selected colour exactly in all
                // four channels, alpha included.
                var mark = texture.GetPixel(settlement.x, settlement.y).Equals(Map.selectedSettlementColor) ? "*" : " ";
                screen.AppendLine($" {mark} ({settlement.x}, {settlement.y}) {settlement.Name}, ruled by "
                    + $"{settlement.OwningFaction.FactionName} under {settlement.OwningFaction.FactionLeader}");
            }
        }
        // activeSelf is the object's own flag only; a child does not follow its parent panel. So
        // both the panel and the button are checked.
        if (Map.WorldSettingsImage.activeSelf && Map.WorldGenerationContinueButton.gameObject.activeSelf)
            screen.AppendLine("[Continue]");
        if (Map.VillageSelectionImage.activeSelf)
        {
            screen.AppendLine($"Starting settlement: \"{Map.SettlementName.text}\", faction \"{Map.RulingFactionName.text}\", "
                + $"leader \"{Map.RulingFactionLeader.text}\", martial art \"{Map.RulingFactionMartialArt.text}\"");
            if (Map.IsRulingFactionOrthodox.gameObject.activeSelf)
                screen.AppendLine($"[{(Map.IsRulingFactionOrthodox.isOn ? "x" : " ")}] Orthodox");
            if (Map.SettlementContinueButton.gameObject.activeSelf)
                screen.AppendLine("[Continue]");
        }
        foreach (var menu in Object.FindObjectsOfType<PauseMenu>())
            screen.AppendLine($"Pause menu ({menu.gameObject.name} under {menu.transform.parent.gameObject.name}): [Close] [Quit]");
        return screen.ToString().TrimEnd();
    }

    /// <summary>
    /// The map texture as a PPM image, top row first.
    /// </summary>
    private void WriteImage(string file)
    {
        var texture = Display.meshRenderer.sharedMaterial.mainTexture;
        using var stream = File.Create(file);
        // Binary PPM header: P6, the width and height, then 255 as the channel maximum. A 100 by
        // 100 map is followed by 30000 bytes, three per pixel.
        stream.Write(Encoding.ASCII.GetBytes($"P6\n{texture.width} {texture.height}\n255\n"));
        // Rows are stored from the bottom, with pixel (x, y) at y * width + x, so y counts down
        // from height - 1.
        for (var y = texture.height - 1; y >= 0; y--)
        {
            for (var x = 0; x < texture.width; x++)
            {
                var colour = texture.GetPixel(x, y);
                // Each channel is scaled to 0..255 and truncated: the shore's green of 0.85 gives
                // 216.75, which is written as 216.
                stream.Write(new[] { (byte) (colour.r * 255), (byte) (colour.g * 255), (byte) (colour.b * 255) });
            }
        }
    }

    private static string Chosen(Dropdown dropdown)
    {
        // An index within the options gives that option's text, and any other index gives the
        // number itself. Sea level 1 shows Medium; an empty dropdown at 0 shows 0.
        return dropdown.value >= 0 && dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : dropdown.value.ToString();
    }

    private static List<Dropdown.OptionData> Options(params string[] texts)
    {
        return texts.Select(text => new Dropdown.OptionData(text)).ToList();
    }

    private GameObject Panel(string name, bool active)
    {
        var panel = new GameObject(name);
        panel.transform.parent = Canvas.transform;
        panel.SetActive(active);
        return panel;
    }

    private static T Control<T>(string name, Transform parent) where T : Component, new()
    {
        var control = new GameObject(name).AddComponent<T>();
        control.transform.parent = parent;
        return control;
    }
}
