/// <summary>
/// Lists the three phases a game can be in: start, play and end.
/// </summary>
public enum GameState
{
    StartGame,
    Game,
    End,
}
