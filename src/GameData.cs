using System;
using System.Collections.Generic;

/// <summary>
/// The name data that generation draws from, loaded from the JSON resources.
/// </summary>
public static class GameData
{
    public static FactionDataSet FactionData;
    public static MartialArtistDataSet MartialArtistData;
    public static SettlementDataSet SettlementData;

    [Serializable]
    public class FactionDataSet
    {
        public List<string> FactionNames;
    }

    [Serializable]
    public class MartialArtistDataSet
    {
        public List<string> MaleFirstNames;
        public List<string> FemaleFirstNames;
        public List<string> LastNames;
    }

    [Serializable]
    public class SettlementDataSet
    {
        public List<string> SettlementNames;
    }

    /// <summary>
    /// Clears the characters, the arts and the settlements; the names used stay recorded.
    /// </summary>
    public static void ClearData()
    {
        MartialArtists.ClearMartialArtists();
        MartialArts.ClearMartialArts();
        Settlements.ClearSettlements();
    }
}
