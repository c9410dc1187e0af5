/// <summary>
/// Kinds of map piece; empty has ordinal 0, the enum's default value.
/// </summary>
public enum PieceType
{
    empty,
    cube,
    row_cuboid,
    col_cuboid,
    start,
    end,
    cir,
    left_up_cube,
    left_down_cube,
    right_up_cube,
    right_down_cube,
    up_cube,
    down_cube,
    left_cube,
    right_cube,
}
