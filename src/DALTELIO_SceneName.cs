/*
 * String constants that give each scene name one shared spelling.
 */
using UnityEngine;

public class DALTELIO_SceneName
{
    public const string main = "main";

    public const string player = "player";

    public const string vip = "vip";
}
