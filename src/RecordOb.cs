/*
 * Value pair that records an obstacle type at an integer index.
 */
using UnityEngine;

public struct RecordOb
{

    public int index;
    public ObType type;

    public RecordOb(int index, ObType type)
    {
        this.index = index;
        this.type = type;
    }
}
