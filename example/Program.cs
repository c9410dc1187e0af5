/*
 * Runs the game headless from standard input. Main registers the prefabs and scenes, loads main,
 * runs two frames and prints a status. Then, for each command line, it advances frames and prints
 * again. Print reads the GameRoot and MainUIRoot instances and the saved PlayerItemStr, then
 * flushes the log lines collected since the last print.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the main scene and reads one command a line: "wait SECONDS", "tap" or "click NAME" (a
/// button's object; "a/b" for child b of a). After each it prints a status line and the log.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScenes.Register();
        SceneManager.LoadScene("main");
        // The first frame calls Start on the scripts that woke during the load, then runs their
        // first updates; the second frame runs another update.
        Host.RunFrames(2);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits at the first space only, so click keeps any spaces in the name. A blank line
            // gives a single empty part.
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            if (parts[0] == "wait" && parts.Length == 2)
            {
                Host.RunSeconds(float.Parse(parts[1], CultureInfo.InvariantCulture));
            }
            else if (parts[0] == "tap")
            {
                // Press and lift each need a frame after them: the pressed frame answers
                // GetMouseButtonDown, and the next one answers GetMouseButtonUp.
                Host.Press();
                Host.RunFrames(1);
                Host.Lift();
                Host.RunFrames(1);
            }
            else if (parts[0] == "click" && parts.Length == 2)
            {
                GameObject go = GameObject.Find(parts[1]);
                if (go == null || go.GetComponent<Button>() == null)
                {
                    Console.WriteLine("no active button " + parts[1]);
                    continue;
                }
                go.GetComponent<Button>().onClick.Invoke();
                Host.RunFrames(1);
            }
            else
            {
                if (parts[0] != "")
                    Console.WriteLine("commands: wait SECONDS | tap | click NAME");
                // Unknown commands print the usage, blank lines print nothing, and neither prints
                // a status.
                continue;
            }
            Print();
        }
    }

    static void Print()
    {
        GameRoot root = GameRoot.Instance;
        MainUIRoot ui = MainUIRoot.Instance;
        DALTELIO_Player p = root.player;
        string on = "-";
        RaycastHit hit;
        // Casts down from 1 above the runner's position against layer 12 only, which holds the
        // tile ground boxes. It then reads the piece type from the MonoPiece on the hit box's
        // parent.
        if (p != null && Physics.Raycast(new Ray(p.transform.position + Vector3.up, Vector3.up * -1), out hit, Mathf.Infinity, 1 << 12))
            on = hit.collider.transform.parent.GetComponent<MonoPiece>().piece.type.ToString();
        string scenes = "main";
        foreach (string name in new[] { "player", "vip" })
        {
            if (SceneManager.GetSceneByName(name).isLoaded)
                scenes += "," + name;
        }
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "t={0:F2} state={1} level={2}>{3} score={4} food={5} runner={6} speed={7:F2} on={8} checkpoint={9}/{10} scenes={11} items={12}",
            Time.time, root.Cur_State, ui.cur_level.text, ui.next_level.text, ui.text_score.text, ui.text_food.text,
            p == null ? "-" : p.transform.position.ToString(), p == null ? 0 : p.Speed, on,
            root.count_存盘点, root.cur_new_map.Length, scenes, GamePref.sInstance.PlayerItemStr));
        foreach (string line in Host.TakeLog())
            Console.WriteLine("  " + line);
    }
}
