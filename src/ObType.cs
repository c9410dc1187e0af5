/// <summary>
/// What a cell holds; a value's name is the name of the obstacle's prefab.
/// </summary>
public enum ObType
{
    none,
    Obstacle_1,
}
