/*
 * Serializable holder for a current and a next array of maps. The empty constructor leaves both
 * arrays null.
 */
using UnityEngine;

[System.Serializable]
public class MapJson
{
    public Map[] cur_array;
    public Map[] next_array;

    public MapJson(Map[] cur_array, Map[] next_array)
    {
        this.cur_array = cur_array;
        this.next_array = next_array;
    }

    public MapJson()
    {
       
    }
}
