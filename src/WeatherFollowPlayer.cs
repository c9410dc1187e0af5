/*
 * Keeps this object over the camera in x and z while holding the height passed to Func_设置跟随角色.
 * Nothing moves until that call sets follow and target.
 */
using UnityEngine;

public class WeatherFollowPlayer : MonoBehaviour
{
    public bool follow;
    Transform target;
    Vector3 start;
    public void Func_设置跟随角色(bool flag, Vector3 pos)
    {
        follow = flag;
        target = DALTELIO_Camera.Instance.transform;
        start = pos;
    }
    void Func_Follow()
    {
        transform.position = new Vector3(target.position.x, start.y, target.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        if (follow)
        {
            Func_Follow();
        }
    }
}
