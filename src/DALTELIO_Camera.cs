using UnityEngine;

/// <summary>
/// The camera rig: keeps the camera at offset from its target. cam is the camera under the rig, so
/// a shake of cam doesn't fight the following.
/// </summary>
public class DALTELIO_Camera : MonoBehaviour
{
    public static DALTELIO_Camera Instance;
    public Camera cam;
    public Transform target;

    /// <summary>
    /// 跟拍：平时跟随
    /// </summary>
    public bool isShot = true;

    /// <summary>
    /// 过渡动画中跟随
    /// </summary>
    public bool follow;

    public Vector3 offset = new Vector3(0, 6, -6);

    void Awake()
    {
        Instance = this;
    }

    void LateUpdate()
    {
        if (target != null && (isShot || follow))
        {
            transform.position = target.position + offset;
        }
    }
}
