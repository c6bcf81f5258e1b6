/*
 * Holds one generated character: names, sex, parents, siblings, children, faction, known arts, and
 * scored relationships to other characters and factions. Every collection property creates an
 * empty instance on first read when its field is null, so callers can add without checks.
 * Assigning null returns a property to that state.
 */
using System.Collections.Generic;

public class MartialArtist
{
    private List<MartialArtist> _siblings;
    
    private MartialArtist _father;
    private MartialArtist _mother;
    private List<MartialArtist> _children;

    /// <summary>
    /// Relationship scores keyed by the other character or faction; MartialArtists gives a
    /// character's own faction a score of 100.
    /// </summary>
    private Dictionary<MartialArtist, int> _martialArtistRelationships;
    private Dictionary<Faction, int> _factionRelationships;
    private List<MartialArt> _martialArts;

    private string _firstName;
    private string _lastName;

    private bool _isMale;

    private Faction _faction;
    
    public string FirstName
    {
        get => _firstName;
        set => _firstName = value;
    }

    public string LastName
    {
        get => _lastName;
        set => _lastName = value;
    }

    public bool IsMale
    {
        get => _isMale;
        set => _isMale = value;
    }
        

    public MartialArtist Father
    {
        get => _father;
        set => _father = value;
    }

    public MartialArtist Mother
    {
        get => _mother;
        set => _mother = value;
    }

    public List<MartialArtist> Siblings
    {
        get
        {
            // Goes through the setter rather than the field, with the same effect as the other
            // lazy getters.
            if (_siblings == null)
                Siblings = new List<MartialArtist>();
            return _siblings;
        }
        set => _siblings = value;
    }
    
    public List<MartialArtist> Children
    {
        get
        {
            if (_children == null)
                _children = new List<MartialArtist>();
            return _children;
        }
        set => _children = value;
    }

    public Faction Faction
    {
        get => _faction;
        set => _faction = value;
    }

    public Dictionary<MartialArtist, int> MartialArtistRelationships
    {
        get
        {
            if (_martialArtistRelationships == null)
                _martialArtistRelationships = new Dictionary<MartialArtist, int>();
            return _martialArtistRelationships;
        }
        set => _martialArtistRelationships = value;
    }
    
    public Dictionary<Faction, int> FactionRelationships
    {
        get
        {
            if (_factionRelationships == null)
                _factionRelationships = new Dictionary<Faction, int>();
            return _factionRelationships;
        }
        set => _factionRelationships = value;
    }

    public List<MartialArt> MartialArts
    {
        get
        {
            if (_martialArts == null)
                _martialArts = new List<MartialArt>();
            return _martialArts;
        }
        set => _martialArts = value;
    }

    /// <summary>
    /// Puts the last name first: LastName "Smith" and FirstName "Ann" give "Smith Ann". FullName
    /// returns the same text.
    /// </summary>
    public override string ToString()
    {
        return LastName + " " + FirstName;
    }

    public string FullName()
    {
        return ToString();
    }
}
