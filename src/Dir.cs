/// <summary>
/// The way the path runs on a piece.
/// </summary>
public enum Dir
{
    left,
    right,
    forward,
}
