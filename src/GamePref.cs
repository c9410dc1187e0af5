/*
 * Gives the rest of the game one shared object whose properties each map to a single PlayerPrefs
 * key. Every get reads the key and every set writes it, so no value is cached here. A key never
 * written reads as its default: level 1, counts 0, subscriptions off.
 */
using System;
using UnityEngine;

/// <summary>
/// The saved game: every value is read from and written to PlayerPrefs at once.
/// </summary>
public class GamePref
{
    public static GamePref sInstance = new GamePref();

    public int CurrentLevel
    {
        get { return PlayerPrefs.GetInt("CurrentLevel", 1); }
        set { PlayerPrefs.SetInt("CurrentLevel", value); }
    }

    public int Food_Count
    {
        get { return PlayerPrefs.GetInt("Food_Count", 0); }
        set { PlayerPrefs.SetInt("Food_Count", value); }
    }

    public int Score
    {
        get { return PlayerPrefs.GetInt("Score", 0); }
        set { PlayerPrefs.SetInt("Score", value); }
    }

    /// <summary>
    /// One char per character slot: '0' locked, '1' bought, '2' opened, '3' selected. Slot 0 starts
    /// selected.
    /// </summary>
    public string PlayerItemStr
    {
        // The default is 3 followed by one 0 for each other PlayerType value, so a five-value enum
        // gives 30000.
        get { return PlayerPrefs.GetString("PlayerItemStr", "3".PadRight(Enum.GetValues(typeof(PlayerType)).Length, '0')); }
        set { PlayerPrefs.SetString("PlayerItemStr", value); }
    }

    public int LookAdsCount
    {
        get { return PlayerPrefs.GetInt("LookAdsCount", 0); }
        set { PlayerPrefs.SetInt("LookAdsCount", value); }
    }

    public bool WeekSubscription
    {
        // Stored as 1 or 0; any other stored number reads as false.
        get { return PlayerPrefs.GetInt("WeekSubscription", 0) == 1; }
        set { PlayerPrefs.SetInt("WeekSubscription", value ? 1 : 0); }
    }

    public bool MonthSubscription
    {
        get { return PlayerPrefs.GetInt("MonthSubscription", 0) == 1; }
        set { PlayerPrefs.SetInt("MonthSubscription", value ? 1 : 0); }
    }

    public bool YearSubscription
    {
        get { return PlayerPrefs.GetInt("YearSubscription", 0) == 1; }
        set { PlayerPrefs.SetInt("YearSubscription", value ? 1 : 0); }
    }
}
