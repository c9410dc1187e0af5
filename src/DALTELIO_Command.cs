/*
 * Serializable record for one command: a jump flag, a direction and two indices. The constructor
 * takes them in an order that differs from the field order.
 */
using UnityEngine;

[System.Serializable]
public class DALTELIO_Command
{
    public int index;       //关卡块的索引
    public bool jump;       //是否跳跃
    public Vector3 dir;     //方向
    public int list_index;   //list 的索引
   
    public DALTELIO_Command( bool jump, Vector3 dir,int index,int list_index)
    {
    
        this.jump = jump;
        this.dir = dir;
        
        this.index = index;
        this.list_index = list_index;
    }
}
