/*
 * Plays seeded runs and checks what follows a failure: the end screen, a tap that replays the
 * current unit, the low-speed and skip choices that appear after enough failures, and the halting
 * hints of the tutorial. UI_End is read as five flags in order, and its last two entries, low
 * speed and skip, show from the 10th and 20th failures. A replay restarts the unit the runner was
 * on from its first piece.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Failure, replay, low speed, skip and the level-1 tutorial.</summary>
public class FailureTests : GameTest
{
    void Level(int level, int seed)
    {
        // Level and seed are set before Restart so the restarted game reads them. Seeding
        // UnityEngine.Random makes each seed give the same run every time.
        GamePref.sInstance.CurrentLevel = level;
        Random.InitState(seed);
        Restart();
        StartRun();
    }

    void Die()
    {
        // The end screen shows one frame after the state turns End, hence the extra frame. The
        // test fails if the run has not ended within 20 s.
        Assert.True(Until(() => Root.Cur_State == GameState.End, 20));
        Frames(1);
    }

    bool[] EndScreen()
    {
        return UI.UI_End.Select(go => go.activeSelf).ToArray();
    }

    [Fact]
    public void RunningOffTheTrackEndsTheRunAtOnceAndShowsTheEndScreen()
    {
        Level(2, 1);
        // State End is already set when the runner first has nothing under it. After one more
        // frame, the first three end entries show.
        Assert.True(Until(() => Under() == null, 10));
        Assert.Equal(GameState.End, Root.Cur_State);
        Assert.True(Runner.die);
        Frames(1);
        Assert.Equal(1, Root.Count_失败次数);
        Assert.Equal(new[] { true, true, true, false, false }, EndScreen());
    }

    [Fact]
    public void HittingAGrownObstaclePlaysTheFallAndEndsHalfASecondLater()
    {
        Level(2, 2);
        Assert.True(Until(() => Runner.die, 10));
        Assert.True(Runner.ator.GetCurrentAnimatorStateInfo(0).IsName("Die"));
        // End comes between 0.45 and 0.55 s after the fall starts.
        Assert.False(Until(() => Root.Cur_State == GameState.End, 0.45f));
        Assert.True(Until(() => Root.Cur_State == GameState.End, 0.1f));
        Frames(1);
        Assert.Equal(1, Root.Count_失败次数);
        Assert.True(UI.tap_to_rePlay.gameObject.activeSelf);
    }

    [Fact]
    public void TapOnTheEndScreenReplaysTheUnitAsItWasKeepingScoreAndFood()
    {
        Level(2, 3);
        var unit = Root.list_list[0];
        // The ring at unit[10] is cleared and the run goes on to within 2 of the obstacle at
        // unit[14], where a tap leads to the failure. The next tap must reset every ring and the
        // obstacle while keeping score and food.
        Assert.True(Autopilot(() => unit[10].touch.play_com, 20));
        Assert.True(Until(() => Ahead(unit[14]) <= 2, 10));
        Tap();
        Die();
        Assert.Contains(unit, mp => mp.transform.Find("Hit1")?.gameObject.activeSelf == true);
        int score = Runner.score, food = Runner.eat_food;

        Tap();
        Assert.Equal(GameState.Game, Root.Cur_State);
        Assert.DoesNotContain(true, EndScreen());
        Assert.Same(unit[0], Under());
        Assert.True(Runner.run && !Runner.die);
        Assert.Equal(Vector3.forward, Runner.dir);
        Assert.Equal(2.2f, Runner.Speed, 3);
        Assert.False(unit[5].touch.play_com || unit[10].touch.play_com);
        Assert.False(unit[14].ob.touch);
        Assert.Equal(Vector3.zero, unit[14].ob.child.localScale);
        Assert.DoesNotContain(unit, mp => mp.transform.Find("Hit1")?.gameObject.activeSelf == true);
        Assert.Equal(new[] { score, food }, new[] { Runner.score, Runner.eat_food });
        Assert.True(Until(() => Under() == unit[1], 2));
    }

    [Fact]
    public void TapBeforeTheEndScreenShowsIsIgnored()
    {
        Level(2, 1);
        Assert.True(Until(() => Root.Cur_State == GameState.End, 10));
        // This tap comes on the frame End is reached, before the end screen's frame.
        Tap();
        Assert.Equal(GameState.End, Root.Cur_State);
        Assert.True(UI.tap_to_rePlay.gameObject.activeSelf);
    }

    [Fact]
    public void ReplayRunsAtTheStoredCheckpointSpeedFromTheUnitsStart()
    {
        Level(2, 1);
        // The stored speed differs from level 2's start speed of 2.2, and the replay starts
        // list_list[1] at that speed.
        Assert.True(Autopilot(() => Root.count_存盘点 == 1, 30));
        float stored = Root.speed_通过存盘点的速度;
        Assert.NotEqual(2.2f, stored, 3);
        Die();
        Tap();
        Assert.Same(Root.list_list[1][0], Under());
        Assert.Equal(stored, Runner.Speed);
    }

    [Fact]
    public void LowSpeedFromTheTenthFailureAndSkipFromTheTwentieth()
    {
        Level(2, 1);
        for (int i = 1; i <= 20; i++)
        {
            Die();
            Assert.Equal(i, Root.Count_失败次数);
            Assert.Equal(i >= 10, UI.UI_End[3].activeSelf);
            Assert.Equal(i >= 20, UI.UI_End[4].activeSelf);
            Tap();
        }
    }

    [Fact]
    public void LowSpeedReplaysTheUnitSlower()
    {
        Level(2, 1);
        // With the count at 9, the next failure is the 10th, so low_speed shows. It replays unit 0
        // at 2.2 * 0.8 = 1.76.
        Root.Count_失败次数 = 9;
        Die();
        Click("low_speed");
        Assert.Equal(GameState.Game, Root.Cur_State);
        Assert.DoesNotContain(true, EndScreen());
        Assert.Same(Root.list_list[0][0], Under());
        Assert.Equal(2.2f * 0.8f, Runner.Speed, 3);
    }

    [Fact]
    public void SkipStartsTheNextLevelFromItsStartWithTheFailureCountAnew()
    {
        Level(2, 1);
        // With the count at 19, skip shows. It moves to level 3 and clears the count, and the
        // runner waits at the first piece, then runs at 2.3.
        Root.Count_失败次数 = 19;
        Die();
        Click("skip");
        Assert.Equal(new[] { 3, 0 }, new[] { GamePref.sInstance.CurrentLevel, Root.Count_失败次数 });
        Assert.Equal(GameState.Game, Root.Cur_State);
        Assert.DoesNotContain(true, EndScreen());
        Assert.Equal(Root.cur_map[0].pos + Vector3.up * 0.5f, Runner.transform.position);
        Assert.False(Runner.run);
        Assert.True(Runner.ator.GetCurrentAnimatorStateInfo(0).IsName("Success"));
        Assert.True(Until(() => Runner.run, 3));
        Assert.Equal(2.3f, Runner.Speed, 3);
        Assert.True(Until(() => Under() == Root.list_list[0][1], 2));
    }

    [Fact]
    public void SkipWithThePenguinHandsItsNewRunnerToTheShadow()
    {
        // Digit 3 at index 7 selects the penguin, whose new runner after the skip must be handed
        // to the shadow.
        GamePref.sInstance.PlayerItemStr = "20000003".PadRight(30, '0');
        Level(2, 1);
        Root.Count_失败次数 = 19;
        Die();
        Click("skip");
        DALTELIO_Player old = Runner;
        Assert.True(Until(() => Runner.exit_start, 5));
        Assert.NotSame(old, Runner);
        Assert.Same(Root.gameshadow, Runner.shadow);
        Tap();
        Assert.True(Runner.Jump);
        Assert.True(Until(() => Root.gameshadow.transform.localScale.x < 1, 0.5f));
        Assert.Equal(Runner.transform.position.z, Root.gameshadow.transform.position.z, 3);
    }

    [Fact]
    public void TutorialHaltsOnEachRingWithHintsAndATapResumesIt()
    {
        StartRun();
        Assert.True(Until(() => Runner.exit_start, 2));
        Tap();
        Assert.False(Runner.Jump);
        foreach (MonoPiece ring in Root.list_list[0].Where(mp => mp.touch != null))
        {
            float speed = 0;
            // The condition keeps the last non-zero speed seen before the halt, so the resumed
            // speed can be compared with it.
            Assert.True(Until(() => { if (Runner.Speed > 0) speed = Runner.Speed; return Runner.Speed == 0; }, 10));
            Assert.True(Ahead(ring) <= 0.05f);
            Assert.NotEqual(Vector3.zero, Runner.finger.transform.localScale);
            Assert.NotEqual(Vector3.zero, Runner.tap.transform.localScale);
            Vector3 p = Runner.transform.position;
            Seconds(1);
            Assert.Equal(p, Runner.transform.position);
            Tap();
            Assert.Equal(speed, Runner.Speed);
            Assert.Equal(ring.piece.com.dir, Runner.dir);
            Assert.True(ring.touch.play_com);
            Assert.Equal(Vector3.zero, Runner.finger.transform.localScale);
            Assert.Equal(Vector3.zero, Runner.tap.transform.localScale);
        }
    }
}
