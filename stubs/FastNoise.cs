// A replacement for the FastNoise library, which no registry serves: gradient (Perlin) noise summed
// over octaves, with only what the game's Noise class calls.

/// <summary>
/// Each octave's frequency is the last one's times the lacunarity and its amplitude the last one's
/// times the gain; the sum is divided by the summed amplitudes, so it lies within -1..1.
/// </summary>
public class FastNoise
{
    private int _seed;
    private float _frequency = 0.01f;
    private int _octaves = 3;
    private float _gain = 0.5f;
    private float _lacunarity = 2f;

    public FastNoise(int seed)
    {
        _seed = seed;
    }

    public void SetSeed(int seed) => _seed = seed;

    public void SetFrequency(float frequency) => _frequency = frequency;

    public void SetFractalOctaves(int octaves) => _octaves = octaves;

    public void SetFractalGain(float gain) => _gain = gain;

    public void SetFractalLacunarity(float lacunarity) => _lacunarity = lacunarity;

    public float GetPerlinFractal(float x, float y)
    {
        x *= _frequency;
        y *= _frequency;
        float sum = 0, amplitude = 1, amplitudes = 0;
        for (var octave = 0; octave < _octaves; octave++)
        {
            sum += Perlin(_seed + octave, x, y) * amplitude;
            amplitudes += amplitude;
            amplitude *= _gain;
            x *= _lacunarity;
            y *= _lacunarity;
        }
        return amplitudes == 0 ? 0 : sum / amplitudes;
    }

    /// <summary>
    /// Diagonal gradients (±1, ±1) at the lattice points keep a single octave within -1..1.
    /// </summary>
    private static float Perlin(int seed, float x, float y)
    {
        var x0 = (int) MathF.Floor(x);
        var y0 = (int) MathF.Floor(y);
        float dx = x - x0, dy = y - y0;
        float u = Fade(dx), v = Fade(dy);
        var bottom = Lerp(Gradient(seed, x0, y0, dx, dy), Gradient(seed, x0 + 1, y0, dx - 1, dy), u);
        var top = Lerp(Gradient(seed, x0, y0 + 1, dx, dy - 1), Gradient(seed, x0 + 1, y0 + 1, dx - 1, dy - 1), u);
        return Lerp(bottom, top, v);
    }

    private static float Gradient(int seed, int xi, int yi, float dx, float dy)
    {
        unchecked
        {
            var hash = (uint) seed * 0x9E3779B1u ^ (uint) xi * 0x85EBCA77u ^ (uint) yi * 0xC2B2AE3Du;
            hash ^= hash >> 15;
            hash *= 0x2C1B3C6Du;
            hash ^= hash >> 12;
            return ((hash & 1) == 0 ? dx : -dx) + ((hash & 2) == 0 ? dy : -dy);
        }
    }

    private static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

    private static float Lerp(float a, float b, float t) => a + (b - a) * t;
}
