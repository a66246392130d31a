/*
 * Writes a dictionary of progress arrays, weapon info and a score to a binary file and reads it
 * back, checking that nested arrays and the boxed int survive the round trip.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class SaveTests : WorldTest
{
    [Fact]
    public void SaveFileRoundTripsThroughDataSerializer()
    {
        string file = Path.Combine(dataPath, "Data.dat");
        ModeData mode = new ModeData { ID = "2", locked = false, levels = new[] { new LevelData { ID = "1", locked = false } } };
        DataSerializer.WriteBinaryFile(new Dictionary<string, object>
        {
            { "Game Progress", new[] { mode } },
            { "Weapon Info", new[] { new SavePurchasableItem { ID = "spear", purchased = true, selected = true } } },
            { "Score", 250 },
        }, file);

        Dictionary<string, object> read = DataSerializer.ReadBinaryFile<Dictionary<string, object>>(file);

        Assert.Equal("2", ((ModeData[])read["Game Progress"])[0].ID);
        Assert.False(((ModeData[])read["Game Progress"])[0].levels[0].locked);
        Assert.True(((SavePurchasableItem[])read["Weapon Info"])[0].selected);
        Assert.Equal(250, (int)read["Score"]);
    }
}
