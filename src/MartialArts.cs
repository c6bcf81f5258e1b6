/*
 * Builds martial arts for factions along with their stance lists, drawing weapon use and stance
 * count from UnityEngine.Random, and clears that state on request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Holds the generated arts; _martialArtsCount counts them and is used only in the generated
/// names.
/// </summary>
public static class MartialArts
{
    private static List<MartialArt> _arts;

    public static List<MartialArt> ArtsList
    {
        get
        {
            if (_arts == null)
                _arts = new List<MartialArt>();
            return _arts;
        }
    }
    
    public static int _martialArtsCount = 0;
    
    public static void ClearMartialArts()
    {
        _martialArtsCount = 0;
        _arts = null;
    }

    /// <summary>
    /// Names the art after the faction plus the faction's current art count, such as "Iron Gate 0"
    /// while the faction has none. This method does not add the art to the faction's list. A null
    /// faction or any other exception returns null with nothing recorded.
    /// </summary>
    public static MartialArt GenerateMartialArt(Faction owningFaction)
    {
        try
        {
            MartialArt martialArt = new MartialArt();

            martialArt.IsOrthodox = owningFaction.IsOrthodox;
            martialArt.ArtName = owningFaction.FactionName + " " + owningFaction.AssociatedMartialArts.Count;
            martialArt.UsesWeapon = Random.Range(0f, 1f) >= 0.5f;

            martialArt.Stances = GenerateStances();

            _martialArtsCount++;
            ArtsList.Add(martialArt);
            return martialArt;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Uses the global count, giving for example "martial art 3 (orthodox)".
    /// </summary>
    public static string GenerateMartialArtName(bool isOrthodox)
    {
        string artName = "martial art " + _martialArtsCount;
        artName += !isOrthodox ? " (unorthodox)" : " (orthodox)";
        return artName;
    }

    public static List<Stance> GenerateStances()
    {
        List<Stance> stances = new List<Stance>();

        int stanceCount = 0;

        // The int overload excludes its upper bound, so this makes 1 to 3 stances, named "stance
        // 0" upward.
        int numberOfStances = Random.Range(1, 4);
        for (int i = 0; i < numberOfStances; i++)
        {
            stances.Add(new Stance
            {
                StanceName = "stance " + stanceCount++
            });
        }

        return stances;
    }
}
