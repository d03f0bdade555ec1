using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Power-ups before a match (SelectPropPanel) and the matching lobby.</summary>
public class LobbyTests : GameFixture
{
    const string PROPS = "SelectPropPanel/BG1/PropParent/Prop";

    public LobbyTests() { ToMainMenu(); }

    static int[] Counts() =>
        new[] { PlayerData.Instance.pSpeedUpPropCount, PlayerData.Instance.pSuperPropCount, PlayerData.Instance.pShieldPropCount };

    public static string[] Sounds() =>
        GameObject.Find("SEHAudioManager").GetComponents<AudioSource>()[1].OneShots.Select(c => c.name).ToArray();

    [Fact]
    public void PropPanelBuysUsesAndReturns()
    {
        PlayerData.Instance.pMoney = 1500;
        Click("MainPanel/StartBtn");
        Click(PROPS + "0/Btn");
        Assert.Equal(500, PlayerData.Instance.pMoney);
        Assert.True(Active("GetPanel"));
        Frames(1);
        Assert.Equal("数量：1", TextOf(PROPS + "0/TexNum"));
        Assert.False(Active(PROPS + "0/Btn"));

        Click(PROPS + "0/BtnUse");
        Frames(1);
        Assert.True(GlobalMgr.Instance.pIsSpeedUp);
        Assert.Equal(0, PlayerData.Instance.pSpeedUpPropCount);
        Assert.True(Active(PROPS + "0/Useing"));
        Assert.False(Active(PROPS + "0/Btn") || Active(PROPS + "0/BtnUse"));

        Click("SelectPropPanel/BG1/BtnReturn");
        Assert.False(Active("SelectPropPanel"));
        Assert.True(Active("MainPanel"));
    }

    [Fact]
    public void PricesAndShortOfCoins()
    {
        int[] price = { 1000, 2000, 1300 };
        Click("MainPanel/StartBtn");
        for (int id = 0; id < 3; id++)
        {
            // One coin short (checked once): the notice, nothing bought. Exactly the price: bought down to 0.
            if (id == 0)
            {
                PlayerData.Instance.pMoney = price[id] - 1;
                Click(PROPS + id + "/Btn");
                Assert.Equal(price[id] - 1, PlayerData.Instance.pMoney);
                Assert.Equal("金币不足！", TextOf("TipPanel/TextParent/Text"));
                Assert.Equal(0, Counts()[id]);
            }
            PlayerData.Instance.pMoney = price[id];
            Click(PROPS + id + "/Btn");
            Assert.Equal(0, PlayerData.Instance.pMoney);
            Assert.Equal(1, Counts()[id]);
        }
        Restart();
        ToMainMenu();
        Assert.Equal(new[] { 1, 1, 1 }, Counts());
        Assert.Equal(0, PlayerData.Instance.pMoney);

        // Super and shield set their own flags only.
        Click("MainPanel/StartBtn");
        Click(PROPS + "1/BtnUse");
        Click(PROPS + "2/BtnUse");
        Frames(1);
        Assert.Equal(new[] { 1, 0, 0 }, Counts());
        Assert.False(GlobalMgr.Instance.pIsSpeedUp);
        Assert.True(GlobalMgr.Instance.pIsSuper && GlobalMgr.Instance.pIsShield);
        Assert.True(Active(PROPS + "0/BtnUse") && Active(PROPS + "1/Useing") && Active(PROPS + "2/Useing"));
    }

    [Fact]
    public void LobbyShowsRowsThenStartsMatch()
    {
        PlayerData.Instance.pPlayGame = 9;
        PlayerData.Instance.pPlayGameWin = 7;
        PlayerData.Instance.pDance = 3;
        Click("MainPanel/StartBtn");
        Click("SelectPropPanel/BG1/Btn");
        int start = Time.frameCount;
        Assert.False(Active("SelectPropPanel") || Active("MainPanel"));
        Assert.True(Active("MatchingPanel") && GlobalMgr.Instance.pPause);
        Assert.Equal("Dance3", Find("MatchingPanel/3D").GetComponentInChildren<Animator>().LastTrigger);
        Assert.Equal(PlayerData.Instance.pName, TextOf("MatchingPanel/MyItem/NameText"));
        Assert.Equal("胜率77%", TextOf("MatchingPanel/MyItem/WinText"));

        // One row every 0.2 s (12 frames).
        for (int i = 0; i < 10; i++)
        {
            RunUntil(() => Active("MatchingPanel/ItemParent/Item" + i), 13, "row " + i);
            Assert.False(Active("MatchingPanel/ItemParent/Item" + (i + 1)));
        }
        var names = Enumerable.Range(0, 10).Select(i => TextOf("MatchingPanel/ItemParent/Item" + i + "/NameText")).ToList();
        Assert.Equal(PlayerCreateMgr.Instance.pLstSureAiName.Take(10), names);
        Assert.Equal(10, names.Distinct().Count());

        // At 1 s the match is made, still paused; at 5 s the game screen opens.
        RunUntil(() => PlayerCreateMgr.Instance.pPlayer != null, 60, "match start");
        Assert.Equal(10, PlayerCreateMgr.Instance.pLstAIPlayer.Count);
        Assert.True(GlobalMgr.Instance.pPause && Active("MatchingPanel"));
        RunUntil(() => Active("GamePanel"), 300, "game panel");
        Assert.InRange(Time.frameCount - start, 298, 301);
        Assert.False(Active("MatchingPanel") || GlobalMgr.Instance.pPause);
        Assert.Matches("^Bgm_Game0[12]$", GameHost.Music());
        Assert.Contains("Game_Start", Sounds());
    }

    [Fact]
    public void WinRatesFollowGradingAndNamesAvoidPlayer()
    {
        Run("type MainPanel/InputFieldBG/InputField 海豚");
        Click("MainPanel/StartBtn");
        Click("SelectPropPanel/BG1/Btn");
        // grading, games, wins, shown rate, opponents' range; the lobby shown again for each
        int[,] cases = { { 0, 0, 0, 0, 10, 35 }, { 1, 3, 1, 33, 22, 54 }, { 2, 3, 2, 66, 34, 64 }, { 3, 1, 1, 100, 41, 69 }, { 6, 7, 0, 0, 55, 99 } };
        for (int c = 0; c < 5; c++)
        {
            PlayerData d = PlayerData.Instance;
            d.pGrading = cases[c, 0]; d.pPlayGame = cases[c, 1]; d.pPlayGameWin = cases[c, 2];
            Panel<MatchingPanel>("MatchingPanel").Show();
            Assert.Equal("海豚", TextOf("MatchingPanel/MyItem/NameText"));
            Assert.Equal("胜率" + cases[c, 3] + "%", TextOf("MatchingPanel/MyItem/WinText"));
            for (int i = 0; i < 10; i++)
            {
                string win = TextOf("MatchingPanel/ItemParent/Item" + i + "/WinText");
                Assert.InRange(int.Parse(win.Substring(2, win.Length - 3)), cases[c, 4], cases[c, 5]);
                Assert.NotEqual("海豚", TextOf("MatchingPanel/ItemParent/Item" + i + "/NameText"));
            }
        }
    }
}
