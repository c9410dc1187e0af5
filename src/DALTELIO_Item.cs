/*
 * Drives one character slot on the character screen. Its ItemState decides which child objects are
 * visible, and each change is mirrored into one char ('0' to '3') of
 * GamePref.sInstance.PlayerItemStr. Ordinary slots go from 未购买 to 已购买 by paying Food_Count, then
 * to 已打开 after a rewarded ad opens the gift, then to 已选中 when clicked, which replaces GameRoot's
 * player. The five ad slots (Owl, Chicken, Dog, Turtle, Rat) skip the purchase and open once the
 * shared LookAdsCount reaches their threshold in Daltelio_Item_Data, or when the 购买vip更新UI event
 * arrives. Awake must run before the state setter, because the setter works through the child list
 * that Awake builds.
 */
using DD;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DALTELIO_Item : MonoBehaviour
{
    /// <summary>
    /// Decides the unlock path, the visible children and the display name. It must be set on the
    /// prefab, because Awake already reads it.
    /// </summary>
    public PlayerType type;
    public GameObject headframe;
    public GameObject tick;
    public GameObject gift;
    public GameObject gray_gift;
    public GameObject Diamond;
    public GameObject animal;
    public Button btn;
    public Text text;
    /// <summary>
    /// Food_Count cost of an ordinary 未购买 slot. ChangePlayer.Start assigns it, so it is 0 during
    /// Awake.
    /// </summary>
    public int price;
    /// <summary>
    /// Position of this slot's char in PlayerItemStr, also its position in ChangePlayer.items.
    /// </summary>
    public int index;


    public Text name;
    string str_name;
    /// <summary>
    /// Every object Func_设置激活 may toggle. Anything outside this array is never touched by state
    /// changes.
    /// </summary>
    GameObject[] child;
    //只有动物三需要vip按钮 和 看广告 和 vip标志
    public Button vip;
    public Button ads;
    public Text ads_text;
    public Text ads_text1;
    public Transform flag;

    /// <summary>
    /// Backing value of state. Writing it directly skips the visual update that the setter
    /// performs.
    /// </summary>
    [SerializeField]
    ItemState _state;
    /// <summary>
    /// Each assignment redraws the slot by calling Func_设置激活, which shows exactly the listed
    /// children and hides the rest of child. The setter only changes visuals; saving is done
    /// separately through Func_修改存盘.
    /// </summary>
    public ItemState state
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
            if (_state == ItemState.未购买)
            {
                //没购买的界面表现,判断动物3是否未购买
                if (type == PlayerType.Owl ||
                    type == PlayerType.Chicken ||
                    type == PlayerType.Dog ||
                    type == PlayerType.Turtle ||
                    type == PlayerType.Rat
                    )
                {
                    // An ad slot that is not yet open shows the animal itself, with the ads and
                    // vip buttons, instead of a gift.
                    Func_设置激活(animal, headframe, ads.gameObject, vip.gameObject, name.gameObject);
                }
                else
                {
                    Func_设置激活(gift, text.gameObject, Diamond);
                    // A grey tint marks an unpaid gift; the 已购买 branch tints the same material
                    // cyan.
                    gift.GetComponent<MeshRenderer>().material.color = new Color(200 / 255.0f, 200 / 255.0f, 200 / 255.0f, 255 / 255.0f);
                }
            }
            else if (_state == ItemState.已购买)
            {
                //动物三作出的修改
                Func_设置激活(gift);
                gift.GetComponent<MeshRenderer>().material.color = new Color(0, 255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
            }
            else if (_state == ItemState.已打开)
            {
                if (type == PlayerType.Owl ||
                    type == PlayerType.Chicken ||
                    type == PlayerType.Dog ||
                    type == PlayerType.Turtle ||
                    type == PlayerType.Rat)
                {
                    //判断动物三是否是vip达成状态
                    if (GamePref.sInstance.WeekSubscription ||
                        GamePref.sInstance.MonthSubscription ||
                        GamePref.sInstance.YearSubscription)
                    {
                        // With any one of the three subscriptions active, the flag is shown beside
                        // the animal.
                        Func_设置激活(animal, headframe, name.gameObject, flag.gameObject);
                    }
                    else
                    {
                        Func_设置激活(headframe, animal, name.gameObject);
                    }
                }
                else
                {
                    Func_设置激活(headframe, animal, name.gameObject);
                }
            }
            else
            {
                // Covers 已选中 and any other value: the same children as 已打开, plus the tick.
                if (type == PlayerType.Owl ||
                        type == PlayerType.Chicken ||
                        type == PlayerType.Dog ||
                        type == PlayerType.Turtle ||
                        type == PlayerType.Rat)
                {
                    //判断动物三是否是vip达成状态的已选中状态
                    if (GamePref.sInstance.WeekSubscription ||
                        GamePref.sInstance.MonthSubscription ||
                        GamePref.sInstance.YearSubscription)
                    {
                        Func_设置激活(animal, headframe, name.gameObject, flag.gameObject, tick);
                    }
                    else
                    {
                        Func_设置激活(headframe, animal, name.gameObject, tick);
                    }
                }
                else
                {
                    Func_设置激活(headframe, animal, name.gameObject, tick);
                }
            }
        }
    }

    /// <summary>
    /// Children are looked up by name, so the prefab must contain head_frame, tick, gift,
    /// gray_gift, Diamond, Button, Text, Animal and Name. A missing one makes the chained call
    /// throw here.
    /// </summary>
    void Awake()
    {
        //从prefab里取到被销毁了后再通过代码挂载上的组件的变量，每一个按钮都需要。
        headframe = transform.Find("head_frame").gameObject;
        tick = transform.Find("tick").gameObject;
        gift = transform.Find("gift").gameObject;
        gray_gift = transform.Find("gray_gift").gameObject;
        Diamond = transform.Find("Diamond").gameObject;
        btn = transform.Find("Button").GetComponent<Button>();
        text = transform.Find("Text").GetComponent<Text>();
        animal = transform.Find("Animal").gameObject;

        name = transform.Find("Name").GetComponent<Text>();
        //修改prefab文字位置
        name.transform.localPosition = new Vector3(0, 80, 0);

        // Starts the idle loop; the later Success clips return to Idle1 or Idle2.
        animal.GetComponent<Animator>().Play("Idle1");

        // Fills the Name text from type, which must already be set at this point.
        Func_根据类型取名字();
        //判断类型
        if (type == PlayerType.Owl ||
                        type == PlayerType.Chicken ||
                        type == PlayerType.Dog ||
                        type == PlayerType.Turtle ||
                        type == PlayerType.Rat)
        {
            // Ad slots additionally need the flag and Btn_vip children, plus Btn_ads with its own
            // Text and Text1 children.
            flag = transform.Find("flag");
            if(flag == null)
            {
                DD.DDLog.Log("xxxx");
            }
            vip = transform.Find("Btn_vip").GetComponent<Button>();
            ads = transform.Find("Btn_ads").GetComponent<Button>();
            ads_text = ads.transform.Find("Text").GetComponent<Text>();
            ads_text1 = ads.transform.Find("Text1").GetComponent<Text>();
            //修改价格的位置，有点乱
            ads_text1.transform.localPosition = new Vector3(12.5f, 11 , 0);
            //观看广告需要解锁文字
            Func_设置看广告的次数();
            // For ad slots, vip, ads and flag join child, so state changes can hide or show them.
            child = new GameObject[] { headframe, tick, gift, gray_gift, Diamond, text.gameObject, animal, name.gameObject, vip.gameObject ,ads.gameObject, flag.gameObject};
            // Only ad slots react to the VIP purchase event.
            DDEvent.AddListener(this, GameEventType.购买vip更新UI, Func_购买vip回调);
        }
        else
        {
            child = new GameObject[] { headframe, tick, gift, gray_gift, Diamond, text.gameObject, animal, name.gameObject };
        }

        // Every slot's button goes through Func_点击按钮, which branches on the current state.
        btn.onClick.AddListener(Func_点击按钮);
        //代码设置问号动画
        Func_设置gift();
        // All slots listen for this event, but Func_看广告回调 returns at once for types that have no
        // ad threshold.
        DDEvent.AddListener(this, GameEventType.看广告_解锁角色, Func_看广告回调);
    }

    //购买vip的回调
    public void Func_购买vip回调(object obj)
    {
        //将_state的值赋值给state
        // A selected item stays selected; the others are opened and saved so.
        if (state != ItemState.已选中)
        {
            // The new state is saved as well as shown, so the slot comes back as 已打开 after a
            // restart.
            Func_修改存盘(index, ItemState.已打开);
            state = ItemState.已打开;
        }

        // The flag pops in from zero to 0.4 scale over 0.5 s with an OutBack overshoot. This also
        // runs for a selected slot.
        flag.transform.localScale = Vector3.zero;
        flag.gameObject.SetActive(true);
        flag.transform.DOScale(0.4f, 0.5f).SetEase(Ease.OutBack);
    }

    //设置看广告要达到的次数
    void Func_设置看广告的次数()
    {
        // Shows progress as the smaller of LookAdsCount and the threshold, over the threshold. For
        // Dog (15), a count of 7 shows 7 and 15, and a count of 20 shows 15 and 15. Ordinary types
        // return without touching the texts, which Awake only looks up for ad slots.
        if (type == PlayerType.Dog)
        {
            if (GamePref.sInstance.LookAdsCount > Daltelio_Item_Data.dog_要求看广告的次数)
            {
                ads_text.text = Daltelio_Item_Data.dog_要求看广告的次数.ToString();
            }
            else
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            //修改显示的次数
            ads_text1.text = Daltelio_Item_Data.dog_要求看广告的次数.ToString();
        }
        else if (type == PlayerType.Owl)
        {
            if (GamePref.sInstance.LookAdsCount > Daltelio_Item_Data.owl_要求看广告的次数)
            {
                ads_text.text = Daltelio_Item_Data.owl_要求看广告的次数.ToString();
            }
            else
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            ads_text1.text = Daltelio_Item_Data.owl_要求看广告的次数.ToString();
        }
        else if (type == PlayerType.Rat)
        {
            if (GamePref.sInstance.LookAdsCount > Daltelio_Item_Data.rat_要求看广告的次数)
            {
                ads_text.text = Daltelio_Item_Data.rat_要求看广告的次数.ToString();
            }
            else
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            ads_text1.text = Daltelio_Item_Data.rat_要求看广告的次数.ToString();
        }
        else if (type == PlayerType.Turtle)
        {
            if (GamePref.sInstance.LookAdsCount > Daltelio_Item_Data.turtle_要求看广告的次数)
            {
                ads_text.text = Daltelio_Item_Data.turtle_要求看广告的次数.ToString();
            }
            else
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            ads_text1.text = Daltelio_Item_Data.turtle_要求看广告的次数.ToString();
        }
        else if (type == PlayerType.Chicken)
        {
            if (GamePref.sInstance.LookAdsCount > Daltelio_Item_Data.chicken_要求看广告的次数)
            {
                ads_text.text = Daltelio_Item_Data.chicken_要求看广告的次数.ToString();
            }
            else
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            ads_text1.text = Daltelio_Item_Data.chicken_要求看广告的次数.ToString();
        }
        else
        {
            return;
        }
    }

    //流程，第一次点击显示需要看多少次广告才能领取
    //一直点击每点击一次就能看广告的量
    //量足够解锁就直接解锁
    public void Func_看N次广告解锁角色()
    {
        GamePool.Spawn按钮点击(this);

        // The counter rises only when the rewarded ad reports success. A failed ad leaves count,
        // save and state unchanged.
        DDAd.sInstance.RewardAdShow((bool aSuccess) =>
        {
            if (aSuccess)
            {
                Func_看广告记录存盘解锁角色();
            }
        });
    }

    //看广告看过后的回调
    void Func_看广告回调(object obj)
    {
        // Runs on every slot after each successful ad, since all slots share one LookAdsCount. The
        // text is capped at the threshold, as in Func_设置看广告的次数. Unlocking needs the count to equal
        // the threshold exactly, so it fires once, on the ad that reaches it. The 35th ad unlocks
        // Owl, while the Dog slot, opened at 15, only redraws its capped text.
        if (type == PlayerType.Dog)
        {
            if (GamePref.sInstance.LookAdsCount < Daltelio_Item_Data.dog_要求看广告的次数)
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            else
            {
                ads_text.text = Daltelio_Item_Data.dog_要求看广告的次数.ToString();
            }
            //没看满就退出，看满就解锁，加动画
            if (GamePref.sInstance.LookAdsCount == Daltelio_Item_Data.dog_要求看广告的次数 && state != ItemState.已选中)
            {
                // Saves before changing the visible state, then broadcasts 角色购买消息 and starts the
                // unlock animation. The other four branches follow the same order.
                Func_修改存盘(index, ItemState.已打开);
                state = ItemState.已打开;

                DDEvent.SendEvent(GameEventType.角色购买消息, null);
                StartCoroutine(Func_广告解锁角色作动画());
            }
        }
        else if (type == PlayerType.Owl)
        {
            if (GamePref.sInstance.LookAdsCount < Daltelio_Item_Data.owl_要求看广告的次数)
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            else
            {
                ads_text.text = Daltelio_Item_Data.owl_要求看广告的次数.ToString();
            }
            //没看满就退出，看满就解锁，加动画
            if (GamePref.sInstance.LookAdsCount == Daltelio_Item_Data.owl_要求看广告的次数 && state != ItemState.已选中)
            {
                Func_修改存盘(index, ItemState.已打开);
                state = ItemState.已打开;

                DDEvent.SendEvent(GameEventType.角色购买消息, null);
                StartCoroutine(Func_广告解锁角色作动画());
            }
        }
        else if (type == PlayerType.Rat)
        {
            if (GamePref.sInstance.LookAdsCount < Daltelio_Item_Data.rat_要求看广告的次数)
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            else
            {
                ads_text.text = Daltelio_Item_Data.rat_要求看广告的次数.ToString();
            }
            //没看满就退出，看满就解锁，加动画
            if (GamePref.sInstance.LookAdsCount == Daltelio_Item_Data.rat_要求看广告的次数 && state != ItemState.已选中)
            {
                Func_修改存盘(index, ItemState.已打开);
                state = ItemState.已打开;

                DDEvent.SendEvent(GameEventType.角色购买消息, null);
                StartCoroutine(Func_广告解锁角色作动画());
            }
        }
        else if (type == PlayerType.Turtle)
        {
            if (GamePref.sInstance.LookAdsCount < Daltelio_Item_Data.turtle_要求看广告的次数)
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            else
            {
                ads_text.text = Daltelio_Item_Data.turtle_要求看广告的次数.ToString();
            }
            //没看满就退出，看满就解锁，加动画
            if (GamePref.sInstance.LookAdsCount == Daltelio_Item_Data.turtle_要求看广告的次数 && state != ItemState.已选中)
            {
                Func_修改存盘(index, ItemState.已打开);
                state = ItemState.已打开;

                DDEvent.SendEvent(GameEventType.角色购买消息, null);
                StartCoroutine(Func_广告解锁角色作动画());
            }
        }
        else if (type == PlayerType.Chicken)
        {
            if (GamePref.sInstance.LookAdsCount < Daltelio_Item_Data.chicken_要求看广告的次数)
            {
                ads_text.text = GamePref.sInstance.LookAdsCount.ToString();
            }
            else
            {
                ads_text.text = Daltelio_Item_Data.chicken_要求看广告的次数.ToString();
            }
            //没看满就退出，看满就解锁，加动画
            if (GamePref.sInstance.LookAdsCount == Daltelio_Item_Data.chicken_要求看广告的次数 && state != ItemState.已选中)
            {
                Func_修改存盘(index, ItemState.已打开);
                state = ItemState.已打开;

                DDEvent.SendEvent(GameEventType.角色购买消息, null);
                StartCoroutine(Func_广告解锁角色作动画());
            }
        }
        else
        {
            return;
        }
    }

    //看广告成功后，将检测次数加1
    void Func_看广告记录存盘解锁角色()
    {
        // This one global counter is shared by all ad slots; the broadcast that follows lets each
        // slot check its own threshold.
        GamePref.sInstance.LookAdsCount = GamePref.sInstance.LookAdsCount + 1;
        
        DDEvent.SendEvent(GameEventType.看广告_解锁角色, null);
    }

    //广告看过后解锁角色播放的动画、
    IEnumerator Func_广告解锁角色作动画()
    {
        // Plays Success for the length of that clip, then returns to Idle1.
        Animator ani = animal.GetComponent<Animator>();
        ani.Play("Success");
        yield return new WaitForSeconds(Func_获取动画时间长度("Success"));
        ani.Play("Idle1");
    }

    //设置礼盒的动画
    void Func_设置gift()
    {
        //设置欧拉变化小一点
        gift.transform.localRotation = Quaternion.Euler(Vector3.one * 10);

        // Requires a child named 问号 under gift. It is moved in front of the gift and given the
        // wenhao material loaded through DDResourcesDD.
        Transform wenhao = gift.transform.Find("问号");
        wenhao.transform.localPosition = new Vector3(0, -0.2f, -0.5f);
        Material ma = DDResourcesDD.Load<Material>("wenhao");
        //问号作动画
        wenhao.GetComponent<MeshRenderer>().material = ma;

        // Both tweens loop forever (-1) in Yoyo mode. The tilt swings between the 10° start and 5°
        // on each axis, and the gift bobs between its starting Y and 10, each leg taking 2 s.
        tw_1 = gift.transform.DOLocalRotate(Vector3.one * 5, 2).SetEase(Ease.Flash, 2).SetLoops(-1, LoopType.Yoyo);
        tw_2 = gift.transform.DOLocalMoveY(10, 2).SetEase(Ease.Flash, 2).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Handles to the two endless gift tweens started in Func_设置gift.
    /// </summary>
    Tween tw_1;
    Tween tw_2;
    /// <summary>
    /// A linear membership test that uses Unity's GameObject equality.
    /// </summary>
    bool Func_比较(GameObject go, params GameObject[] obj)
    {
        for (int i = 0; i < obj.Length; i++)
        {
            if (obj[i] == go)
                return true;
        }
        return false;
    }
    //某种情况要激活，特定的物体，obj里面放要显示的物体
    public void Func_设置激活(params GameObject[] obj)
    {
        //遍历所有
        for (int i = 0; i < child.Length; i++)
        {
            //做判断
            if (Func_比较(child[i], obj))
            {
                // SetActive is called only when the value actually differs. Objects passed in but
                // absent from child are ignored. For example, Func_设置激活(gift) on an ordinary slot
                // activates gift and deactivates the other seven children.
                if (!child[i].activeSelf)
                {
                    child[i].SetActive(true);
                }
            }
            else
            {
                if (child[i].activeSelf)
                {
                    child[i].SetActive(false);
                }
            }
        }
    }

    //初始化，跟存盘有关
    public void Func_初始化(char _char)
    {
        // Maps one save char to a state: '0' to 未购买, '1' to 已购买, '2' to 已打开 and '3' to 已选中. Any
        // other char leaves both the serialized state and the visuals as they were.
        switch (_char)
        {
            case '0':
                state = ItemState.未购买;
                break;
            case '1':
                state = ItemState.已购买;
                break;
            case '2':
                state = ItemState.已打开;
                break;
            case '3':
                state = ItemState.已选中;
                break;
            default:
                break;
        }
    }

    //控制数量显示
    public bool doanimation;
    /// <summary>
    /// Branches on the current state. Each branch saves through Func_修改存盘, and the 已打开 and 已选中
    /// branches also replace the live player.
    /// </summary>
    public void Func_点击按钮()
    {
        GamePool.Spawn按钮点击(this);
        switch (state)
        {
            case ItemState.未购买:
                //只有动物三需要
                if (type == PlayerType.Owl ||
                        type == PlayerType.Chicken ||
                        type == PlayerType.Dog ||
                        type == PlayerType.Turtle ||
                        type == PlayerType.Rat)
                {
                    // Ad slots never buy with Food_Count; they unlock only through ads or VIP.
                    return;
                }
                //判断钱够不够
                if (GamePref.sInstance.Food_Count >= price)
                {
                    //控制数量显示
                    if (doanimation)
                        return;
                    // Payment and the 已购买 save happen at click time, but the visible state changes
                    // only when the 0.5 s shake finishes.
                    GamePref.sInstance.Food_Count -= price;
                    // doanimation stays true until the shake's OnComplete clears it, so repeated
                    // clicks cannot pay twice in the meantime.
                    doanimation = true;
                    Func_修改存盘(index, ItemState.已购买);
                    //购买消息
                    DDEvent.SendEvent(GameEventType.角色购买消息, null);
                    //摇晃动画
                    gift.transform.DOShakeScale(0.5f,new Vector3(100,100,100)* 0.5f, 10, 90)
                        .OnComplete(() => {
                            state = ItemState.已购买;
                            doanimation = false;
                        });
                }
                break;
            case ItemState.已购买:
                //看激励广告
                DDAd.sInstance.RewardAdShow((bool aSuccess) =>
                {
                    // On success the save moves straight to 已打开. The visuals go through a 1 s
                    // shake, the burst effect, a 0.2 s pause and then the reveal.
                    if (aSuccess)
                    {
                        //只有完成激励广告后才能打开礼盒
                        //保存打开
                        Func_修改存盘(index, ItemState.已打开);
                        //引出动画
                        //摇晃动画
                        gift.transform.DOShakeScale(1, Vector3.one * 100 * 1.1f, 50, 90)
                        .OnComplete(() => {
                            //特效
                            ParticleSystem par = GamePool.Spawn_giftboom礼盒爆炸(this);
                            // Divides the slot's UI local position by 100 for the effect's world
                            // position and offsets it by -10 in z.
                            par.transform.position = transform.localPosition/100.0f + new Vector3(0, 0, -10);
                            //修改判断类型
                            float k = 0;
                            // Tweens a throwaway float from 0 to 1.2 over 0.2 s, used only as a
                            // delay before the reveal.
                            DOTween.To(() => k, a => k = a, 1.2f, 0.2f).OnComplete(()=> {
                                //释放礼盒的爆炸特效后播放拆开礼盒的音效
                                GamePool.Spawn打开礼盒(this);
                                //显示角色
                                animal.SetActive(true);
                                gift.SetActive(false);
                                //头框和角色的位置
                                DD.DDLayerMask.SetGameObjectLayerForCreateGameObject(animal, GameLayerMaskType.main);
                                // Shifts the animal by -100 in local z while it sits on the main
                                // layer; Func_打开盒子角色蹦出 adds the 100 back.
                                animal.transform.localPosition += Vector3.forward * -100;
                                // The head frame starts at zero scale so Func_打开盒子角色蹦出 can grow it
                                // after the animal's Success clip.
                                headframe.transform.localScale = Vector3.zero;
                                //释放完礼盒才改变_state的值
                                state = ItemState.已打开;
                                StartCoroutine(Func_打开盒子角色蹦出());
                            });
                        });
                    }
                    else
                    {
                        //看广告失败之后摇晃礼盒
                        if (doanimation)
                            return;
                        // A failed ad only shakes the gift; the state and the save both stay 已购买.
                        doanimation = true;
                        gift.transform.DOShakeScale(0.5f, new Vector3(100, 100, 100) * 0.5f, 10, 90)
                            .OnComplete(() => {
                                doanimation = false;
                            });
                    }
                });
                
                break;
            case ItemState.已打开:
                //选中一个动物要释放其他选中的角色
                //让其他的已选中状态变成已打开状态
                foreach (var t in ChangePlayer.Instance.items)
                {
                    // This changes only the other slots' visuals. Their save chars are reset by
                    // Func_修改存盘 below, which turns every '3' into '2'.
                    if (t.state == ItemState.已选中)
                        t.state = ItemState.已打开;
                }   
                state = ItemState.已选中;
                Func_修改存盘(index, ItemState.已选中);
                //播放success动画
                StartCoroutine(Func_播放Success动画());
                // Spawns the chosen character at the first point of the current checkpoint's map,
                // half a unit up, in place of the runner there.
                Destroy(GameRoot.Instance.player.gameObject);
                // The old player object is destroyed first, and the new instance uses rotation
                // zero. cur_new_map[count_存盘点].arr must hold at least one point.
                GameRoot.Instance.player = UnityEngine.Object.Instantiate(GameRoot.Instance.Func_根据动物类型加载prefab(type), GameRoot.Instance.cur_new_map[GameRoot.Instance.count_存盘点].arr[0].pos + Vector3.up * 0.5f, Quaternion.Euler(Vector3.zero));
                GameRoot.Instance.Cur_Player_Type = type;

                // On the start screen the new player gets its level speed and the start animation.
                // During play it takes the speed stored at the last checkpoint, or the level speed
                // when that stored value is 0.
                if (GameRoot.Instance.Cur_State == GameState.StartGame)
                {
                    GameRoot.Instance.player.Func_根据关卡等级设置初始速度();
                    GameRoot.Instance.player.Func_start界面动画();
                }
                else
                {
                    if (GameRoot.Instance.speed_通过存盘点的速度 == 0)
                    {
                        GameRoot.Instance.player.Func_根据关卡等级设置初始速度();
                    }
                    else
                    {
                        GameRoot.Instance.player.Speed = GameRoot.Instance.speed_通过存盘点的速度;
                    }
                }
                // Moves the shadow onto the new instance instead of the destroyed one.
                GameRoot.Instance.gameshadow.Func_设置阴影跟随的角色(GameRoot.Instance.player);
                break;
            // Clicking the already selected slot clears any other slot still shown as 已选中,
            // re-saves this one and respawns the player.
            case ItemState.已选中:
                //有多个已选中判断
                foreach (var t in ChangePlayer.Instance.items)
                {
                    if (t.state == ItemState.已选中 && t != this)
                    {
                        t.state = ItemState.已打开;
                    }
                }
                Func_修改存盘(index, ItemState.已选中);
                //播放success动画
                StartCoroutine(Func_播放Success动画());
                Destroy(GameRoot.Instance.player.gameObject);
                // The same respawn as in the 已打开 branch, except the new player is turned 180°
                // about Y.
                GameRoot.Instance.player = UnityEngine.Object.Instantiate(GameRoot.Instance.Func_根据动物类型加载prefab(type), GameRoot.Instance.cur_new_map[GameRoot.Instance.count_存盘点].arr[0].pos + Vector3.up * 0.5f, Quaternion.Euler(Vector3.up * 180));
                GameRoot.Instance.Cur_Player_Type = type;

                if (GameRoot.Instance.Cur_State == GameState.StartGame)
                {
                    GameRoot.Instance.player.Func_根据关卡等级设置初始速度();
                    GameRoot.Instance.player.Func_start界面动画();
                }
                else
                {
                    if (GameRoot.Instance.speed_通过存盘点的速度 == 0)
                    {
                        GameRoot.Instance.player.Func_根据关卡等级设置初始速度();
                    }
                    else
                    {
                        GameRoot.Instance.player.Speed = GameRoot.Instance.speed_通过存盘点的速度;
                    }
                }
                GameRoot.Instance.gameshadow.Func_设置阴影跟随的角色(GameRoot.Instance.player);

                break;
            default:
                break;
        }
    }

    //启动协成
    public IEnumerator Func_打开盒子角色蹦出()
    {
        //播放success动画
        Animator ani = animal.GetComponent<Animator>();
        // Runs at the end of the gift reveal: plays Success for its clip length, then Idle1.
        ani.Play("Success");
        yield return new WaitForSeconds(Func_获取动画时间长度("Success"));
        ani.Play("Idle1");

        // Moves the animal back to the head_frame layer and undoes the -100 z shift from the
        // reveal. The head frame then scales up from zero over 0.3 s.
        DD.DDLayerMask.SetGameObjectLayerForCreateGameObject(animal, GameLayerMaskType.head_frame);
        //角色位置上移便于头框作动画
        animal.transform.localPosition += Vector3.forward * 100;
        headframe.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);

        GamePool.Spawn动物2(this);

    }

    //播放动画Success
    IEnumerator Func_播放Success动画()
    {
        Animator ani = animal.GetComponent<Animator>();
        ani.Play("Success");
        yield return new WaitForSeconds(Func_获取动画时间长度("Success"));
        // Ends on Idle2, unlike the reveal and ad-unlock paths, which end on Idle1.
        ani.Play("Idle2");
    }

    //获取动画长度
    float Func_获取动画时间长度(string name)
    {
        // Searches the controller's clips by name. If none matches, index stays 0 and the first
        // clip's length is returned.
        Animator smallAni = animal.GetComponent<Animator>();
        RuntimeAnimatorController controller = smallAni.runtimeAnimatorController;
        AnimationClip[] animationClips = controller.animationClips;
        //播放类型和动画名称要对应，获取值和key
        int index = 0;
        //获取动画的下标
        for (int i = 0; i < animationClips.Length; i++)
        {
            if (animationClips[i].name == name)
            {
                index = i;
                break;
            }
        }
        //获取动画播放的时长
        return animationClips[index].length;
    }




    /// <summary>
    /// Rewrites one char of PlayerItemStr, so index must lie inside the string. For 已选中, every
    /// existing '3' first becomes '2', so only one slot is saved as selected. Example: "3202" with
    /// index 2 becomes "2202", then "2232".
    /// </summary>
    void Func_修改存盘(int index, ItemState __state)
    {
        char[] cs = GamePref.sInstance.PlayerItemStr.ToCharArray();
        //已购买的动作应该发生在点击的那一刻,修改存盘
        if (__state == ItemState.已选中)
        {
            for (int i = 0; i < cs.Length; i++)
            {
                if (cs[i] == '3')
                {
                    cs[i] = '2';
                }
            }
        }
        cs[index] = Func_枚举转char(__state);
        GamePref.sInstance.PlayerItemStr = new string(cs);
    }

    /// <summary>
    /// The inverse of Func_初始化's mapping. Any other value gives 'x', which Func_初始化 would skip.
    /// </summary>
    char Func_枚举转char(ItemState __state)
    {
        switch (__state)
        {
            case ItemState.未购买:
                return '0';

            case ItemState.已购买:
                return '1';

            case ItemState.已打开:
                return '2';

            case ItemState.已选中:
                return '3';

            default:
                break;
        }
        return 'x';
    }

    //赋予动物名字
    void Func_根据类型取名字()
    {
        // Types not listed leave str_name null, so name.text is set to null.
        switch (type)
        {
            case PlayerType.Cat:
                str_name = "Sandy";
                break;
            case PlayerType.Dog:
                str_name = "Ash";
                break;
            case PlayerType.Owl:
                str_name = "Angel";
                break;
            case PlayerType.Rat:
                str_name = "Lzefia";
                break;
            case PlayerType.Turtle:
                str_name = "Louise";
                break;
            case PlayerType.Chicken:
                str_name = "Danae";
                break;
            case PlayerType.cube_bear:
                str_name = "Chloe";
                break;
            case PlayerType.cube_cat:
                str_name = "Felicia";
                break;
            case PlayerType.cube_cow:
                str_name = "An";
                break;
            case PlayerType.cube_dog:
                str_name = "Snow";
                break;
            case PlayerType.cube_fox:
                str_name = "Ice";
                break;
            case PlayerType.cube_goat:
                str_name = "Celina";
                break;
            case PlayerType.cube_goral:
                str_name = "Amaya";
                break;
            case PlayerType.cube_hippopotamus:
                str_name = "Miya";
                break;
            case PlayerType.cube_koala:
                str_name = "Erika";
                break;
            case PlayerType.cube_lion:
                str_name = "Frederica";
                break;
            case PlayerType.cube_monkey:
                str_name = "Derica";
                break;
            case PlayerType.cube_orangutan:
                str_name = "Kimi";
                break;
            case PlayerType.cube_panda:
                str_name = "Queenie";
                break;
            case PlayerType.cube_pig:
                str_name = "Dione";
                break;
            case PlayerType.cube_rabbit:
                str_name = "Regina";
                break;
            case PlayerType.cube_raccoon:
                str_name = "Juno";
                break;
            case PlayerType.cube_rhino:
                str_name = "Amaris";
                break;
            case PlayerType.cube_sheep:
                str_name = "Sicily";
                break;
            case PlayerType.cube_sloth:
                str_name = "Cecile";
                break;
            case PlayerType.cube_tiger:
                str_name = "Angelina";
                break;
            case PlayerType.cube_turtle:
                str_name = "Sera";
                break;
            case PlayerType.cube_wolf:
                str_name = "Delores";
                break;
            case PlayerType.penguin:
                str_name = "Deirdre";
                break;
            default:
                break;
        }
        name.text = str_name;
    }
}


