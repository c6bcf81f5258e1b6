/*
 * Creates characters and keeps them in a shared static list with a running count. Each new
 * character gets a sex, a first name from the matching list in GameData.MartialArtistData, and a
 * last name chosen to avoid repeats until the pool runs out. The faction and art list are optional
 * and stored as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MartialArtists
{
    /// <summary>
    /// Chance that a character without a set sex is male: a draw below 0.8 in 0..1 gives male.
    /// </summary>
    private const float LIKELIHOOD_FOR_MALE = 0.8f;

    public static int MartialArtistCounter = 0;

    private static List<string> s_lastNamesUsed;

    private static List<string> LastNamesUsed
    {
        get
        {
            if (s_lastNamesUsed == null)
                s_lastNamesUsed = new List<string>();
            return s_lastNamesUsed;
        }
        set => s_lastNamesUsed = value;
    }

    private static List<MartialArtist> _martialArtists;

    public static List<MartialArtist> MartialArtistList
    {
        get
        {
            if (_martialArtists == null)
                _martialArtists = new List<MartialArtist>();
            return _martialArtists;
        }
        set => _martialArtists = value;
    }
    
    /// <summary>
    /// Resets the counter and the list; the record of used last names is not cleared here.
    /// </summary>
    public static void ClearMartialArtists()
    {
        MartialArtistCounter = 0;
        _martialArtists = null;
    }

    public static void PrintMartialArtists()
    {
        foreach (var martial in MartialArtistList)
            Debug.Log(martial + " - " + (martial.IsMale ? "Male" : "Female"));
    }
    
    public static MartialArtist GenerateMartialArtist(
        Faction faction = null, 
        List<MartialArt> arts = null,
        bool? isMale = null)
    {
        // Any exception returns null, and a failure in the naming steps leaves the counter and
        // list unchanged.
        try
        {
            MartialArtist martial = new MartialArtist();

            if (isMale != null)
                martial.IsMale = isMale.Value;
            else
                martial.IsMale = UnityEngine.Random.Range(0f, 1f) < LIKELIHOOD_FOR_MALE;

            martial.FirstName = martial.IsMale
                ? GameData.MartialArtistData.MaleFirstNames.Rand()
                : GameData.MartialArtistData.FemaleFirstNames.Rand();
            martial.LastName = DetermineLastName();

            martial.Faction = faction;
            if (faction != null)
                martial.FactionRelationships.Add(faction, 100);
            // A null arts list is stored as null; the MartialArts getter later replaces it with an
            // empty list.
            martial.MartialArts = arts;

            MartialArtistCounter++;
            
            MartialArtistList.Add(martial);
            return martial;
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static string DetermineLastName()
    {
        List<string> allLastNames = GameData.MartialArtistData.LastNames;
        // Each pick is added to LastNamesUsed, so names repeat only once every name in the data
        // has been used; after that the full list is drawn from again.
        List<string> notUsedLastNames = allLastNames.Where(x => !LastNamesUsed.Any(y => y.Equals(x))).ToList();

        if (notUsedLastNames.Count() == 0)
        {
            notUsedLastNames = GameData.MartialArtistData.LastNames;
        }

        string lastName = notUsedLastNames.Rand();
            
        LastNamesUsed.Add(lastName);
        return lastName;
    }
}
