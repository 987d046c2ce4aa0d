/*
 * Checks single game rules on small hand-built scenes: how chat text is split into lines by width,
 * how a login or chat packet is laid out, how a cost scales by a count, how a weighted random pick
 * spreads, how experience maps to ranks, and how the adventure countdown fills the tip line. Each
 * test resets the shared engine world first, so nothing from an earlier test leaks in.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
    // UnitInfo owns the tip line at the bottom of the screen; its Start reads AsynClient's address.
    static UnitInfo Info()
    {
        GameObject go = new GameObject("UnitInfo");
        go.AddComponent<AsynClient>();
        UnitInfo info = go.AddComponent<UnitInfo>();
        info.IsOnSend = false; // no save round every 3 s
        info.XiaFangTiShi1 = new GameObject("XiaFangTiShi1");
        new GameObject("Text").AddComponent<Text>().transform.SetParent(info.XiaFangTiShi1.transform);
        info.XiaFangTiShi1.SetActive(false);
        return info;
    }

    static string TipText(UnitInfo info)
    {
        return info.XiaFangTiShi1.transform.GetChild(0).GetComponent<Text>().text;
    }

    [Fact]
    public void ChatMessageSplitsIntoLinesUnderTheWeightedLimit()
    {
        TestScene.Reset();
        MessageManager chat = new GameObject("Chat").AddComponent<MessageManager>();
        chat.msgLength = 10;
        // Each call queues one message's lines, copies them out and empties the queue, so the next
        // call sees only its own lines.
        string[] Lines(string msg)
        {
            chat.CollectMsg(msg);
            string[] lines = chat.OutputQueue.ToArray();
            chat.OutputQueue.Clear();
            return lines;
        }
        Assert.Empty(Lines(""));
        Assert.Equal(new[] { "hello" }, Lines("hello"));
        // Lines stay strictly under the limit of 10: nine narrow characters weigh 9, and a tenth
        // would reach 10, so it opens a new line.
        Assert.Equal(new[] { "012345678", "9" }, Lines("0123456789"));
        Assert.Equal(new[] { "abcdefghi", "jklmnopqr", "st" }, Lines("abcdefghijklmnopqrst"));
        Assert.Equal(new[] { "你好世界", "再见" }, Lines("你好世界再见")); // a wide char counts 2
        // Two narrow and three wide characters weigh 2 + 6 = 8; the next wide character would make
        // 10, so it moves on.
        Assert.Equal(new[] { "ab你好世", "界" }, Lines("ab你好世界"));
    }

    [Fact]
    public void ChatPacketIsTypeNameLengthNameSlotThenText()
    {
        TestScene.Reset();
        UnitInfo info = Info();
        AsynClient client = info.GetComponent<AsynClient>();
        foreach (var (name, type, number, text) in new[] {
            ("Tom", NetBagType.Login, 0, "Tom joined our game."), ("小明", NetBagType.Message, 1, "hi 你好") })
        {
            info.UserName = name;
            byte[] body = Encoding.UTF8.GetBytes(text), nameBytes = Encoding.UTF8.GetBytes(name);
            byte[] bag = client.AddBagHead(body, type);
            // 22 header bytes: 2 for the type, 2 for the name's byte length and an 18-byte name
            // slot padded with zeros, then the body unchanged.
            Assert.Equal(22 + body.Length, bag.Length);
            Assert.Equal(number, BitConverter.ToInt16(bag, 0));
            Assert.Equal(nameBytes.Length, BitConverter.ToInt16(bag, 2));
            Assert.Equal(nameBytes, bag.Skip(4).Take(nameBytes.Length));
            Assert.All(bag.Skip(4 + nameBytes.Length).Take(18 - nameBytes.Length), b => Assert.Equal(0, b));
            Assert.Equal(body, bag.Skip(22));
        }
        info.UserName = "ab一二三四五六"; // 20 bytes: cut before the character that passes the 18-byte slot
        byte[] cut = client.AddBagHead(Encoding.UTF8.GetBytes("hi"), NetBagType.Message);
        Assert.Equal(17, BitConverter.ToInt16(cut, 2));
        // Six wide characters take 3 UTF-8 bytes each, so the name is 2 + 18 = 20 bytes. Dropping
        // the last gives 17, and the slot's 18th byte stays zero.
        Assert.Equal("ab一二三四五\0", Encoding.UTF8.GetString(cut, 4, 18));
        Assert.Equal("hi", Encoding.UTF8.GetString(cut, 22, cut.Length - 22));
    }

    [Fact]
    public void CostTimesCountScalesEveryResourceAndKeepsTheUnitCost()
    {
        Cost one = BuBing.CalculateTotalCost(1, DetailedArmyTypeEnum.SpaceArmy); // 25 coin, 12, 12, 1 people
        Cost four = one * 4; // as CreateArmyDialog checks four of them
        Assert.Equal(new[] { 100, 48, 48, 0, 4 }, new[] { four.coin, four.yuanLiao, four.dianLi, four.shuiJing, four.renKou });
        // Multiplying returns a scaled cost and leaves the unit cost as it was; a zero crystal
        // cost stays zero.
        Assert.Equal(new[] { 25, 12, 12, 0, 1 }, new[] { one.coin, one.yuanLiao, one.dianLi, one.shuiJing, one.renKou });
    }

    [Fact]
    public void RandomWithWeightPicksInProportionToWeight()
    {
        // A fixed seed makes the 12000 draws repeatable. With weights 5, 5, 2 the expected counts
        // are 5000, 5000 and 2000, and each range allows 300 either way.
        UnityEngine.Random.InitState(7);
        int[] Count(params float[] weights)
        {
            RandomWithWeight random = new RandomWithWeight(weights);
            int[] counts = new int[weights.Length];
            for (int i = 0; i < 12000; i++) counts[random.RandomResult()]++;
            return counts;
        }
        int[] n = Count(5, 5, 2);
        Assert.InRange(n[0], 4700, 5300);
        Assert.InRange(n[1], 4700, 5300);
        Assert.InRange(n[2], 1700, 2300);
        Assert.Equal(new[] { 0, 12000, 0 }, Count(0, 1, 0));
        Assert.Equal(new[] { 0, 0, 12000 }, Count(0, 0, 0)); // no weight at all: the last
    }

    [Fact]
    public void PromotionsAndRankListFollowOneCurve()
    {
        GameManager game = TestScene.Build();
        PlayerManager aa = game.players[0];
        // Each rank costs 1.2 times the last, rounded down: 1000, 1200, 1440, 1728, 2073.
        foreach (var (total, title) in new[] { (999f, 0), (1000f, 1), (2199f, 1), (2200f, 2), (3640f, 3), (5368f, 4) })
        {
            aa.AddExp(total - aa.exp);
            Assert.Equal(title, aa.title);
            Assert.Equal(title, RankManager.GetTitle(total));
        }
        // 5368 is exactly 1000 + 1200 + 1440 + 1728, so nothing carries into rank 4, and the next
        // step is 2073.
        Assert.Equal(0f, aa.curEXP);
        Assert.Equal(2073f, aa.MaxExp);
        Assert.Equal("2LT-5", UIInformationPanel.instance.TitleName.text);
        Assert.Equal(50, RankManager.GetTitle(1e12f)); // the top rank
        Assert.Empty(TestScene.Log);
    }

    [Fact]
    public void AdventureCountdownShowsMinutesAndSeconds()
    {
        TestScene.Reset();
        UnitInfo info = Info();
        AdventureModeManager adventure = new GameObject("Adventure").AddComponent<AdventureModeManager>();
        adventure.TimeLimit = 1000;
        adventure.startTick = true;
        foreach (var (left, shown) in new[] { (125.7f, "02 : 05"), (59.5f, "00 : 59"), (600.5f, "10 : 00"), (0.5f, "00 : 00") })
        {
            // Set one fixed step short, so after Engine.Step the time left is exactly the value
            // under test. Seconds are cut, not rounded: 125.7 gives 2 minutes 5 seconds, and 0.5
            // gives 00 : 00.
            adventure.curTime = adventure.TimeLimit - left - Time.fixedDeltaTime; // the frame adds its step
            Engine.Step();
            Assert.True(info.XiaFangTiShi1.activeSelf);
            Assert.Equal(shown, TipText(info));
        }
        Assert.Empty(TestScene.Log);
    }
}
