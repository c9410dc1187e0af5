/*
 * Scene component for one level piece that carries its Piece data and per-run flags, such as
 * passed, eaten and tips. It shows or hides its child named "关卡箭头" and switches the Hit1 and Hit2
 * children on or off. The collider methods act only on col_cuboid and row_cuboid pieces and do
 * nothing for other types. Each call looks its child up by name with transform.Find, so a missing
 * child throws a null reference.
 */
using UnityEngine;

public class MonoPiece : MonoBehaviour
{


    /// <summary>
    /// 关卡小块的数据模型
    /// </summary>
    public Piece piece;

    /// <summary>
    /// 角色是否走过这个小物块
    /// </summary>
    public bool passed;

    /// <summary>
    /// 是否碰撞
    /// </summary>
    public Cir_Touch touch;

    public bool useed_CM;


    public bool is_diamond;

    public bool is_eat;

    public bool tips;

    public int index;

    public Game_Obstacle ob;

    public bool housige;


    void Start()
    {

    }

    public void Func_隐藏箭头()
    {
        transform.Find("关卡箭头").gameObject.SetActive(false);
    }

    public void Func_显示箭头()
    {
        transform.Find("关卡箭头").gameObject.SetActive(true);
    }

    /// <summary>
    /// Does the same as Func_关闭碰撞体 and deactivates both hit children.
    /// </summary>
    public void Func_重置Hit碰撞体()
    {
        if (piece.type == PieceType.col_cuboid || piece.type == PieceType.row_cuboid)
        {
            this.transform.Find("Hit1").gameObject.SetActive(false);
            this.transform.Find("Hit2").gameObject.SetActive(false);
        }
    }

    public void Func_关闭碰撞体()
    {
        if (piece.type == PieceType.col_cuboid || piece.type == PieceType.row_cuboid)
        {
            this.transform.Find("Hit1").gameObject.SetActive(false);
            this.transform.Find("Hit2").gameObject.SetActive(false);
        }
    }

    public void Func_开启碰撞体()
    {
        if (piece.type == PieceType.col_cuboid || piece.type == PieceType.row_cuboid)
        {
            this.transform.Find("Hit1").gameObject.SetActive(true);
            this.transform.Find("Hit2").gameObject.SetActive(true);
        }
    }
}
