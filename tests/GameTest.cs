using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's main scene from empty saves with a fixed random seed, and fails
/// if a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> log = new List<string>();

    protected GameTest(int seed = 1)
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "runner-tests-prefs.json");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(seed);
        Restart();
    }

    /// <summary>The main scene anew, as a second run of the example: the saves stay.</summary>
    protected void Restart()
    {
        Host.Reset();
        GameScenes.Register();
        SceneManager.LoadScene("main");
        Frames(2);
    }

    protected static GameRoot Root { get { return GameRoot.Instance; } }
    protected static DALTELIO_Player Runner { get { return GameRoot.Instance.player; } }
    protected static MainUIRoot UI { get { return MainUIRoot.Instance; } }

    protected void Frames(int count)
    {
        Host.RunFrames(count);
        log.AddRange(Host.TakeLog());
    }

    protected void Seconds(float seconds)
    {
        Frames((int)Math.Ceiling(seconds / Host.FrameTime));
    }

    protected void Tap()
    {
        Host.Press();
        Frames(1);
        Host.Lift();
        Frames(1);
    }

    protected void Click(string path)
    {
        GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
        Frames(1);
    }

    protected bool Until(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Host.FrameTime)
            Frames(1);
        return done();
    }

    /// <summary>The tile under the runner, as its own raycast finds it.</summary>
    protected static MonoPiece Under()
    {
        RaycastHit hit;
        if (!Physics.Raycast(new Ray(Runner.transform.position + Vector3.up, Vector3.up * -1), out hit, Mathf.Infinity, 1 << 12))
            return null;
        return hit.collider.transform.parent.GetComponent<MonoPiece>();
    }

    /// <summary>How far the runner is from a tile's centre along the way it runs.</summary>
    protected static float Ahead(MonoPiece mp)
    {
        Vector3 d = mp.transform.position - Runner.transform.position;
        return Mathf.Abs(d.x * Runner.dir.x + d.z * Runner.dir.z);
    }

    protected void StartRun()
    {
        Tap();
        Assert.True(Until(() => Runner.run, 3));
    }

    /// <summary>Plays as a player would until done: a tap on each unused ring at its centre, a jump
    /// before each obstacle.</summary>
    protected bool Autopilot(Func<bool> done, float seconds)
    {
        return Until(() =>
        {
            MonoPiece mp = Under();
            if (!done() && mp != null && Root.Cur_State == GameState.Game && Runner.run && !Runner.Jump && !Runner.die)
            {
                List<MonoPiece> unit = Root.list_list[Root.count_存盘点];
                MonoPiece next = mp.index + 1 < unit.Count ? unit[mp.index + 1] : null;
                if (mp.touch != null && !mp.touch.play_com && Ahead(mp) <= 0.05f)
                    Tap();
                else if (next != null && next.ob != null && Ahead(next) <= 1.2f)
                    Tap();
            }
            return done();
        }, seconds);
    }

    public void Dispose()
    {
        log.AddRange(Host.TakeLog());
        Assert.DoesNotContain(log, line => line.StartsWith("Exception"));
    }
}
