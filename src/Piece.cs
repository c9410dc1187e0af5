/*
 * Serializable data for one grid cell: its type, the direction it is hit from, a collision radius,
 * its position, flags for jumping, obstacles and food, and the command it can run. Func_根据类型设置半径
 * derives the radius from the type.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Piece
{
    public PieceType type;        //单元格类型 

    public Dir dir;               //向哪个方向撞击

    public float radius;          //半径，游戏中角色主要是撞击这个长度，不是s看见的关卡实际长度

    public Vector3 pos;           //位置

    public bool jump;             //是否能跳跃

    public ObType obtype;        //这个单元格有什么东西

    public bool obstacle;        //是否有障碍物

    public bool touchOb;

    /// <summary>
    /// Defaults to true through the field initializer, so a new piece allows food unless something
    /// later sets this field to false.
    /// </summary>
    public bool can_set_food = true; //是否可以设置食物


    public DALTELIO_Command com;      //这个单元格可以执行什么命令


    /// <summary>
    /// 根据当前的类型设置相应的半径用于撞墙的检测
    /// </summary>
    public void Func_根据类型设置半径()
    {
        // Start cells get 1.5 and end cells get 0.25, and every other listed type gets 0.5. A type
        // missing from the switch falls to default and keeps its current radius. For example, a
        // new Piece of an unlisted type keeps 0.
        switch (type)
        {
            case PieceType.empty:
                radius = 0.5f;
                break;
            case PieceType.cube:
                radius = 0.5f;
                break;
            case PieceType.row_cuboid:
                radius = 0.5f;
                break;
            case PieceType.col_cuboid:
                radius = 0.5f;
                break;
            case PieceType.start:
                radius = 1.5f;
                break;
            case PieceType.end:
                radius = 0.25f;
                break;
            case PieceType.cir:
                radius = 0.5f;
                break;
            case PieceType.left_up_cube:
                radius = 0.5f;
                break;
            case PieceType.left_down_cube:
                radius = 0.5f;
                break;
            case PieceType.right_up_cube:
                radius = 0.5f;
                break;
            case PieceType.right_down_cube:
                radius = 0.5f;
                break;
            case PieceType.up_cube:
                radius = 0.5f;
                break;
            case PieceType.down_cube:
                radius = 0.5f;
                break;
            case PieceType.left_cube:
                radius = 0.5f;
                break;
            case PieceType.right_cube:
                radius = 0.5f;
                break;
            default:
                break;
        }
    }
}
