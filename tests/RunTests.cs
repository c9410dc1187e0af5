/*
 * These tests drive the running game through the shared GameTest helpers and assert on its state:
 * the start screen, warm-up and running speed, scoring and the progress bar, jumps, ring turns,
 * food streaks, obstacles, checkpoints and level completion. Most tests first get a run going,
 * then poll a condition with a time limit through Until or Autopilot, and then check the runner,
 * Root and UI fields. Level runs a fixed level with a fixed seed, so tests that depend on where
 * pieces are placed see the same map every time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main scene starts and a run plays.</summary>
public class RunTests : GameTest
{
    [Fact]
    public void StartScreenShowsSavedValuesSlidesButtonsInAndIdles()
    {
        // One second gives the start screen time to finish sliding its buttons in, so their
        // positions can be compared exactly.
        Seconds(1);
        Assert.Equal(GameState.StartGame, Root.Cur_State);
        Assert.Equal(new[] { "1", "2", "0", "0" }, new[] { UI.cur_level.text, UI.next_level.text, UI.text_food.text, UI.text_score.text });
        Assert.Equal(UI.set_pos, UI.Setting.localPosition);
        Assert.Equal(UI.banads_pos, UI.Ban_Ads.localPosition);
        Assert.Equal(Root.cur_map[0].pos + Vector3.up * 0.5f, Runner.transform.position);
        // Any of the three idle animation states passes, because which one is playing after a
        // second can vary.
        Assert.Contains(new[] { "Rolling", "Idle1", "Idle2" }, s => Runner.ator.GetCurrentAnimatorStateInfo(0).IsName(s));
        Assert.False(Runner.run);
    }

    [Fact]
    public void TapWarmsUpThenRunsScoringEachNewTileOnceAndWideningTheBar()
    {
        Tap();
        Assert.Equal(GameState.Game, Root.Cur_State);
        Assert.False(Runner.run);
        Assert.True(Runner.ator.GetCurrentAnimatorStateInfo(0).IsName("Rolling"));
        // The runner stays in the rolling warm-up with run false until this flag turns on.
        Assert.True(Until(() => Runner.run, 3));
        Assert.True(Runner.ator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
        Assert.Equal(2.1f, Runner.Speed, 3);

        // The start tile is not scored, so reaching index 3 scores tiles 1 to 3, which gives "3".
        Assert.True(Until(() => Under().index == 3, 5));
        int tiles = Root.cur_new_map.Sum(m => m.arr.Length);
        Assert.Equal("3", UI.text_score.text);
        // The bar is 375 wide across every tile of every map and counts the four tiles from 0 to
        // 3; with 100 tiles the width is 4 * 375 / 100 = 15.
        Assert.Equal(4 * 375f / tiles, UI.slider.sizeDelta.x, 2);
        Assert.Equal(Root.cur_map[3].pos.z, Runner.transform.position.z, 0);
    }

    void Level(int level, int seed)
    {
        GamePref.sInstance.CurrentLevel = level;
        // The seed is set before Restart so the map generated for the level is the same on every
        // run.
        Random.InitState(seed);
        Restart();
        StartRun();
    }

    MonoPiece Piece(int index)
    {
        // Indexes the piece list of the current count_存盘点 segment, so after a checkpoint the same
        // index refers to the next map's pieces.
        return Root.list_list[Root.count_存盘点][index];
    }

    [Fact]
    public void RingTapTurnsOnceAndPlainTapJumpsTheTilesWayWithHitCollidersOn()
    {
        Level(2, 1);
        // The condition also waits for exit_start, so the tap lands after the runner has left the
        // start tile.
        Assert.True(Until(() => Under().index == 1 && Runner.exit_start, 3));
        Tap();
        Assert.True(Runner.Jump);
        // A jump holds the speed at 2, and the speed is at least 2.2 again once the runner lands.
        Assert.Equal(2, Runner.Speed);
        Assert.Equal(Vector3.forward + Vector3.up, Runner.dir);
        MonoPiece cuboid = Root.list_list[0].First(mp => mp.piece.type == PieceType.col_cuboid);
        Assert.True(cuboid.transform.Find("Hit1").gameObject.activeSelf);
        Assert.True(Until(() => !Runner.Jump, 2));
        Assert.True(Runner.Speed >= 2.2f);
        Assert.False(cuboid.transform.Find("Hit1").gameObject.activeSelf);

        MonoPiece ring = Piece(5);
        Assert.True(Until(() => Ahead(ring) <= 0.05f, 3));
        Tap();
        Assert.Equal(ring.piece.com.dir, Runner.dir);
        Assert.True(ring.touch.play_com);
        Assert.Equal(ring.piece.com.list_index + 1, Root.cm_index);
        // Setting dir back to forward and tapping again shows a ring turns the runner only once.
        Runner.dir = Vector3.forward;
        Tap();
        Assert.Equal(Vector3.forward, Runner.dir);
    }

    [Fact]
    public void TapDuringAJumpIsAppliedOnLanding()
    {
        Level(2, 1);
        MonoPiece ring = Piece(5);
        Assert.True(Until(() => Ahead(ring) <= 2.45f, 5));
        Tap();
        Frames(10);
        Tap();
        // A tap in mid-air keeps the jump direction, and the turn is applied when the runner lands
        // on the ring.
        Assert.Equal(Vector3.forward + Vector3.up, Runner.dir);
        Assert.True(Until(() => !Runner.Jump, 2));
        Assert.Same(ring, Under());
        Assert.Equal(ring.piece.com.dir, Runner.dir);
        Assert.True(ring.touch.play_com);
    }

    [Fact]
    public void FoodCountsUpAndSpeedsUpToFourWithTheSpeedEffectAfterTenInARow()
    {
        StartRun();
        // Starting at nine means the first food eaten makes ten in a row.
        Root.count_连续吃到钻石 = 9;
        Assert.True(Until(() => Runner.eat_food == 1, 5));
        Assert.Equal("1", UI.text_food.text);
        Assert.Equal(2.2f, Runner.Speed, 3);
        Assert.NotNull(Runner.speed_ps);
        // The speed is capped at 4 when it is set higher.
        Runner.Speed = 4.05f;
        Assert.Equal(4, Runner.Speed);
    }

    [Fact]
    public void ObstacleGrowsWhenTheRunnerStepsOnThePieceThreeBefore()
    {
        Level(2, 2);
        Game_Obstacle ob = Piece(4).ob;
        Assert.True(Piece(1).piece.touchOb);
        Assert.Equal(Vector3.zero, ob.child.localScale);
        Assert.True(Until(() => Under().index == 1, 3));
        // The extra frame lets stepping on the piece register before the obstacle's touch flag is
        // read.
        Frames(1);
        Assert.True(ob.touch);
        Assert.Contains("[DDPool] sound 植物冒出", log);
        Seconds(1.5f);
        Assert.Equal(Vector3.one, ob.child.localScale);
    }

    [Fact]
    public void EndTileGlidesTheRunnerToTheNextStartAndHidesItsBill()
    {
        StartRun();
        Assert.True(Autopilot(() => Root.count_存盘点 == 1, 60));
        Transform bill = Piece(0).transform.Find("Bill");
        Assert.True(bill.gameObject.activeSelf);
        Assert.Equal(Runner.Speed, Root.speed_通过存盘点的速度);
        // The time limit is the time needed to cover two units at the current speed, plus a tenth
        // of a second.
        Assert.True(Until(() => !bill.gameObject.activeSelf, 2 / Runner.Speed + 0.1f));
        Assert.True(Vector3.Distance(Root.cur_new_map[1].arr[0].pos + Vector3.up * 0.5f, Runner.transform.position) < 0.1f);
    }

    [Fact]
    public void PenguinsNewRunnerAtACheckpointKeepsTheScoreAndFood()
    {
        // The item string is padded with zeros to 30 characters before the restart reads it.
        GamePref.sInstance.PlayerItemStr = "20000003".PadRight(30, '0');
        Restart();
        StartRun();
        Assert.True(Autopilot(() => Root.count_存盘点 == 1, 60));
        DALTELIO_Player old = Runner;
        int[] progress = { old.score, old.eat_food };
        Assert.True(Until(() => Runner != old, 2 / old.Speed + 0.1f));
        Assert.Equal(progress, new[] { Runner.score, Runner.eat_food });
    }

    [Fact]
    public void LastEndCompletesTheLevelAndTheRunnerRollsOntoTheNextOne()
    {
        StartRun();
        MonoPiece old_start = Piece(0);
        Assert.True(Autopilot(() => GamePref.sInstance.CurrentLevel == 2, 90));
        Assert.Equal(new[] { "2", "3" }, new[] { UI.cur_level.text, UI.next_level.text });
        Assert.True(UI.slider.sizeDelta.x <= 375f / Root.cur_new_map.Sum(m => m.arr.Length) + 0.01f);
        Assert.True(GamePref.sInstance.Food_Count > 0 && GamePref.sInstance.Score > 0);
        Assert.Equal(0, Root.count_存盘点);
        // A destroyed Unity object compares as false, so the old start piece still exists here and
        // is gone two frames later.
        Assert.True(old_start);
        Assert.True(Until(() => Runner.run, 5));
        Assert.Equal(Root.cur_map[0].pos + Vector3.up * 0.5f, Runner.transform.position);
        Assert.Equal(2.2f, Runner.Speed, 3);
        Frames(2);
        Assert.False(old_start);
        Assert.True(Until(() => Under().index == 2, 3));
    }

    [Fact]
    public void ShadowAndCameraFollowTheRunner()
    {
        StartRun();
        Seconds(1);
        Vector3 p = Runner.transform.position;
        // The shadow follows the runner's x and z at a fixed height of 0.01.
        Assert.Equal(new Vector3(p.x, 0.01f, p.z), Root.gameshadow.transform.position);
        Assert.Equal(p + DALTELIO_Camera.Instance.offset, DALTELIO_Camera.Instance.transform.position);
    }

    [Theory]
    [InlineData(5, 2.5f)]
    [InlineData(10, 2f)]
    [InlineData(23, 2.3f)]
    public void StartSpeedFollowsTheLevel(int level, float speed)
    {
        GamePref.sInstance.CurrentLevel = level;
        Runner.Func_根据关卡等级设置初始速度();
        Assert.Equal(speed, Runner.Speed, 3);
    }

    [Fact]
    public void EveryLevelIsUnitsOfTouchingPiecesFromStartToEndTurningAtRings()
    {
        for (int level = 1; level <= 12; level++)
        {
            GamePref.sInstance.CurrentLevel = level;
            Restart();
            // The map count grows by one every three levels and stops at 6: level 1 has 2 maps,
            // level 3 has 3, and level 12 has 6.
            Assert.Equal(System.Math.Min(2 + level / 3, 6), Root.cur_new_map.Length);
            foreach (Map map in Root.cur_new_map)
            {
                Piece[] arr = map.arr;
                Assert.Equal(PieceType.start, arr[0].type);
                Assert.Equal(PieceType.end, arr[arr.Length - 1].type);
                Assert.Equal(Dir.forward, arr[arr.Length - 1].dir);
                for (int i = 1; i < arr.Length; i++)
                {
                    // Neighbouring pieces touch, so the distance between their centres equals the
                    // sum of their radii.
                    Assert.Equal(arr[i - 1].radius + arr[i].radius, Vector3.Distance(arr[i - 1].pos, arr[i].pos), 3);
                    Assert.Equal(arr[i].type == PieceType.cir, arr[i].com != null);
                    Assert.True(arr[i].dir == arr[i - 1].dir || arr[i].com != null);
                    // An obstacle is grown by the touchOb piece three places before it, and the
                    // first map of level 1 has no obstacles.
                    Assert.True(!arr[i].obstacle || arr[i - 3].touchOb && (level > 1 || map.map_index > 0));
                    // Jumping rings appear only from level 3 on.
                    Assert.True(arr[i].com == null || !arr[i].com.jump || level > 2);
                }
            }
        }
    }
}
