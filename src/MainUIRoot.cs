/*
 * Runs the main screen UI. Awake publishes the singleton. Start places the buttons, plays the
 * intro animation, shows the saved level, food and score, and subscribes to game events. The event
 * handlers redraw those texts and grow the progress bar, adding each run's unsaved amounts to the
 * saved totals. Func_失败动画 swaps the start panels for the game and end panels, and it shows two
 * extra end buttons only after enough failures. Most button handlers do nothing while the "player"
 * scene is loaded additively. Otherwise they play a click sound and then act.
 */
using DD;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainUIRoot : MonoBehaviour
{
    public GameObject[] UI_Start;
    public GameObject[] UI_Game;
    public GameObject[] UI_End;
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins. Func_失败动画 reads the UI arrays
    /// through it.
    /// </summary>
    public static MainUIRoot Instance;
    public Text cur_level;
    public Text next_level;
    public RectTransform slider;
    public Text text_score;
    public Text text_food;
    public Button music;
    public Button app;
    public Button facebook;
    public Button share;
    public Button twitter;
    public Button reset_level;
    public Transform Setting;
    public Transform ChangePlayer;
    public Transform Star;
    public Transform Ban_Ads;
    public Transform Tap_to_start;
    public Transform red_point;
    public Transform slider_parent;
    public Transform view_map;
    public Transform tap_to_rePlay;

    /// <summary>
    /// Slide targets computed by Func_初始化坐标. The intro and failure animations tween the buttons to
    /// these values.
    /// </summary>
    public Vector3 set_pos;
    public Vector3 changPlayer_pos;
    public Vector3 star_pos;
    public Vector3 banads_pos;
    public Vector3 tap_start_pos;
    public Vector3 slider_pos;
    public Vector3 view_map_pos;
    public Transform buddy;
    public Transform love;

    /// <summary>
    /// Kept so that replaying the failure animation can kill the old looping pulse of an end button
    /// before it starts a new one.
    /// </summary>
    Tween tw_tap_to_replay;
    Tween tw_lowSpeed;
    Tween tw_skip;



    //设置按钮的子物体
    public Transform p1;
    /// <summary>
    /// Func_点击设置按钮 moves music, app, facebook, share, twitter and reset_level to the local
    /// positions of p1 through p6, in that order.
    /// </summary>
    public Transform p2;
    public Transform p3;
    public Transform p4;
    public Transform p5;
    public Transform p6;

    /// <summary>
    /// Active means music is off. Start and Func_点击背景音 keep it matched to the saved setting.
    /// </summary>
    public GameObject ban_music;

    /// <summary>
    /// Opened by Func_点击重置关卡, which pops in its root and fades in its image.
    /// </summary>
    public ResetPanel resetPanel;

    void Awake()
    {
        // Assigned in Awake rather than Start, so other components' Start methods in the same load
        // already find it.
        Instance = this;
      
    }
    void Start()
    {
        // Must run before the intro coroutine, because that coroutine slides the buttons to these
        // computed positions.
        Func_初始化坐标();
        StartCoroutine(Func_首页动画());
        // ban_music shows the saved choice from the start.
        ban_music.SetActive(!DDPool.GetMusicEnabled());

        cur_level.text = GamePref.sInstance.CurrentLevel.ToString();
        next_level.text = (GamePref.sInstance.CurrentLevel + 1).ToString();


        // Shows only the saved values. The event handlers below add the current run's amounts on
        // top of them.
        text_food.text = GamePref.sInstance.Food_Count.ToString();
        text_score.text = GamePref.sInstance.Score.ToString();
        //事件监听
        DDEvent.AddListener(this, GameEventType.进入下一关,Func_下一关的UI显示);
        DDEvent.AddListener(this, GameEventType.完成一个地图单元, Func_进度条动画);
        DDEvent.AddListener(this, GameEventType.吃食物, Func_吃食物);
        DDEvent.AddListener(this, GameEventType.角色购买消息, Func_角色购买);
    }

    // Food spent on a character; the food eaten in this run is not saved yet, so it is added.
    private void Func_角色购买(object obj)
    {
        text_food.text = (GamePref.sInstance.Food_Count + GameRoot.Instance.player.eat_food).ToString();
    }

    private void Func_下一关的UI显示(object obj)
    {
        cur_level.text = GamePref.sInstance.CurrentLevel.ToString();
        next_level.text = (GamePref.sInstance.CurrentLevel + 1).ToString();
        // A new level empties the progress bar to zero width at a fixed height of 28.
        slider.sizeDelta = new Vector2(0, 28);
    }

    private void Func_吃食物(object obj)
    {
        // The payload is added to the saved food count rather than replacing it, so it is treated
        // as food that has not been saved yet.
        int food = (int)obj;
        text_food.text = (GamePref.sInstance.Food_Count + food).ToString();
    }

    //bj当前完成了几关地图
    private void Func_进度条动画(object obj)
    {
        // Counts every piece across all maps of GameRoot's current map set. Each event grows the
        // bar by 375/num, so it reaches 375 after num events. For example, 3 maps of 25 pieces
        // give 75, so the bar grows 5 per event.
        float num = 0;
        for (int i = 0; i < GameRoot.Instance.cur_new_map.Length; i++)
        {
            num += GameRoot.Instance.cur_new_map[i].arr.Length;
        }
        float piece_width = 375/num;
        slider.sizeDelta = new Vector2(slider.sizeDelta.x + piece_width, 28);
        // The score payload is likewise added to the saved score.
        text_score.text = (GamePref.sInstance.Score + (int)obj).ToString();
    }

    public void Func_初始化坐标()
    {
        // The four bottom buttons share the second argument 0.075 and are spread across 0.15,
        // 0.375, 0.625 and 0.85. Func_设置按钮回到原来的位置 uses the same first values with -0.5 as the
        // parking spot.
        set_pos = DDPositionAt.getPositionAt(0.15f, 0.075f, true);
        changPlayer_pos = DDPositionAt.getPositionAt(0.375f, 0.075f, true);
        star_pos = DDPositionAt.getPositionAt(0.625f, 0.075f, true);
        banads_pos = DDPositionAt.getPositionAt(0.85f, 0.075f, true);
        tap_start_pos = DDPositionAt.getPositionAt(0.5f, 0.3f, true);
        slider_pos = DDPositionAt.getPositionAt(0.5f, 0.95f, true);
        view_map_pos = DDPositionAt.getPositionAt(0.88f, 0.85f, true);
    }

    public IEnumerator Func_首页动画()
    {
        float time = 0.5f;
        // Scales start at zero so that the OutBack ease pops them in. The 0.1 second waits stagger
        // the two pops and delay everything after them.
        buddy.transform.localScale = Vector3.zero;
        love.transform.localScale = Vector3.zero;
        buddy.transform.DOScale(1, time).SetEase(Ease.OutBack, 3);
        yield return new WaitForSeconds(0.1f);
        love.transform.DOScale(1, time).SetEase(Ease.OutBack, 3);
        yield return new WaitForSeconds(0.1f);
        slider_parent.localPosition = slider_pos;
        // Both shakes loop forever (-1 loops), and nothing in this class kills them.
        Tap_to_start.DOShakeScale(1f, new Vector3(0.1f, 0.3f), 1, 10)
            .SetLoops(-1, LoopType.Yoyo);
        Tap_to_start.DOShakeRotation(1f, 2f, 10, 90)
           .SetLoops(-1, LoopType.Yoyo);

        // Slides the four buttons from wherever they sit, such as the parked spot, to the computed
        // targets.
        Setting.DOLocalMove(set_pos, time);
        this.ChangePlayer.DOLocalMove(changPlayer_pos, time);
        Star.DOLocalMove(star_pos, time);
        Ban_Ads.DOLocalMove(banads_pos, time);


        red_point.DOShakeScale(1f, 0.1f, 2, 10)
           .SetLoops(-1, LoopType.Yoyo);
        red_point.DOShakeRotation(1f, 45, 10, 90)
          .SetLoops(-1, LoopType.Restart);

    }

    public void Func_设置按钮回到原来的位置()
    {
        // Parks the buttons out of the way, keeping each x but using y -0.5, and parks view_map at
        // x 1.5. Func_失败动画 then slides them back in from here.
        Setting.localPosition = DDPositionAt.getPositionAt(0.15f, -0.5f, true);
        this.ChangePlayer.localPosition = DDPositionAt.getPositionAt(0.375f, -0.5f, true);
        Star.localPosition = DDPositionAt.getPositionAt(0.625f, -0.5f, true);
        Ban_Ads.localPosition = DDPositionAt.getPositionAt(0.85f, -0.5f, true);
        view_map.localPosition = DDPositionAt.getPositionAt(1.5f, 0.85f, true);
    }

    public IEnumerator Func_失败动画()
    {
        // Waits one frame before touching the UI.
        yield return null;
        float time = 0.5f;
        Func_设置按钮回到原来的位置();
 
        foreach (var temp in Instance.UI_Start)
        {
            temp.gameObject.SetActive(false);
        }

        foreach (var temp in Instance.UI_Game)
        {
            temp.gameObject.SetActive(true);
        }



         
        // Turns on every end element except indices 3 and 4, whose visibility depends on the
        // failure count below. UI_End needs at least five entries.
        foreach (var temp in Instance.UI_End)
        {
            if (temp.gameObject == UI_End[3] || temp.gameObject == UI_End[4])
            {
                continue;
            }
            else
            {
                temp.gameObject.SetActive(true);
            }
        }


        // Index 3 appears from 10 failures on and index 4 from 20. For example, 15 failures show
        // index 3 and hide index 4.
        if (GameRoot.Instance.Count_失败次数 < 10)
        {
            UI_End[3].SetActive(false);
        }
        else
        {
            UI_End[3].SetActive(true);
        }


        if (GameRoot.Instance.Count_失败次数 < 20)
        {
            UI_End[4].SetActive(false);
        }
        else
        {
            UI_End[4].SetActive(true);
        }

        if (UI_End[3].activeSelf)
        {

            // Pops in from zero, then loops a 1 to 1.1 yoyo pulse. The loop is stored only once
            // the pop completes, so the Kill above stops a loop from an earlier run.
            UI_End[3].transform.localScale = Vector3.zero;
            if (tw_lowSpeed != null)
            {
                tw_lowSpeed.Kill();
            }
            UI_End[3].transform.DOScale(1, time).OnComplete(() =>
            {
                tw_lowSpeed = UI_End[3].transform.DOScale(1.1f, 1f).SetEase(Ease.Flash, 2).SetLoops(-1, LoopType.Yoyo);
            });
        }
            
        if (UI_End[4].activeSelf)
        {
            UI_End[4].transform.localScale = Vector3.zero;
            if (tw_skip != null)
            {
                tw_skip.Kill();
            }
            UI_End[4].transform.DOScale(1, time).OnComplete(() =>
            {
                
                tw_skip = UI_End[4].transform.DOScale(1.1f, 1f).SetEase(Ease.Flash, 2).SetLoops(-1, LoopType.Yoyo);
            });
        }
            
       

        // Slides view_map and the bottom buttons back from the parked positions set earlier in
        // this method.
        view_map.DOLocalMove(view_map_pos, time);
        Setting.DOLocalMove(set_pos, time);
        this.ChangePlayer.DOLocalMove(changPlayer_pos, time);
        Star.DOLocalMove(star_pos, time);
        Ban_Ads.DOLocalMove(banads_pos, time);
    }

    public void Func_进入角色切换()
    {
        // Pauses GameRoot's tween before the character scene opens. This happens even when the
        // scene is already loaded.
        if (GameRoot.Instance.tw != null)
        {
            GameRoot.Instance.tw.Pause();
        }


        // Returning here keeps the "player" scene from being loaded additively a second time.
        Scene temp = SceneManager.GetSceneByName("player");
        if (temp.isLoaded)
        {
            return;
        }

        GamePool.Spawn按钮点击(this);
        SceneManager.LoadScene("player", LoadSceneMode.Additive);


    }

    public void Func_点击设置按钮()
    {
        // Like the social, music, rating and no-ads handlers below, this ignores clicks while the
        // additive "player" scene is open.
        Scene temp = SceneManager.GetSceneByName("player");
        if (temp.isLoaded)
        {
            return;
        }
        GamePool.Spawn按钮点击(this);
        float time = 0.3f;
        // The active state of app serves as the open or closed flag for the whole fan menu.
        // Opening activates all six buttons, moves them to p1 through p6 and scales them to 1.
        // Closing moves them back to zero and shrinks them.
        if (app.gameObject.activeSelf == false)
        {
            music.gameObject.SetActive(true);
            app.gameObject.SetActive(true);
            facebook.gameObject.SetActive(true);
            share.gameObject.SetActive(true);
            twitter.gameObject.SetActive(true);
            reset_level.gameObject.SetActive(true);
            music.transform.DOLocalMove(p1.localPosition, time);
            app.transform.DOLocalMove(p2.localPosition, time);
            facebook.transform.DOLocalMove(p3.localPosition, time);
            share.transform.DOLocalMove(p4.localPosition, time);
            twitter.transform.DOLocalMove(p5.localPosition, time);
            reset_level.transform.DOLocalMove(p6.localPosition, time);

            music.transform.DOScale(1, time);
            app.transform.DOScale(1, time);
            facebook.transform.DOScale(1, time);
            share.transform.DOScale(1, time);
            twitter.transform.DOScale(1, time);
            reset_level.transform.DOScale(1, time);
        }
        else
        {
            music.transform.DOLocalMove(Vector3.zero, time);
            app.transform.DOLocalMove(Vector3.zero, time);
            facebook.transform.DOLocalMove(Vector3.zero, time);
            share.transform.DOLocalMove(Vector3.zero, time);
            twitter.transform.DOLocalMove(Vector3.zero, time);
            reset_level.transform.DOLocalMove(Vector3.zero, time);

            // Each button is deactivated only in OnComplete, so the shrink is visible. Until then
            // app stays active, and the menu still counts as open.
            music.transform.DOScale(0, time).OnComplete(()=> {
                music.gameObject.SetActive(false);
            });
            app.transform.DOScale(0, time).OnComplete(() => {
                app.gameObject.SetActive(false);
            });
            facebook.transform.DOScale(0, time).OnComplete(() => {
                facebook.gameObject.SetActive(false);
            });
            share.transform.DOScale(0, time).OnComplete(() => {
                share.gameObject.SetActive(false);
            });
            twitter.transform.DOScale(0, time).OnComplete(() => {
                twitter.gameObject.SetActive(false);
            });
            reset_level.transform.DOScale(0, time).OnComplete(() => {
                reset_level.gameObject.SetActive(false);
            });
        }
        
    }
    /// <summary>
    /// Snaps the menu to its closed state at once with no animation, matching the closed state that
    /// Func_点击设置按钮 tweens toward.
    /// </summary>
    public void Func_setting按钮的子物体为初始状态()
    {
        music.transform.localPosition = Vector3.zero;
        app.transform.localPosition = Vector3.zero;
        facebook.transform.localPosition = Vector3.zero;
        share.transform.localPosition = Vector3.zero;
        twitter.transform.localPosition = Vector3.zero;
        reset_level.transform.localPosition = Vector3.zero;

        music.transform.localScale = Vector3.zero;
        app.transform.localScale = Vector3.zero;
        facebook.transform.localScale = Vector3.zero;
        share.transform.localScale = Vector3.zero;
        twitter.transform.localScale = Vector3.zero;
        reset_level.transform.localScale = Vector3.zero;

        music.gameObject.SetActive(false);
        app.gameObject.SetActive(false);
        facebook.gameObject.SetActive(false);
        share.gameObject.SetActive(false);
        twitter.gameObject.SetActive(false);
        reset_level.gameObject.SetActive(false);
    }

    public void Func_点击分享()
    {
        Scene temp = SceneManager.GetSceneByName("player");
        if (temp.isLoaded)
        {
            return;
        }
        GamePool.Spawn按钮点击(this);
        // The share text uses the saved current level.
        string str = "I reached level " + GamePref.sInstance.CurrentLevel + ".";
        DDShare.DoShareNative(str);
    }

    public void Func_点击fackbook()
    {
        Scene temp = SceneManager.GetSceneByName("player");
        if (temp.isLoaded)
        {
            return;
        }
        GamePool.Spawn按钮点击(this);
        DDFacebook.OpenFacebookPage();
    }

    public void Func_点击app()
    {
        Scene temp = SceneManager.GetSceneByName("player");
        if (temp.isLoaded)
        {
            return;
        }
        GamePool.Spawn按钮点击(this);
        DDMoreApps.Open();
    }

    public void Func_点击背景音()
    {
        Scene temp = SceneManager.GetSceneByName("player");
        if (temp.isLoaded)
        {
            return;
        }
        GamePool.Spawn按钮点击(this);
        // Flips the saved music setting and mirrors it on ban_music. Turning music on also starts
        // the track again.
        if (DDPool.GetMusicEnabled())
        {
            DDPool.SetMusicEnabled(false);
            ban_music.SetActive(true);
        }
        else
        {
            DDPool.SetMusicEnabled(true);
            DDPool.PlayMusic("背景音", true, true);
            ban_music.SetActive(false);
        }
    }
    public void Func_点击twitter()
    {
        Scene temp = SceneManager.GetSceneByName("player");
        if (temp.isLoaded)
        {
            return;
        }
        GamePool.Spawn按钮点击(this);
        DDTwiter.OpenTwitterPage();
    }

    public void Func_评星()
    {
        Scene temp = SceneManager.GetSceneByName("player");
        if (temp.isLoaded)
        {
            return;
        }
        GamePool.Spawn按钮点击(this);
        DDReview.Review评论评星();
    }

    public void Func_去广告()
    {
        Scene temp = SceneManager.GetSceneByName("player");
        if (temp.isLoaded)
        {
            return;
        }
        GamePool.Spawn按钮点击(this);
        // A non-empty errInfo means the purchase failed and is only logged. Otherwise the no-ads
        // purchase is recorded.
        DD.DDIap.sInstance.Buy("item01", (string aItemID, string errInfo) =>
        {
            if (!String.IsNullOrEmpty(errInfo))
            {
                DD.DDLog.LogError(errInfo);
            }
            else
            { 
                DD.DDAd.sInstance.SetBuyNoADSuccess();
            }
        });
    }

    
    public void Func_点击重置关卡()
    {
        GamePool.Spawn按钮点击(this);
        // This has no player-scene guard. It calls the settings toggle, which closes the menu if
        // it is open, and that toggle plays its own click sound.
        Func_点击设置按钮();
        float time = 0.5f;
        // Resets the panel before animating: full panel scale, a fully transparent image and a
        // zero-scale root. The root then pops in with OutBack while the image fades to 0.8 alpha
        // over 0.5 seconds.
        resetPanel.transform.localScale = Vector3.one;
        resetPanel.image.color = new Color(0, 0, 0, 0);
        resetPanel.root.localScale = Vector3.zero;
        resetPanel.root.DOScale(1, time).SetEase(Ease.OutBack);
        resetPanel.image.DOFade(.8f, time);

    }
}
