/*
 * Runs the game scene through xUnit tests: each test gets a fresh scene with empty PlayerPrefs and
 * the console captured, then plays it with simulated taps, single frames and waits of game time.
 * Assertions read scene objects, PlayerPrefs keys and the console lines that sound and sharing
 * write. Fly, Ahead and Die steer the bird for a round: Ahead picks a gap in the shells, and Fly
 * flaps toward it frame by frame. Shop tests reach entries by name through Entries and Entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static: one test at a time, each on a fresh scene from empty PlayerPrefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Collects everything written to the console since the constructor ran, so checks for "sound"
    /// or "share" text cover the whole test so far.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this setup runs before every test. Prefs are
    /// cleared before Load so the scene starts from a first launch.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        GameScene.Load();
    }

    /// <summary>
    /// These are read again on every use rather than cached, so after a later GameScene.Load in a
    /// test they return whatever the lookups give then.
    /// </summary>
    static E_BtControl Bt => E_BtControl.Instance;
    static BirdCtrl Bird => BirdCtrl.Instance;
    static Transform Candy => SceneController.Instance.Candy;
    static BackCtrl Back => UnityEngine.Object.FindObjectsOfType<BackCtrl>()[0];

    static void Tap(Component c)
    {
        // The z of the screen point is ignored; only x and y reach the tap.
        Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
        GameScene.Tap(p.x, p.y);
    }

    /// <summary>
    /// A fixed screen point the tests use as a tap that hits no button.
    /// </summary>
    static void TapSky() => GameScene.Tap(250, 400);

    static void Frame() => PlayerLoop.Step(GameScene.Frame);

    // Keeps the bird within about 10 of y, until done or ten seconds pass.
    static void Fly(Func<float> y, Func<bool> done)
    {
        // The bird's height 1/30 s ahead is compared with the target, which is clamped to ±43,
        // less 8. Example: target 20, y 10, v.y -30 gives 9 < 12, so it taps; y 15 with v.y 0
        // gives 15 ≥ 12, so it steps a frame instead.
        for (int i = 0; i < 600 && !done(); i++)
            if (Bird.transform.position.y + Bird.v.y / 30 < Math.Clamp(y(), -43, 43) - 8) TapSky(); else Frame();
    }

    // The middle of the longest run of hidden shells on the wall ahead.
    static float Ahead()
    {
        // The wall ahead follows the sign of the horizontal speed: moving right uses R_Snail.
        List<tk2dSprite> wall = Bird.v.x > 0 ? MakeSnail2.Instance.R_Snail : MakeSnail2.Instance.L_Snail;
        // run counts hidden shells in a row and drops to 0 at a shown one. Because of the strict
        // >, a tie keeps the earliest run.
        int end = 0, best = 0;
        for (int i = 0, run = 0; i < 11; i++)
            if ((run = wall[i].gameObject.activeSelf ? 0 : run + 1) > best) { best = run; end = i; }
        // Shell i is taken to lie at y = -60 + 12i. Example: a run of 3 ending at index 6 is
        // centred on index 5, so y = 0. With no hidden shells, best is 0 and the result is -54.
        return -60 + 12 * (end - (best - 1) / 2f);
    }

    static int Shown(List<tk2dSprite> wall) => wall.Count(s => s.gameObject.activeSelf);

    // One tap and no more: the bird scores at the right wall, falls onto the shells and the end layer fades in.
    static void Die()
    {
        TapSky();
        // Capped at 300 frames so a round that never ends can't hang the test. It stops as soon as
        // EndLayer is active.
        for (int i = 0; i < 300 && !Bt.EndLayer.gameObject.activeSelf; i++) Frame();
    }

    static LockAndUnlock[] Entries() => ContentCtrl.Instance.GetComponentsInChildren<LockAndUnlock>();

    /// <summary>
    /// Last throws if no entry has the name. If several share it, the last one found wins.
    /// </summary>
    static LockAndUnlock Entry(string name) => Entries().Last(e => e.name == name);

    static void OpenShop()
    {
        Tap(Bt.Shop);
        // Lets 0.4 s of game time pass before callers inspect or tap the shop.
        GameScene.Wait(0.4f);
    }

    [Fact]
    public void FirstStartSetsUpTheBirdsOnceAndShowsTheMenu()
    {
        Assert.Equal(14, Shown(MakeSnail.Instance.UpDownSnail));
        Assert.Equal(0, Shown(MakeSnail2.Instance.L_Snail) + Shown(MakeSnail2.Instance.R_Snail));
        Assert.Equal<Color>(new Color32(141, 141, 141, 255), ColorCtrl.Instance.b1.color);
        Assert.Equal<Color>(new Color32(240, 240, 240, 255), ColorCtrl.Instance.b2.color);
        OpenShop();
        // 2 marks an owned bird and 1 one not yet bought, as the buying and choosing tests also
        // show.
        Assert.Equal(2, PlayerPrefs.GetInt("B0"));
        Assert.All(Enumerable.Range(1, 12), i => Assert.Equal(1, PlayerPrefs.GetInt("B" + i)));

        // PlayerPrefs are not cleared by this second Load, so B5 staying 2 shows the setup does
        // not overwrite existing keys.
        PlayerPrefs.SetInt("B5", 2);
        GameScene.Load();
        OpenShop();
        Assert.Equal(2, PlayerPrefs.GetInt("B5"));
    }

    [Fact]
    public void TheFirstTapStartsARound()
    {
        TapSky();
        Assert.False(Bt.DataField.gameObject.activeSelf);
        Assert.True(ClickBackCtrl.Instance.pauseBtn.gameObject.activeSelf);
        Assert.Equal(60, Bird.v.x);
        GameScene.Wait(0.7f);
        Assert.Equal(0, Bt.GT.color.a);
        Assert.False(Bt.FuncLayer.gameObject.activeSelf);
        Assert.True(Bird.transform.position.x > 30);
    }

    [Fact]
    public void WallsScoreShutTheirShellsAndShowSomeOnTheOther()
    {
        TapSky();
        Fly(Ahead, () => SceneController.Instance.Score == 1);
        // The score text is padded to two digits.
        Assert.Equal("01", SceneController.Instance.ScoreText.text);
        Assert.InRange(Shown(MakeSnail2.Instance.L_Snail), 1, 10);
        TapSky();
        // After scoring at the right wall the bird heads left at the same speed.
        Assert.Equal(-60, Bird.v.x);
        Fly(Ahead, () => SceneController.Instance.Score == 2);
        Assert.Equal("02", SceneController.Instance.ScoreText.text);
        Assert.Equal(0, Shown(MakeSnail2.Instance.L_Snail));
        Assert.InRange(Shown(MakeSnail2.Instance.R_Snail), 1, 10);
    }

    [Fact]
    public void TheBirdTakesTheCandyOnTheFarSideForACoin()
    {
        TapSky();
        Fly(Ahead, () => Candy.gameObject.activeSelf);
        // The first candy shows on the left, at x -30.
        Assert.Equal(-30, Candy.localPosition.x);
        // Steers at the candy while it is visible, then back at the gap, until the coin count
        // rises.
        Fly(() => Candy.gameObject.activeSelf ? Candy.localPosition.y : Ahead(), () => PlayerPrefs.GetInt("CN") == 1);
        Assert.Equal(1, PlayerPrefs.GetInt("CN"));
        Assert.False(Candy.gameObject.activeSelf);
    }

    [Fact]
    public void AShellEndsTheRoundOnceAndTheEndLayerFadesIn()
    {
        int overs = 0;
        GameEventCtrl.GameEvent count = () => overs++;
        GameEventCtrl.GameOver += count;
        Die();
        // Unsubscribed before asserting so the handler does not stay on the event for later tests.
        GameEventCtrl.GameOver -= count;
        Assert.Equal(1, overs);
        // At 0.7 s Replay and Share still ignore taps: the end layer stays and no share line is
        // written.
        GameScene.Wait(0.7f);
        Tap(Bt.Replay);
        Tap(Bt.Share);
        Assert.True(Bt.EndLayer.gameObject.activeSelf);
        Assert.DoesNotContain("share", output.ToString());
        // By 1.0 s in all, the buttons are fully shown and take taps.
        GameScene.Wait(0.3f);
        Assert.Equal(1, Bt.ReplayPic.color.a);
        Assert.True(Bt.Replay.collider.enabled && Bt.Share.collider.enabled);
        Assert.True(Bt.DataField.gameObject.activeSelf);
        // 1 is the single point scored at the right wall before the crash.
        Assert.Equal("1", StatisticData.Instance.BestScore.text);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayTimes"));
    }

    [Fact]
    public void ReplayGoesBackToTheMenu()
    {
        Die();
        GameScene.Wait(1);
        Tap(Bt.Replay);
        Assert.Equal("00", SceneController.Instance.ScoreText.text);
        Assert.Equal<Color>(new Color32(141, 141, 141, 255), ColorCtrl.Instance.b1.color);
        Assert.Equal(0, Shown(MakeSnail2.Instance.L_Snail) + Shown(MakeSnail2.Instance.R_Snail));
        Assert.Equal(new Vector3(0, 0, -2), Bird.transform.position);
        Assert.Equal(Vector3.zero, Bird.v);
        Assert.False(Candy.gameObject.activeSelf);
        Assert.False(Bt.EndLayer.gameObject.activeSelf);
        Assert.True(Bt.FuncLayer.gameObject.activeSelf && Bt.Shop.collider.enabled);
        TapSky();
        Assert.Equal(60, Bird.v.x);
    }

    [Fact]
    public void ShareHandsItsTextToTheSdk()
    {
        Die();
        GameScene.Wait(1);
        Tap(Bt.Share);
        Assert.Contains("share: 保证停不下来", output.ToString());
    }

    [Fact]
    public void TheShopShowsTheBirdsAndTheCoins()
    {
        PlayerPrefs.SetInt("CN", 7);
        OpenShop();
        // 13 entries are named "0" to "12". Entry 0 plays clip b1, so clip numbers run one above
        // entry names.
        Assert.Equal(-42, Bt.ScrollArea.localPosition.x);
        Assert.Equal(13, Entries().Length);
        Assert.Equal("b1", Entry("0").GetComponentInChildren<tk2dSpriteAnimator>().clip);
        Assert.Equal("500", Entry("12").GetComponentInChildren<tk2dTextMesh>().text);
        Assert.Equal("7", ContentCtrl.Instance.Tittle.GetComponentsInChildren<tk2dTextMesh>()[1].text);
    }

    [Fact]
    public void BuyingTakesCoinsOrFlashesAndHoldsBack()
    {
        PlayerPrefs.SetInt("CN", 15);
        OpenShop();
        Tap(Entry("1"));
        Assert.Equal(2, PlayerPrefs.GetInt("B1"));
        // Bird 1 costs 10 here: 15 coins drop to 5.
        Assert.Equal(5, PlayerPrefs.GetInt("CN"));
        Assert.Equal("5", ContentCtrl.Instance.Tittle.GetComponentsInChildren<tk2dTextMesh>()[1].text);
        Assert.Contains("sound: purchase", output.ToString());

        // Bird 3 costs more than the 5 coins left, so it stays unbought. The Back tap right after
        // is held off, and the shop is still open after 0.6 s.
        Tap(Entry("3"));
        Tap(Back);
        GameScene.Wait(0.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("B3"));
        Assert.Contains("sound: error", output.ToString());
        Assert.True(Bt.ScrollArea.gameObject.activeSelf);
        Assert.True(BackCtrl.allow);
    }

    [Fact]
    public void ChoosingAnOwnedBirdFliesItNextRound()
    {
        for (int i = 0; i < 13; i++) PlayerPrefs.SetInt("B" + i, i == 2 ? 2 : 1);
        OpenShop();
        Tap(Entry("2"));
        GameScene.Wait(0.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("CurBird"));
        Assert.False(Bt.ScrollArea.gameObject.activeSelf);
        TapSky();
        // Bird index 2 flies with clip b3, the same one-up offset as the shop.
        Assert.Equal("b3", Bird.GetComponent<tk2dSpriteAnimator>().clip);
    }

    [Fact]
    public void BackClosesTheShopAndItsEntriesReturnToTheirPools()
    {
        OpenShop();
        LockAndUnlock[] first = Entries();
        Tap(Back);
        GameScene.Wait(0.5f);
        Assert.False(Bt.ScrollArea.gameObject.activeSelf);
        Assert.All(first, e => Assert.False(e.gameObject.activeSelf));
        Assert.True(Bt.FuncLayer.gameObject.activeSelf && ClickBackCtrl.Instance.allow);
        OpenShop();
        // Reopening gives back the same entry objects, in any order.
        Assert.Equal(first.ToHashSet(), Entries().ToHashSet());
    }

    [Fact]
    public void SoundOffIsKeptAndSilencesEverySound()
    {
        Tap(Bt.Sound);
        Assert.Equal(2, PlayerPrefs.GetInt("SoundState"));
        GameScene.Load();
        Assert.False(SoundCtrl.Instance.SoundState);
        TapSky();
        SoundCtrl.Instance.Play_Purchase();
        SoundCtrl.Instance.Play_Error();
        // output holds everything since the test began, so this also shows the toggle-off tap
        // itself made no sound.
        Assert.DoesNotContain("sound", output.ToString());
        GameScene.Load();
        Tap(Bt.Sound);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundState"));
        // Turning sound back on plays the button sound straight away.
        Assert.Contains("sound: button", output.ToString());
    }

    [Fact]
    public void PauseStopsTheBirdUntilPressedAgain()
    {
        TapSky();
        Tap(ClickBackCtrl.Instance.pauseBtn);
        Vector3 at = Bird.transform.position;
        GameScene.Wait(0.3f);
        Assert.Equal(at, Bird.transform.position);
        Tap(ClickBackCtrl.Instance.pauseBtn);
        GameScene.Wait(0.1f);
        Assert.NotEqual(at, Bird.transform.position);
    }

    [Fact]
    public void TheBackKeyQuits()
    {
        Input.Press(KeyCode.Escape);
        Frame();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void ThePaletteStepsEveryFivePointsAndWrapsAfterFifty()
    {
        TapSky();
        SceneController.Instance.Score = 3;
        SceneController.Instance.AddScore();
        // The test expects 3 plus one point to stay on palette 0 and the next point, five in all,
        // to step to palette 1.
        Assert.Equal(0, ColorCtrl.Instance.CurColorIden);
        SceneController.Instance.AddScore();
        GameScene.Wait(0.4f);
        Assert.Equal(1, ColorCtrl.Instance.CurColorIden);
        Assert.Equal<Color>(ColorCtrl.ColorPackage[1], ColorCtrl.Instance.b1.color);
        Assert.Equal<Color>(ColorCtrl.ColorPackage2[1], ColorCtrl.Instance.b2.color);
        Assert.Equal<Color>(ColorCtrl.ColorPackage[1], MakeSnail.Instance.UpDownSnail[0].color);
        SceneController.Instance.Score = 51;
        SceneController.Instance.AddScore();
        // Past fifty points the index is back at 0.
        Assert.Equal(0, ColorCtrl.Instance.CurColorIden);
    }

    [Fact]
    public void ADragOnAShopEntryNeitherBuysNorPicks()
    {
        PlayerPrefs.SetInt("CN", 100);
        OpenShop();
        foreach (string name in new[] { "1", "0" })
        {
            Vector3 p = Camera.main.WorldToScreenPoint(Entry(name).transform.position);
            Input.Press(p.x, p.y);
            Frame();
            // Moves the pointer 3 pixels between press and release, making the tap a drag.
            Input.mousePosition.y += 3;
            // Entry 1 is unowned and affordable with 100 coins, and entry 0 is owned, so the drag
            // is checked against both buying and picking.
            Input.Release();
            Frame();
        }
        Assert.Equal(100, PlayerPrefs.GetInt("CN"));
        Assert.False(PlayerPrefs.HasKey("CurBird"));
        GameScene.Wait(0.5f);
        Assert.True(Bt.ScrollArea.gameObject.activeSelf);
    }

    [Fact]
    public void TapsOnShopSoundOrPauseDoNotFlapTheBird()
    {
        Tap(Bt.Sound);
        Tap(Bt.Shop);
        // A zero velocity and a hidden score show that neither button tap started a round.
        Assert.Equal(Vector3.zero, Bird.v);
        Assert.Equal(0, SceneController.Instance.ScoreText.color.a);
        GameScene.Load();
        TapSky();
        GameScene.Wait(0.2f);
        Tap(ClickBackCtrl.Instance.pauseBtn);
        Tap(ClickBackCtrl.Instance.pauseBtn);
        // v.y under 60 is the test's sign that neither pause tap gave the bird a flap.
        Assert.True(Bird.v.y < 60);
    }

    [Fact]
    public void CandyAppearKeepsEachTagToItsOwnSide()
    {
        // Repeated 30 times, so a call that ever put the candy on the other side would fail.
        for (int i = 0; i < 30; i++)
        {
            SceneController.Instance.CandyAppear(1);
            Assert.Equal(-30, Candy.localPosition.x);
            SceneController.Instance.CandyAppear(2);
            Assert.Equal(30, Candy.localPosition.x);
        }
    }
}
