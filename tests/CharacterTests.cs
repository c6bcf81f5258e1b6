/*
 * Checks the character and art generators through their static lists, which each test clears
 * first, and reads their printed output by swapping Console.Out. The alias makes Random the
 * engine's seeded generator.
 */
using Random = UnityEngine.Random;

public class CharacterTests
{
    private static string Printed(Action print)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        print();
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void MartialArtistsTakeUnusedLastNamesAndAreClearedAndPrinted()
    {
        // One first name for each sex and three last names, so a first name shows which sex was
        // made and the last names run out after three artists.
        GameData.MartialArtistData = new GameData.MartialArtistDataSet
        {
            MaleFirstNames = new List<string> { "Hu" },
            FemaleFirstNames = new List<string> { "Lin" },
            LastNames = new List<string> { "Test Ao", "Test Bai", "Test Cui" }
        };
        MartialArtists.ClearMartialArtists();
        var faction = new Faction { FactionName = "Test Sect" };

        var woman = MartialArtists.GenerateMartialArtist(faction, null, false);
        Assert.Equal("Lin", woman.FirstName);
        Assert.Equal(100, woman.FactionRelationships[faction]);
        var others = new[] { MartialArtists.GenerateMartialArtist(faction), MartialArtists.GenerateMartialArtist(faction) };
        // The three artists get the three last names, none twice; the next one at 979 still draws
        // from the same list.
        Assert.Equal(3, others.Select(m => m.LastName).Append(woman.LastName).Distinct().Count());
        Assert.Contains(MartialArtists.GenerateMartialArtist(faction).LastName, GameData.MartialArtistData.LastNames);

        Assert.Empty(MartialArtists.GenerateMartialArtist().FactionRelationships);
        GameData.MartialArtistData.LastNames.Clear();
        Assert.Null(MartialArtists.GenerateMartialArtist(faction));
        // Five were made: the woman, two others, one after the names were all used and one with no
        // faction; the null result is not counted.
        Assert.Equal(5, MartialArtists.MartialArtistCounter);
        var lines = Printed(MartialArtists.PrintMartialArtists).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(5, lines.Length);
        // The first printed line is the first artist made: last name, first name, then sex.
        Assert.Equal(woman.LastName + " Lin - Female", lines[0]);

        MartialArtists.ClearMartialArtists();
        Assert.Empty(MartialArtists.MartialArtistList);
        Assert.Equal(0, MartialArtists.MartialArtistCounter);
    }

    [Fact]
    public void MartialArtsAreNamedForTheirFactionWithOneToThreeStances()
    {
        MartialArts.ClearMartialArts();
        var faction = new Faction { FactionName = "Test Sect", IsOrthodox = true };
        faction.AssociatedMartialArts.Add(MartialArts.GenerateMartialArt(faction));
        var second = MartialArts.GenerateMartialArt(faction);
        // With one art already in the faction, the next takes the faction name and the number 1.
        Assert.Equal("Test Sect 1", second.ArtName);
        Assert.True(second.IsOrthodox);
        Assert.Null(MartialArts.GenerateMartialArt(null));
        // The null result for a missing faction is not added to the list.
        Assert.Equal(new[] { faction.AssociatedMartialArts[0], second }, MartialArts.ArtsList);
        Assert.Equal("martial art 2 (unorthodox)", MartialArts.GenerateMartialArtName(false));

        // A fixed seed makes the sixty stance lists the same on every run, so the test can assert
        // that counts of one, two and three all appear.
        Random.InitState(3);
        var counts = Enumerable.Range(0, 60).Select(_ => MartialArts.GenerateStances()).ToList();
        Assert.Equal(new[] { 1, 2, 3 }, counts.Select(stances => stances.Count).Distinct().OrderBy(n => n));
        var stance = counts.First(stances => stances.Count == 3)[2];
        Assert.Equal("-stance 2" + Environment.NewLine, Printed(stance.PrintStanceInfo));
    }
}
