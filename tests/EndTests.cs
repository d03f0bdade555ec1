/*
 * Drives whole matches from the main menu and checks how they end. StartMatch clears the water and
 * parks the ten AIs away from the player. Feed and Ram then build a fixed fight, and Sink combines
 * them so that the player sinks with exactly `above` AIs holding more passengers. The tests then
 * walk the revive screen, the end screen, grading points and payouts through frame counts, screen
 * text, PlayerData and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A match from the menu with only the boats a test places near the player, and its end by sinking.</summary>
public abstract class EndFixture : GameFixture
{
    protected static Player P => PlayerCreateMgr.Instance.pPlayer;
    protected static AIPlayer Ai(int i) => PlayerCreateMgr.Instance.pLstAIPlayer[i];
    protected static PlayerData D => PlayerData.Instance;

    /// <summary>
    /// Random.InitState(7) fixes the random sequence, so the frame counts and positions asserted
    /// below repeat from run to run.
    /// </summary>
    protected EndFixture() { Random.InitState(7); ToMainMenu(); }

    // No passengers on the water, the player at (0,0,-60), the AIs landed and parked on the far rim.
    protected void StartMatch()
    {
        Click("MainPanel/StartBtn");
        Click("SelectPropPanel/BG1/Btn");
        // The menu buttons start the match. The waits allow up to 320 frames for the game screen
        // and 200 more for every AI to stop flying.
        RunUntil(() => Active("GamePanel"), 320, "game screen");
        RunUntil(() => !PlayerCreateMgr.Instance.pLstAIPlayer.Any(a => a.IsFlySky()), 200, "AIs landed");
        ItemCreateMgr.Instance.Recycle();
        P.transform.position = new Vector3(0, 0, -60);
        // The AIs stand 16 apart at x = -80, -64 … 64 on z = 88, which is 148 units ahead of the
        // player at z = -60.
        for (int i = 0; i < 10; i++)
            Ai(i).ResetPos(new Vector3(-80 + 16 * i, 0, 88), Vector3.zero);
        Frames(1);
    }

    // The boat picks up passengers placed on it until it has n.
    protected static void Feed(PlayerBase b, int n)
    {
        // Counting starts from the boat's current load, so a boat already holding n or more gets
        // nothing. Each passenger is created at the boat's position so that it is picked up within
        // the two frames.
        for (int i = b.GetPeopleCount(); i < n; i++)
            ItemCreateMgr.Instance.CreateItemPeople(b.transform.position, Vector3.zero);
        EngineHost.Frames(2);
    }

    // AI i onto the player's boat; the engine's trigger overlap runs the crash.
    protected static void Ram(int i)
    {
        // The AI is put 2 units in z from the player so the two overlap. Two frames are run so the
        // crash has been handled before the caller checks.
        Ai(i).ResetPos(P.transform.position + new Vector3(0, 0, 2), Vector3.zero);
        EngineHost.Frames(2);
    }

    // The player (20 passengers) sinks `kills` AIs (2 or 3), then sinks under AI 0; AIs 0..above-1 end with 25.
    protected void Sink(int above = 1, int kills = 0)
    {
        // Trace for Sink(1, 1): the player gets 20 passengers, rams AI 9 and sinks it, AI 0 is fed
        // to 25, and ramming AI 0 sinks the player. The one AI above the player makes the placing
        // 2, as the end-screen tests assert.
        Feed(P, 20);
        for (int i = 0; i < kills; i++)
            Ram(9 - i);
        for (int i = 0; i < above; i++)
            Feed(Ai(i), 25);
        Ram(0);
        Assert.True(P.IsDead() && Active("RevivePanel"));
    }
}

/// <summary>Sinking, reviving, and the end of a match.</summary>
public class EndTests : EndFixture
{
    /// <summary>
    /// The name tag whose m_playerBase is this boat, searched among inactive tags as well.
    /// </summary>
    static PlayerNameItem Tag(PlayerBase b) =>
        GameHost.Find("GamePanel/PlayerNameParent").GetComponentsInChildren<PlayerNameItem>(true).First(t => t.m_playerBase == b);

    [Fact]
    public void SinkingOffersAReviveThatBringsThePlayerBack()
    {
        D.pSkin = 3;
        D.pBoat = 2;
        StartMatch();
        Sink();
        Assert.True(GlobalMgr.Instance.pPause);
        Assert.False(Tag(P).gameObject.activeSelf);
        Transform model = Find("RevivePanel/3D/Model").transform;
        Assert.NotNull(model.Find("Boat2(Clone)"));
        Assert.Equal("Skin3", model.Find("PlayerLevel1/Body").GetComponent<SkinnedMeshRenderer>().sharedMaterial.name);
        // The revive countdown reads 11 and drops to 10 after 60 frames, which is one second at
        // 1/60 s a frame. Over that second the model turns 80 degrees, checked to one decimal
        // place.
        Assert.Equal("11", TextOf("RevivePanel/TextTime"));
        float turn = model.localEulerAngles.y;
        Frames(60);
        Assert.Equal("10", TextOf("RevivePanel/TextTime"));
        Assert.Equal(80f, model.localEulerAngles.y - turn, 1);
        string clock = TextOf("GamePanel/TimeParent/Text");

        Click("RevivePanel/ReviveBtn");
        Assert.False(Active("RevivePanel") || P.IsDead() || GlobalMgr.Instance.pPause);
        Assert.True(P.GetComponent<CharacterController>().enabled && P.GetComponent<BoxCollider>().enabled);
        Assert.True(Tag(P).gameObject.activeSelf);
        Assert.Equal(0f, P.transform.position.y);
        Assert.Equal(2, P.GetPeopleCount());
        Vector3 me = P.transform.position;
        // After reviving, the player is at least 25 units from every AI and carries 2 passengers.
        Assert.All(PlayerCreateMgr.Instance.pLstAIPlayer, a => Assert.True((a.transform.position - me).magnitude >= 25));
        Frames(60);
        // The match clock moving again after 60 frames shows the match is no longer paused.
        Assert.NotEqual(clock, TextOf("GamePanel/TimeParent/Text"));
        Assert.False(Active("RevivePanel") || Active("EndPanel"));
    }

    [Fact]
    public void CloseOrTheCountdownEndsTheMatchAndTheNextOneToo()
    {
        StartMatch();
        Sink();
        Click("RevivePanel/CloseBtn");
        Assert.True(Active("EndPanel"));
        Assert.False(Active("RevivePanel") || Active("GamePanel") || GlobalMgr.Instance.pPause);
        Click("EndPanel/BtnContinue");

        StartMatch();
        Sink();
        // Left alone, the revive countdown ends the match after 655 to 662 frames and reaches "0".
        // This second match makes the play count 2.
        Assert.InRange(RunUntil(() => Active("EndPanel"), 700, "countdown"), 655, 662);
        Assert.Equal("0", TextOf("RevivePanel/TextTime"));
        Assert.False(Active("RevivePanel") || Active("GamePanel") || GlobalMgr.Instance.pPause);
        Assert.Equal(2, D.pPlayGame);
    }

    [Fact]
    public void ClockRunningOutEndsTheMatchOnce()
    {
        StartMatch();
        Feed(P, 140); // level 6: no AI sinks it or catches up, so it places first
        // The wait allows up to 9100 frames, about 152 seconds, for the clock to stop the match.
        RunUntil(() => GlobalMgr.Instance.pPause, 9100, "clock at 0");
        Assert.Equal("0:00", TextOf("GamePanel/TimeParent/Text"));
        int kills = P.GetKillCount();
        Transform cam = CameraMgr.Instance.pCamera.transform;
        // The camera stays at height 30 when the clock stops. It rises past 30.5 within 29 to 32
        // frames, the end screen follows 57 to 62 frames later, and by then the camera is above
        // 44.
        Assert.Equal(30f, cam.position.y, 2);
        Assert.InRange(RunUntil(() => cam.position.y > 30.5f, 60, "dead camera"), 29, 32);
        Assert.InRange(RunUntil(() => Active("EndPanel"), 90, "end screen"), 57, 62);
        Assert.True(cam.position.y > 44);
        Frames(120);
        // First place gives 200 for ranking and 20 for each kill the player made during the match.
        Assert.Equal("1", TextOf("EndPanel/RankImage/TextRank"));
        Assert.Equal("+100积分", TextOf("EndPanel/TextScore"));
        Assert.Equal("200", TextOf("EndPanel/AwardRanking/TextAwardRanking"));
        Assert.Equal((kills * 20).ToString(), TextOf("EndPanel/AwardKill/TextAwardKill"));
        Assert.Equal(100, D.pGradingScore);
        Assert.Equal(1, D.pPlayGame);
        Assert.Equal(1, D.pPlayGameWin);
    }

    [Fact]
    public void EndScreenScoresRecyclesPaysOnceAndReturnsToTheMenu()
    {
        // A score of 330 plus the 70 for placing 2 gives 400, saved along with grading 1. The
        // power-up flags are set only to show that the end of the match clears them.
        D.pGradingScore = 330;
        D.pMoney = 1000;
        StartMatch();
        GlobalMgr g = GlobalMgr.Instance;
        g.pIsSpeedUp = g.pIsSuper = g.pIsShield = true;
        Sink(1, 1);
        Click("RevivePanel/CloseBtn");
        Assert.Equal("2", TextOf("EndPanel/RankImage/TextRank"));
        Assert.Equal("+70积分", TextOf("EndPanel/TextScore"));
        Assert.Equal("160", TextOf("EndPanel/AwardRanking/TextAwardRanking"));
        Assert.Equal("20", TextOf("EndPanel/AwardKill/TextAwardKill"));
        Assert.Equal(400, PlayerPrefs.GetInt("GradingScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("Grading"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayGame"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayGameWin"));
        Assert.Equal("Bgm_End", GameHost.Music());

        // Recycled: boats, passengers, name tags, markers, power-up flags.
        Assert.Null(P);
        Assert.Empty(Object.FindObjectsOfType<PlayerBase>());
        Assert.Empty(Object.FindObjectsOfType<ItemPeople>());
        Assert.Equal(1, Find("GamePanel/PlayerNameParent").transform.childCount);
        Assert.Equal(1, Find("GamePanel/AIIconParent").transform.childCount);
        Assert.False(g.pIsSpeedUp || g.pIsSuper || g.pIsShield);

        Click("EndPanel/BtnContinue");
        Assert.Equal(1000 + 198, D.pMoney); // (160 + 20) * 1.1
        Assert.Equal(1198, PlayerPrefs.GetInt("Money"));
        Assert.True(Active("MainPanel") && Active("GradingTipPanel/Up"));
        Assert.False(Active("EndPanel") || Active("GradingTipPanel/Down"));
        // The grading tip hides itself 208 to 211 frames after the return to the menu, and the
        // money paid stays as it was.
        Assert.InRange(RunUntil(() => !Active("GradingTipPanel"), 240, "tip hidden"), 208, 211);
        Assert.Equal(1198, D.pMoney);
    }

    [Fact]
    public void PlacingPointsGradingAndPayouts()
    {
        // Each row gives the AIs above the player (placing is above + 1), the kills, the grading
        // score and grading before the match, the expected score text, score and grading after,
        // which grading tip shows, the end button, and the money paid from 0. For example, 401 - 2
        // = 399 drops grading 1 to 0 and shows Down, while 3 - 4 is floored to 0.
        var cases = new (int above, int kills, int score, int grading, string text, int after, int gradingAfter, string tip, string btn, int paid)[]
        {
            (7, 0, 1498, 1, "+2积分", 1500, 2, "Up", "BtnContinue", 12),   // placing 8: (10) * 1.2
            (8, 1, 1600, 2, "0积分", 1600, 2, null, "BtnAdv", 108),       // placing 9: (10 + 20) * 1.2 * 3
            (9, 0, 401, 1, "-2积分", 399, 0, "Down", "BtnContinue", 10),   // placing 10, paid at the new grading
            (10, 0, 3, 0, "-4积分", 0, 0, null, "BtnContinue", 10),       // placing 11, points floored at 0
            (2, 0, 3150, 2, "+50积分", 3200, 3, "Up", "BtnContinue", 156), // placing 3: 120 * 1.3
            (1, 0, 4930, 3, "+70积分", 5000, 4, "Up", "BtnContinue", 224), // placing 2: 160 * 1.4
        };
        // All six matches run one after another in the same test, each starting from the menu the
        // previous button returned to. That is why the counts end at 6 games and 0 wins.
        foreach (var c in cases)
        {
            D.pGradingScore = c.score;
            D.pGrading = c.grading;
            D.pMoney = 0;
            StartMatch();
            Sink(c.above, c.kills);
            Click("RevivePanel/CloseBtn");
            string at = "placing " + (c.above + 1);
            Assert.True((c.above + 1).ToString() == TextOf("EndPanel/RankImage/TextRank"), at);
            Assert.True(c.text == TextOf("EndPanel/TextScore"), at);
            Assert.True(c.after == D.pGradingScore && c.gradingAfter == D.pGrading, at);
            // BtnAdv triples the payout; BtnContinue pays it plain.
            Click("EndPanel/" + c.btn);
            Assert.True(c.paid == D.pMoney, at + ": paid " + D.pMoney);
            Assert.True(Active("GradingTipPanel/Up") == (c.tip == "Up") && Active("GradingTipPanel/Down") == (c.tip == "Down"), at);
        }
        Assert.Equal(6, D.pPlayGame);
        Assert.Equal(0, D.pPlayGameWin);
    }
}