/// <summary>
/// Ad thresholds for the five ad slots, compared against the single shared LookAdsCount: 15, 35,
/// 50, 75 and 90 ads.
/// </summary>
class Daltelio_Item_Data
{
    public static int dog_要求看广告的次数 = 15;
    public static int owl_要求看广告的次数 = 35;
    public static int rat_要求看广告的次数 = 50;
    public static int turtle_要求看广告的次数 = 75;
    public static int chicken_要求看广告的次数 = 90;
    /// <summary>
    /// Static form of DALTELIO_Item.Func_修改存盘 with the same '3' to '2' rule. It also logs the
    /// index, the char written and the whole string.
    /// </summary>
    public static void Func_修改存盘(int index, ItemState __state)
    {
        char[] cs = GamePref.sInstance.PlayerItemStr.ToCharArray();
        //已购买的动作应该发生在点击的那一刻,修改存盘
        if (__state == ItemState.已选中)
        {
            for (int i = 0; i < cs.Length; i++)
            {
                if (cs[i] == '3')
                {
                    cs[i] = '2';
                }
            }
        }
        cs[index] = Func_枚举转char(__state);
        GamePref.sInstance.PlayerItemStr = new string(cs);
        DD.DDLog.Log(index, cs[index] , GamePref.sInstance.PlayerItemStr);
    }

    /// <summary>
    /// The same mapping as the instance Func_枚举转char.
    /// </summary>
    static char Func_枚举转char(ItemState __state)
    {
        switch (__state)
        {
            case ItemState.未购买:
                return '0';

            case ItemState.已购买:
                return '1';

            case ItemState.已打开:
                return '2';

            case ItemState.已选中:
                return '3';

            default:
                break;
        }
        return 'x';
    }

}
