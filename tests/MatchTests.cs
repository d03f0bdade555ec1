using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The match, from the lobby, driven by frames, touches and the engine's trigger overlaps.</summary>
public class MatchTests : GameFixture
{
    static Player P => PlayerCreateMgr.Instance.pPlayer;
    static AIPlayer Ai(int i) => PlayerCreateMgr.Instance.pLstAIPlayer[i];
    static readonly Vector3 HERE = new Vector3(0, 0, -60);

    public MatchTests() { Random.InitState(5); ToMainMenu(); }

    void StartMatch()
    {
        Click("MainPanel/StartBtn");
        Click("SelectPropPanel/BG1/Btn");
        RunUntil(() => Active("GamePanel"), 320, "game screen");
    }

    // No passengers, the player at HERE, the AIs on the far rim: a test meets only what it places.
    void Clear()
    {
        ItemCreateMgr.Instance.Recycle();
        P.transform.position = HERE;
        for (int i = 0; i < 10; i++)
            Ai(i).ResetPos(new Vector3(-80 + 16 * i, 0, 88), Vector3.zero);
        Frames(1);
    }

    // n passengers where the boat is; picked up in the next frame.
    static void Feed(PlayerBase b, int n)
    {
        for (int i = 0; i < n; i++)
            ItemCreateMgr.Instance.CreateItemPeople(b.transform.position, Vector3.zero);
        EngineHost.Frames(2);
    }

    // AI i just ahead of the player, heading away.
    static void Ram(int i) { Ai(i).ResetPos(P.transform.position + new Vector3(0, 0, 2), Vector3.zero); }

