using System.Collections.Generic;

/// <summary>
/// A martial-arts faction with its leader and the arts it teaches.
/// </summary>
public class Faction
{
    private List<MartialArt> _associatedMartialArts;

    public string FactionName;
    public MartialArtist FactionLeader;
    public bool IsOrthodox;

    /// <summary>
    /// Created on first read so callers can add to it without a null check.
    /// </summary>
    public List<MartialArt> AssociatedMartialArts
    {
        get
        {
            if (_associatedMartialArts == null)
                _associatedMartialArts = new List<MartialArt>();
            return _associatedMartialArts;
        }
    }
}
