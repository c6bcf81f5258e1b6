/*
 * Produces the height map from FastNoise fractal Perlin noise plus the scale offset, minus an
 * optional square falloff that sinks the borders, clamped to 0..1. It also counts the non-zero
 * cells into NonZeroHeightsNumber and keeps a sorted copy of them. Both are static and replaced on
 * each call.
 */
using System;
using UnityEngine;

public static class Noise
{
    public static float[] sortedArray;
    public static FastNoise noiseGenerator;
    public static float[,] noiseMap;
    public static float[,] fallOffMap;
    public static int NonZeroHeightsNumber;

    public static FastNoise InitFastNoise(int octaves, int seed, float lacunarity, float gain, float frequency)
    {
        // SetSeed below replaces this constructor seed.
        FastNoise fastNoise = new FastNoise(1337);

        fastNoise.SetFrequency(frequency);
        fastNoise.SetFractalOctaves(octaves);
        fastNoise.SetFractalGain(gain);
        fastNoise.SetFractalLacunarity(lacunarity);
        fastNoise.SetSeed(seed);
        
        return fastNoise;
    }

    public static float[,] GenerateNoiseMap(int mapWidth, int mapHeight, int seed,
        float scale, int octaves = 8, float lacunarity = 2, float gain = 0.5f, float frequency = 0.02f,
        bool generateFallOff = true)
    {
        noiseGenerator = InitFastNoise(octaves, seed, lacunarity, gain, frequency);

        // With falloff off, the all-zero map leaves the noise unchanged.
        if (generateFallOff)
            fallOffMap = Noise.GenerateFallOffMap(mapWidth, mapHeight);
        else
        {
            fallOffMap = new float[mapWidth, mapHeight];
            for (var x = 0; x < mapWidth; x++)
            {
                for (var y = 0; y < mapHeight; y++)
                {
                    fallOffMap[x, y] = 0;
                }
            }
        }
        
        noiseMap = new float[mapWidth, mapHeight];
        NonZeroHeightsNumber = 0;
        
        for (var x = 0; x < mapWidth; x++)
        {
            for (var y = 0; y < mapHeight; y++)
            {
                // For example, noise 0.3 with scale 0.1 and falloff 0.5 gives -0.1, which clamps
                // to 0 and so is left out of the count.
                noiseMap[x, y] = Mathf.Clamp01(noiseGenerator.GetPerlinFractal(x, y) + scale - fallOffMap[x, y]);
                if (noiseMap[x, y] != 0)
                    NonZeroHeightsNumber++;
            }
        }
        
        sortedArray = new float[NonZeroHeightsNumber];
        
        var sortedArrayIndex = 0;
        for (var x = 0; x < mapWidth; x++)
        {
            for (var y = 0; y < mapHeight; y++)
            {
                if (noiseMap[x, y] != 0)
                {
                    sortedArray[sortedArrayIndex++] = noiseMap[x, y];
                }
            }
        }
        
        Array.Sort(sortedArray);
                
        return noiseMap;
    }
    
    public static float[,] GenerateFallOffMap(int width, int height)
    {
        float[,] fallOffMap = new float[width,height];

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Maps each index to -1..1. The larger absolute coordinate gives a square distance
                // from the centre, equal to 1 on the first row or column.
                float x = i / (float)width * 2 - 1;
                float y = j / (float)height * 2 - 1;

                float value = Mathf.Max(Mathf.Abs(x), Mathf.Abs(y));
                fallOffMap[i, j] = Evaluate(value);
            }
        }

        return fallOffMap;
    }

    /// <summary>
    /// An S-curve on 0..1: 0 gives 0, 1 gives 1, and 0.5 gives 0.125 / (0.125 + 1.331), about
    /// 0.086. The falloff therefore stays small near the centre and climbs sharply near the edges.
    /// </summary>
    static float Evaluate(float value)
    {
        float a = 3;
        float b = 2.2f;

        return Mathf.Pow(value, a) / (Mathf.Pow(value, a) + Mathf.Pow(b - b * value, a));
    }
}
