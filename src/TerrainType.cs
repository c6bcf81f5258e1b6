using UnityEngine;

/// <summary>
/// A region of the map: cells up to its height take its colour.
/// </summary>
[System.Serializable]
public struct TerrainType
{
    public string name;
    public float height;
    public Color colour;
}
