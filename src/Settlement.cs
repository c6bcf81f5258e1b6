using System.Linq;

/// <summary>
/// A settlement on the map, named and ruled by a new faction when it is made.
/// </summary>
public class Settlement
{
    public int x;
    public int y;
    public string Name;
    public Faction OwningFaction;

    public Settlement(int x, int y)
    {
        this.x = x;
        this.y = y;
        Name = DetermineName();

        OwningFaction = new Faction
        {
            FactionName = GameData.FactionData.FactionNames.Rand(),
            IsOrthodox = UnityEngine.Random.Range(0f, 1f) >= 0.5f
        };
        OwningFaction.AssociatedMartialArts.Add(MartialArts.GenerateMartialArt(OwningFaction));
        OwningFaction.FactionLeader = MartialArtists.GenerateMartialArtist(OwningFaction, OwningFaction.AssociatedMartialArts);
    }

    /// <summary>
    /// Unused names are preferred; once all have been used, any name can repeat.
    /// </summary>
    private static string DetermineName()
    {
        var allNames = GameData.SettlementData.SettlementNames;
        var notUsedNames = allNames.Where(n => !Settlements.UsedSettlementNames.Contains(n)).ToList();

        if (notUsedNames.Count == 0)
            notUsedNames = allNames;

        var name = notUsedNames.Rand();

        Settlements.UsedSettlementNames.Add(name);
        return name;
    }
}
