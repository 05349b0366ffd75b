/*
 * Tests how GlobalData reads its tables and answers queries over them: random clothes serials and
 * packs, hero clothes lists, sensitive words, language text, and hero suit sprites. Each test
 * builds a fresh Game, so GlobalData.Instance is recreated and its dice are seeded.
 * PERSISTENT_DATA_PATH points at the test's own temporary folder, so writing a file into game.Data
 * and calling a Load method makes the saved table replace the bundled one. Where a test needs the
 * tables that the start-up loads, it runs ToGame or a few frames first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// GlobalData's rules over the tables the start-up loads (Resources/Settings, or a saved copy under
/// persistentDataPath).
/// </summary>
public class GlobalDataTests
{
    static GlobalData Data => GlobalData.Instance;

    [Fact]
    public void RandomClothesAndPacksUseTheSuitAllAndSanjianEncodings()
    {
        using Game game = new Game();
        game.ToGame();
        // Seeding again after ToGame means the draws no longer depend on how many the start-up
        // used.
        Game.SetField(Data, "m_random", new System.Random(9));

        // SuitAll: 9 rows of cards 1..5 as group*100 + card*10 + 1; Sanjian row i holds card i+1 as
        // 100000 + (i+1)*100 + card*10 + 1.
        HashSet<int> groups = new HashSet<int>();
        HashSet<int> sanjian = new HashSet<int>();
        HashSet<int> cards = new HashSet<int>();
        for (int i = 0; i < 1000; i++)
        {
            // Worked example: group 3 and card 4 give 3*100 + 4*10 + 1 = 341. Sanjian row 2 gives
            // 100000 + 300 + 30 + 1 = 100331, which decodes back to index (100331 - 100000) / 100
            // - 1 = 2, with digit 3 = index + 1.
            int serial = Data.GetRanClothesSerial();
            Assert.Equal(1, serial % 10);
            if (serial < 100000)
            {
                Assert.InRange(serial / 100, 1, 9);
                Assert.InRange(serial / 10 % 10, 1, 5);
                groups.Add(serial / 100);
                cards.Add(serial / 10 % 10);
            }
            else
            {
                int index = (serial - 100000) / 100 - 1;
                Assert.InRange(index, 0, 4);
                Assert.Equal(index + 1, serial / 10 % 10);
                sanjian.Add(index);
            }
        }
        // These 1000 draws must reach all 9 groups, all 5 Sanjian rows and every card from 1 to 5.
        Assert.Equal(9, groups.Count);
        Assert.Equal(5, sanjian.Count);
        Assert.Equal(5, cards.Count);

        // A pack is a whole group, one of 1, 2, 3, 6, 7 and 9 (rows 0, 1, 2, 5, 6, 8).
        HashSet<int> packs = new HashSet<int>();
        for (int i = 0; i < 300; i++)
        {
            List<int> pack = new List<int>();
            Data.GetPackClothe(ref pack);
            int group = pack[0] / 100;
            // For group 6 the expected pack is 611, 621, 631, 641, 651.
            Assert.Equal(new[] { 11, 21, 31, 41, 51 }.Select(c => group * 100 + c), pack);
            packs.Add(group);
        }
        Assert.Equal(new[] { 1, 2, 3, 6, 7, 9 }, packs.OrderBy(g => g));

        // A group of one card draws that card.
        File.WriteAllText(Path.Combine(game.Data, "SuitAll.txt"), "4&&-1&&-1&&-1&&-1");
        File.WriteAllText(Path.Combine(game.Data, "Sanjian.txt"), "0&&1");
        // The single saved row is group 1, and its -1 cells add no cards, so card 4 is the only
        // draw: 1*100 + 4*10 + 1 = 141.
        Data.LoadAllSuit();
        Data.LoadAllSanjian();
        Assert.Contains(141, Enumerable.Range(0, 20).Select(i => Data.GetRanClothesSerial()));
    }

    [Fact]
    public void HeroClothesSplitUnderscoreListsAndASavedTableWinsUnlessAtStart()
    {
        using Game game = new Game();
        // Each list starts holding 99, and the load must clear it.
        List<int>[] lists = Enumerable.Range(0, 5).Select(i => new List<int> { 99 }).ToList().ToArray();
        Data.LoadHero0Clothes(ref lists[0], ref lists[1], ref lists[2], ref lists[3], ref lists[4]);
        Assert.Equal(new[] { 111, 211 }, lists[0]);
        Assert.Equal(new[] { 121 }, lists[1]);
        Assert.Equal(new[] { 151 }, lists[4]);

        // A saved table (CRLF rows, appended in order; an empty cell adds nothing) wins over
        // Resources, except when m_bStart asks for the bundled one.
        File.WriteAllText(Path.Combine(game.Data, "Hero0Clothes.txt"), "1_2_3&&4&&&&5&&6\r\n7&&&&8_9&&&&");
        // Row 1 splits into cells "1_2_3", "4", "", "5" and "6", which go to lists 0 to 4. Row 2
        // splits into "7", "", "8_9", "" and "", and these are appended. So list 0 becomes 1, 2,
        // 3, 7 and list 2 becomes 8, 9.
        Data.LoadHero0Clothes(ref lists[0], ref lists[1], ref lists[2], ref lists[3], ref lists[4]);
        Assert.Equal(new[] { 1, 2, 3, 7 }, lists[0]);
        Assert.Equal(new[] { 4 }, lists[1]);
        Assert.Equal(new[] { 8, 9 }, lists[2]);
        Assert.Equal(new[] { 6 }, lists[4]);
        Data.m_bStart = true;
        Data.LoadHero0Clothes(ref lists[0], ref lists[1], ref lists[2], ref lists[3], ref lists[4]);
        Assert.Equal(new[] { 111, 211 }, lists[0]);
    }

    [Fact]
    public void SensitiveWordsMatchAnywhereAndASavedEmptyTableReadsAsNoData()
    {
        using Game game = new Game();
        game.ToGame();
        Assert.True(Data.GetSensitiveContent("you badword you"));
        Assert.True(Data.GetSensitiveContent("说脏话"));
        Assert.False(Data.GetSensitiveContent("hold on"));
        Assert.False(Data.GetSensitiveContent(string.Empty));
        Assert.False(Data.GetSensitiveContent(null));

        // In each row the first cell is an id and the second is the word. The old words stop
        // matching, so this table replaces them rather than adding to them.
        File.WriteAllText(Path.Combine(game.Data, "Sensitivewords.txt"), "0&&eagle\r\n1&&cliff");
        Data.LoadLastWords();
        Assert.True(Data.GetSensitiveContent("the cliff"));
        Assert.False(Data.GetSensitiveContent("badword"));

        // An empty saved file (an empty first line): no data (the words held stay) and no fall back to
        // Resources.
        File.WriteAllText(Path.Combine(game.Data, "Sensitivewords.txt"), "");
        Data.LoadLastWords();
        Assert.False(Data.GetSensitiveContent("badword"));
        Assert.True(Data.GetSensitiveContent("the eagle"));
    }

    [Fact]
    public void LanguageContentFallsBackToTheKey()
    {
        using Game game = new Game();
        game.Run("frames 2");
        // The bundled language table is read within the first two frames.
        Assert.Equal("要交换两人的位置吗？", Data.GetLanContent("ExcPos"));
        Assert.Equal("NoSuchKey", Data.GetLanContent("NoSuchKey"));
        Assert.Equal(string.Empty, Data.GetLanContent(string.Empty));
        // A null key comes back as null, while an empty key comes back as an empty string.
        Assert.Null(Data.GetLanContent(null));
    }

    [Fact]
    public void HeroSuitByIdLoadsTheCardsNineFrames()
    {
        using Game game = new Game();
        Dictionary<int, Sprite> map = Game.Field<Dictionary<int, Sprite>>(Data, "m_ClothesAnimMap");
        // Asking for 1573 loads the whole block from 1571 to 1579.
        Sprite sprite = Data.GetHeroSuitByID(1573);
        Assert.Equal("1573", sprite.name);
        Assert.Equal(Enumerable.Range(1571, 9), map.Keys.OrderBy(k => k));
        // A second request returns the cached sprite. An id in the same block, such as 1579, loads
        // nothing new, so the map still holds 9.
        Assert.Same(sprite, Data.GetHeroSuitByID(1573));
        Assert.Equal("1579", Data.GetHeroSuitByID(1579).name);
        Assert.Equal(9, map.Count);
    }
}