    static int Items() => Object.FindObjectsOfType<ItemPeople>().Length;
    static int Effects(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");
    static PlayerNameItem Tag(PlayerBase b) =>
        GameHost.Find("GamePanel/PlayerNameParent").GetComponentsInChildren<PlayerNameItem>(true).First(t => t.m_playerBase == b);
    string Rank(int i, string f) => TextOf("GamePanel/TeamRankingParent/Item" + i + "/" + f);

    // Frames with the AIs kept on the far rim.
    void Away(int n) { for (; n > 0; n -= 240) { Clear(); Frames(System.Math.Min(n, 240) - 1); } }

    // Units a second over half a second from HERE, the joystick pressed first.
    float Speed()
    {
        Clear();
        Run("touch began 360 240");
        Run("touch ended 360 240");
        P.transform.position = HERE;
        Frames(30);
        return (P.transform.position - HERE).magnitude * 2;
    }

    [Fact]
    public void StartMakesBoatsTagsMarkersAndPassengers()
    {
        PlayerData.Instance.pSkin = 3;
        PlayerData.Instance.pBoat = 4;
        // Spawn points read the same where the decimal separator is a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        StartMatch();
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(PlayerData.Instance.pName, P.GetPlayerName());
        Assert.Equal(3, P.GetSkinID());
        Assert.NotNull(P.transform.Find("Boat/Boat4(Clone)"));
        Assert.Equal(new Vector3(0, 0, 30), P.transform.position);
        Assert.True((new Vector3(-16.22f, 0, 25.24f) - Ai(9).transform.position).magnitude < 0.5f);
        Assert.Equal(PlayerCreateMgr.Instance.pLstSureAiName.Take(10), PlayerCreateMgr.Instance.pLstAIPlayer.Select(a => a.GetPlayerName()));
        Assert.Equal(11, Find("GamePanel/PlayerNameParent").transform.childCount - 1);
        Assert.Equal(10, Find("GamePanel/AIIconParent").transform.childCount - 1);
        Assert.Equal(100, Items());
        Frames(1);
        Assert.Equal("2:29", TextOf("GamePanel/TimeParent/Text"));
        Assert.True(Active("GamePanel/GuideParent"));
        Frames(60);
        Assert.Equal("2:28", TextOf("GamePanel/TimeParent/Text"));
        Assert.False(P.IsSuper() || P.IsShield() || Active("GamePanel/EUI_member_add"));
    }

    [Fact]
    public void PowerUpsChosenBeforeStartAndTheirTimers()
    {
        PlayerData.Instance.pMoney = 4300;
        Click("MainPanel/AdvBtn");
        Click("MainPanel/StartBtn");
        for (int id = 0; id < 3; id++)
        {
            Click("SelectPropPanel/BG1/PropParent/Prop" + id + "/Btn");
            Frames(1);
            Click("SelectPropPanel/BG1/PropParent/Prop" + id + "/BtnUse");
        }
        Click("SelectPropPanel/BG1/Btn");
        RunUntil(() => Active("GamePanel"), 320, "game screen");
        int start = Time.frameCount - 1;
        Assert.True(P.IsSuper() && P.IsShield());
        Assert.Equal(7, P.GetPeopleCount());
        Assert.True(Active("GamePanel/EUI_member_add"));
        Assert.DoesNotContain(PlayerCreateMgr.Instance.pLstAIPlayer, a => a.IsSuper() || a.IsShield());
        Assert.Equal(17f, Speed(), 0);
        Assert.True(Effects("ES_smoke_trail") > 0);

        // Super 6 s, speed-up 20 s; the shield waits for a crash.
        RunUntil(() => !P.IsSuper(), 400, "super off");
        Assert.InRange(Time.frameCount - start, 359, 362);
        Assert.False(P.transform.Find("ES_protect_cylinder").gameObject.activeSelf);
        Away(start + 1160 - Time.frameCount);
        Assert.Equal(17f, Speed(), 0);
        Frames(10);
        Assert.Equal(10f, Speed(), 0);
        Assert.True(P.IsShield());
    }

    [Fact]
    public void JoystickSteersThePlayerAndTheCameraFollows()
    {
        StartMatch();
        Clear();
        Frames(30);
        Assert.Equal(HERE, P.transform.position);
        // A long drag up takes the thumb away; the next touch still steers.
        Run("touch began 360 240");
        Run("touch moved 360 1100");
        Frames(40);
        Assert.Equal(0f, P.transform.eulerAngles.y, 1);
        Run("touch ended 360 1100");
        float x = P.transform.position.x;
        Run("touch began 360 240");
        Run("touch moved 460 240");
        Frames(40);
        Assert.Equal(90f, P.transform.eulerAngles.y, 1);
        Assert.True(P.transform.position.x > x + 3);
        Run("touch ended 460 240");
        Run("touch moved 360 340");
        Vector3 p = P.transform.position;
        Frames(30);
        Assert.Equal(90f, P.transform.eulerAngles.y, 1);
        Assert.Equal(5f, P.transform.position.x - p.x, 1);
        Transform cam = CameraMgr.Instance.pCamera.transform;
        Assert.InRange(P.transform.position.x - cam.position.x, 1f, 3f);
    }

    [Fact]
    public void AiPicksUpWhatItPassesAndTurnsAtRoadPoints()
    {
        StartMatch();
        Clear();
        Ai(0).ResetPos(HERE + new Vector3(20, 0, 0), Vector3.zero);
        ItemCreateMgr.Instance.CreateItemPeople(HERE + new Vector3(20, 0, 8), Vector3.zero);
        RunUntil(() => Ai(0).GetPeopleCount() == 3, 90, "AI pick-up");

        // Road point (40,0,40), a roll of 0 with this seed: off to its left neighbour (-40,0,40).
        Ai(1).ResetPos(new Vector3(40, 0, 30), Vector3.zero);
        RunUntil(() => Ai(1).transform.position.z > 35.2f, 40, "road point");
        Random.InitState(1);
        Frames(60);
        Assert.InRange(Ai(1).transform.eulerAngles.y, 260f, 280f);
    }

    [Fact]
    public void PauseStopsBoatsAndTheClock()
    {
        StartMatch();
        Clear();
        GlobalMgr.Instance.pPause = true;
        Vector3 a = Ai(0).transform.position;
        string clock = TextOf("GamePanel/TimeParent/Text");
        Frames(120);
        Assert.Equal(a, Ai(0).transform.position);
        Assert.Equal(clock, TextOf("GamePanel/TimeParent/Text"));
        GlobalMgr.Instance.pPause = false;
        Frames(60);
        Assert.NotEqual(clock, TextOf("GamePanel/TimeParent/Text"));
        Assert.NotEqual(a, Ai(0).transform.position);
        Assert.True(Effects("ES_water_trail") > 0);
    }

    [Fact]
    public void LevelFollowsPassengers()
    {
        StartMatch();
        Clear();
        Feed(P, 9 - P.GetPeopleCount());
        Assert.Equal("Lv0", Tag(P).m_levelText.text);
        Assert.Equal(5.5f, P.transform.Find("NamePoint").localPosition.y);
        Assert.False(P.transform.Find("ES_level_up").gameObject.activeSelf);
        Feed(P, 1);
        Frames(1);
        Assert.Equal("Lv1", Tag(P).m_levelText.text);
        Assert.Equal("队员 10", Tag(P).m_peopleText.text);
        Assert.True(P.transform.Find("ES_level_up").gameObject.activeSelf);
        Assert.Contains("Game_LevelUp", LobbyTests.Sounds());
        Assert.Equal(7f, P.transform.Find("NamePoint").localPosition.y);
        int[] counts = { 25, 45, 70, 100, 135 };
        for (int l = 2; l <= 6; l++)
        {
            Feed(P, counts[l - 2] - 1 - P.GetPeopleCount());
            Assert.Equal(l - 1, P.GetLevel());
            Feed(P, 1);
            Assert.Equal(l, P.GetLevel());
            Assert.NotNull(P.transform.Find("People" + System.Math.Min(l - 1, 3) + "(Clone)"));
        }
    }

    [Fact]
    public void PassengersPickedDroppedAndLimited()
    {
        StartMatch();
        int n = P.GetPeopleCount();
        Feed(P, 1);
        Assert.Equal(n + 1, P.GetPeopleCount());
        Assert.Equal(100, Items());
        Clear();

        // Level 1 each: both drop 2*1*1+1 = 3; they fly off, land and are picked up again.
        Feed(P, 10 - P.GetPeopleCount());
        Feed(Ai(0), 10 - Ai(0).GetPeopleCount());
        Ram(0);
        Frames(2);
        Assert.Equal(7, P.GetPeopleCount());
        Assert.Equal(7, Ai(0).GetPeopleCount());
        Assert.False(P.IsDead() || Ai(0).IsDead());
        Assert.Equal(6, Items());
        Transform down = Object.FindObjectsOfType<ItemPeople>()[0].transform;
        Vector3 land = down.position + down.rotation * new Vector3(0, 0, 8);
        land.y = 0;
        Frames(28);
        P.transform.position = land;
        Frames(10);
        Assert.False(down.gameObject.activeSelf);
        Assert.True(P.GetPeopleCount() > 7);

        // Past 150 on the water a sinking boat drops none.
        Feed(P, 3);
        while (Items() < 150)
            ItemCreateMgr.Instance.CreateItemPeople(new Vector3(0, 0, 50), Vector3.zero);
        Ram(1);
        Frames(2);
        Assert.True(Ai(1).IsDead());
        Assert.Equal(150, Items());
    }

    [Fact]
    public void LowerLevelSinksAndCountsAKill()
    {
        StartMatch();
        Clear();
        Feed(P, 10 - P.GetPeopleCount());
        Ram(0);
        Frames(2);
        Assert.True(Ai(0).IsDead());
        Assert.Equal(10, P.GetPeopleCount());
        Assert.Equal(1, P.GetKillCount());
        Assert.Equal(Ai(0).GetPeopleCount(), Items());
        Assert.Equal(1, Effects("ES_capsize"));
        Assert.Contains("Game_Crash", LobbyTests.Sounds());
        Assert.Equal("x1", TextOf("GamePanel/KillerCountImage/Text"));
        Assert.Equal("1", TextOf("GamePanel/KillerTip/Parent/center/Text"));
        Assert.True(Active("GamePanel/KillerTip"));
        Assert.False(Tag(Ai(0)).gameObject.activeSelf);
        Vector3 sunk = Ai(0).transform.position;
        Frames(121);
        Assert.Equal(0, Effects("ES_capsize"));
        Assert.Equal(sunk, Ai(0).transform.position);

        // The lower-level player sinks; the match pauses for the revive screen.
        Feed(Ai(1), 30);
        Ram(1);
        Frames(2);
        Assert.True(P.IsDead());
        Assert.Equal(1, Ai(1).GetKillCount());
        Assert.True(Active("RevivePanel") && GlobalMgr.Instance.pPause);
    }

    [Fact]
    public void SuperSinksAnyLevelAndShieldTakesOneCrash()
    {
        GlobalMgr.Instance.pIsSuper = true;
        StartMatch();
        Clear();
        Feed(Ai(0), 30);
        Ram(0);
        Frames(2);
        Assert.True(Ai(0).IsDead());
        Assert.False(P.IsDead());

        Restart();
        ToMainMenu();
        GlobalMgr.Instance.pIsShield = true;
        StartMatch();
        Clear();
        Feed(Ai(0), 30);
        int n = P.GetPeopleCount();
        Ram(0);
        Frames(2);
        Assert.False(P.IsDead() || P.IsShield());
        Assert.Equal(n, P.GetPeopleCount());
        Frames(30);
        Ram(0);
        Frames(2);
        Assert.True(P.IsDead());
    }

    [Fact]
    public void OpenFountainLaunchesTheBoat()
    {
        StartMatch();
        Clear();
        FountainMgr f = FountainMgr.pInstance;
        RunUntil(() => f.m_fountainCols.Any(c => c.enabled), 500, "a fountain open");
        P.transform.position = f.m_fountainCols.First(c => c.enabled).transform.position;
        Frames(5);
        Assert.True(P.IsFlySky() && P.transform.position.y > 0);
        Assert.DoesNotContain(f.m_fountainCols, c => c.enabled);
        Transform mark = GameObject.Find("FlySkyAimat").transform;
        Assert.True(mark.Find("Model").gameObject.activeSelf);
        Assert.Equal(new Vector3(P.transform.position.x, 0, P.transform.position.z), mark.position);
        RunUntil(() => !P.IsFlySky(), 200, "landing");
        Assert.Equal(0f, P.transform.position.y);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "ES_hit_water_level(Clone)" && t.position == P.transform.position);
        Assert.Contains("Game_Land", LobbyTests.Sounds());
        P.transform.position = HERE;
        Frames(1);
        Assert.False(mark.Find("Model").gameObject.activeSelf);
        RunUntil(() => f.m_fountainCols.Any(c => c.enabled), 200, "reopen");
    }

