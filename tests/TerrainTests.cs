using UnityEngine;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TerrainTests
{
    [Fact]
    public void NoiseMapBecomesTheDisplayedTerrainMesh()
    {
        var plain = Noise.GenerateNoiseMap(40, 40, 7, 0.5f, generateFallOff: false);
        var surrounded = Noise.GenerateNoiseMap(40, 40, 7, 0.5f);

        // Noise is 0 on the lattice, so the corner holds the scale alone, which the fall-off
        // sinks below the sea; the centre has no fall-off.
        Assert.Equal(0.5f, plain[0, 0]);
        Assert.Equal(0f, surrounded[0, 0]);
        Assert.Equal(plain[20, 20], surrounded[20, 20]);
        Assert.All(surrounded.Cast<float>(), height => Assert.InRange(height, 0f, 1f));
        Assert.Equal(surrounded.Cast<float>().Count(height => height != 0), Noise.NonZeroHeightsNumber);
        var wide = Noise.GenerateNoiseMap(60, 40, 7, 0.5f);
        Assert.Equal((0f, 0f), (wide[59, 20], wide[30, 39]));

        var scene = new Scene();
        var texture = TextureGenerator.TextureFromColourMap(new Color[40 * 40], 40, 40);
        scene.Display.DrawMesh(MeshGenerator.GenerateTerrainMesh(surrounded), texture);

        var mesh = scene.Display.meshFilter.sharedMesh;
        Assert.Equal(40 * 40, mesh.vertices.Length);
        Assert.Equal(39 * 39 * 6, mesh.triangles.Length);
        Assert.Equal(new[] { 40, 41, 0, 1, 0, 41 }, mesh.triangles.Take(6));
        var vertex = mesh.vertices[2 * 40 + 5];
        Assert.Equal((19.5f - 5, surrounded[5, 2], 19.5f - 2), (vertex.x, vertex.y, vertex.z));
        Assert.Same(texture, scene.Display.meshRenderer.sharedMaterial.mainTexture);
    }
}
