using UnityEngine;

public static class TextureGenerator
{
    /// <summary>
    /// The colour map is laid out row by row, as the texture's pixels are.
    /// </summary>
    public static Texture2D TextureFromColourMap(Color[] colourMap, int width, int height)
    {
        Texture2D texture = new Texture2D(width, height);
        texture.SetPixels(colourMap);
        texture.Apply();
        return texture;
    }
}
