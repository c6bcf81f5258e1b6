/*
 * Describes a martial art by name, description, orthodoxy and weapon use; Stances is created empty
 * on first read, and ToString gives the name.
 */
using System.Collections.Generic;

public class MartialArt
{
    private List<Stance> _stances;
    
    public string ArtName;
    public string Description;
    public bool IsOrthodox;
    public bool UsesWeapon;
    
    public List<Stance> Stances
    {
        get
        {
            if (_stances == null)
                _stances = new List<Stance>();
            return _stances;
        }
        set => _stances = value;
    }
    
    public override string ToString()
    {
        return ArtName;
    }
}
