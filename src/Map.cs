/*
 * Serializable level chunk that holds a piece array, its map index and an ob flag. The empty
 * constructor leaves all fields at their defaults.
 */
using UnityEngine;



[System.Serializable]
public class Map
{
    public Piece[] arr;
    public int map_index;
    public bool ob;
    public Map()
    {

    }
    public Map(Piece[] arr, int map_index)
    {
        this.arr = arr;
        this.map_index = map_index;
    }
}
