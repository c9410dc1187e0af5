/*
 * Sets up the character screen. On start, each DALTELIO_Item reads its state from the char at its
 * own position in PlayerItemStr, gets a price and learns its index. The exit button slides into
 * place, and the two handlers either pop back to the previous scene or push the vip scene.
 */
using DD;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DigitalRuby.RainMaker;
using XF;

public class ChangePlayer : MonoBehaviour
{
    public DALTELIO_Item[] items;
    public static ChangePlayer Instance;
    Vector3 exit_pos;
    public Transform exit;
    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Prices rise by 200 per slot (0, 200, 400 and so on), so items[3] costs 600. The order of
        // items must match the order of chars in the save string.
        int temp_price = 0;
        for (int i = 0; i < items.Length; i++)
        {
            //初始化，从存盘数据读取
            items[i].Func_初始化(GamePref.sInstance.PlayerItemStr[i]);
            //价格从小到大
            items[i].price = temp_price;
            temp_price += 200;
            items[i].text.text = items[i].price.ToString();
            //设置索引
            items[i].index = i;
        }
        //用于优化动物界面的exit按钮
        exit_pos = DDPositionAt.getPositionAt(0.15f, 0.07f, true);
        // The button starts below the screen and moves up to its resting spot over 0.5 s.
        exit.transform.localPosition = DDPositionAt.getPositionAt(0.15f, -0.5f, true);
        exit.transform.DOLocalMove(exit_pos, 0.5f);
    }

    //返回
    public void Func_点击Exit()
    {
        if (GameRoot.Instance.tw != null)
        {
            GameRoot.Instance.tw.Play();
        }
        GamePool.Spawn按钮点击(this);

        // Resets GameRoot's light angle before the scene is popped.
        GameRoot.Instance.light.transform.rotation = Quaternion.Euler(120, 0, 0);
        DD.DDLoadLevel.PopScene(1);
    }

    //vip按钮
    public void Func_点击vip()
    {
        GamePool.Spawn按钮点击(this);
        DD.DDLoadLevel.PushScene("vip");
    }

}
