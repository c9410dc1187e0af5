using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Asks before the saved level goes back to 1. MainUIRoot pops it in; scale zero hides it.
/// </summary>
public class ResetPanel : MonoBehaviour
{
    public Image image;
    public Transform root;

    public void Func_点击确定()
    {
        GamePool.Spawn按钮点击(this);
        GamePref.sInstance.CurrentLevel = 1;
        SceneManager.LoadScene(DALTELIO_SceneName.main);
        transform.localScale = Vector3.zero;
    }

    public void Func_点击取消()
    {
        GamePool.Spawn按钮点击(this);
        transform.localScale = Vector3.zero;
    }
}