    [Fact]
    public void GameScreenShowsRankingTagsAndMarkers()
    {
        StartMatch();
        Clear();
        PlayerData.Instance.pMoney = 1234;
        Frames(120);
        Ai(2).ResetPos(HERE + new Vector3(8, 0, 0), new Vector3(0, 90, 0));
        Feed(Ai(2), 20);
        Frames(1);
        Assert.Equal("1234", TextOf("GamePanel/MoneyParent/Text"));
        Assert.Equal(Ai(2).GetPlayerName(), Rank(0, "NameText"));
        Assert.Equal(Ai(2).GetPeopleCount().ToString(), Rank(0, "NumText"));
        Assert.True(Tag(Ai(2)).m_firstImageObj.activeSelf);
        Assert.False(Tag(P).m_firstImageObj.activeSelf);
        Vector3 me = Tag(P).transform.localPosition, ai = Tag(Ai(2)).transform.localPosition;
        Assert.True(ai.x > me.x + 50, me + " " + ai);

        // Markers at the edge, for AIs off screen only.
        AIIconItem[] marks = Find("GamePanel/AIIconParent").GetComponentsInChildren<AIIconItem>();
        AIIconItem near = marks.First(m => m.m_playerBase == Ai(2)), far = marks.First(m => m.m_playerBase == Ai(5));
        Assert.False(near.m_showObj.activeSelf);
        Assert.True(far.m_showObj.activeSelf);
        Assert.Equal(770f, far.transform.localPosition.y);
        Frames(60);
        Assert.True(Tag(Ai(2)).transform.localPosition.x > ai.x + 50);
        Assert.True(near.m_showObj.activeSelf);
        Assert.Equal(420f, near.transform.localPosition.x);

        // A tie goes to the player (the lowest id).
        Feed(P, Ai(2).GetPeopleCount() - P.GetPeopleCount());
        Frames(1);
        Assert.Equal(P.GetPlayerName(), Rank(0, "NameText"));
        Assert.Equal(Ai(2).GetPlayerName(), Rank(1, "NameText"));
    }
}
