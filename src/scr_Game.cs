/*
 * Builds and runs one level scene. At Start it copies inspector references into static fields and
 * resets the static flags that persist between loads. It then builds scr_Perm.i_stages stage
 * blocks, each with its own collectables, enemies and people, plus an end piece after the last
 * one. Update polls the public static flags bl_waitEnd, won and scoreBounceAnim and turns them
 * into the end screen through End, along with the gem count-up, the score bounce and the staggered
 * panel popups. Gems from the rate event and the rewarded ad go through the same count-up, and
 * GameRestart saves before reloading scene 0.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Commom;

public class scr_Game : MonoBehaviour {

    #region 属性参数
    /// <summary>
    /// When true, Update calls End(won) and clears the flag: at once on a loss, but only after one
    /// second of accumulated frame time on a win.
    /// </summary>
    public static bool bl_waitEnd = false;
    /// <summary>
    /// Placement cursor shared by SpawnStage and SpawnCollectables. Its z grows stage by stage, and
    /// its y is set to -25.5 for stage blocks and to 1 for collectable groups before each use, so
    /// the starting y never matters.
    /// </summary>
    Vector3 v3_spawnPos = new Vector3(0, 25.5f, 0);
    float fl_ballSize = 1.25f;
    /// <summary>
    /// Gems paid by the rewarded ad in AdButton, which is also the number of count-up ticks it
    /// triggers.
    /// </summary>
    public static int award = 50;
    #endregion 属性参数

    #region 是否显示广告
    public bool is_Audit;
    #endregion 是否显示广告

    #region Scene初始化

    //颜色文本
    public static string s_perfect = "完美";
    /// <summary>
    /// ChangePerfectText picks one of these at random when a hit is not perfect.
    /// </summary>
    public static string[] s_textother = new string[] { "真酷", "真棒", "加油", "耶" };

    //公共
    //进度（地图页面显示）
    public static int stageNow = 0;
    public Transform commonPanel;
    //静态
    //关卡预设（阶梯）
    public GameObject pref_stage;
    //终点预设
    public GameObject[] pref_end;
    //终点预设 有房子的关卡
    public GameObject[] pref_endHouse;
    //终点预设 带树木的关卡
    public GameObject[] pref_endForest;
    //上一个关卡块
    Transform tr_preStage;
    //球预设
    public GameObject[] obj_balls1;
    public GameObject[] obj_balls2;
    public GameObject[] obj_balls3;
    public GameObject[] obj_balls4;
    public GameObject[] obj_balls5;
    //每一层的杯子脚本
    public static scr_Cup[] scr_cup;
    //静态 ---  当前分数  最佳分数
    [Space(16)]
    public static int i_score;
    public static int i_best;
    //文本
    public Text txt_scoreOut;
    public Text txt_score;
    public Text txt_endScoreOut;
    public Text txt_endScore;
    public static Text txt_endScoreOutS;
    public static Text txt_endScoreS;
    public Text txt_endBestOut;
    public Text txt_endBest;
    public static Text txt_endBestOutS;
    public static Text txt_endBestS;

    public Text txt_FendScoreOut;
    public Text txt_FendScore;
    public static Text txt_FendScoreOutS;
    public static Text txt_FendScoreS;
    public Text txt_FendBestOut;
    public Text txt_FendBest;
    public static Text txt_FendBestOutS;
    public static Text txt_FendBestS;

    //场景颜色 ---  场景颜色 水颜色 地面颜色 桥颜色 标记颜色
    [Space(16)]
    public Material mat_water;
    public Material mat_ground;
    public Material mat_bridge;
    public Material mat_markierung;
    public static bool bl_start;
    public Text txt_myCrystal;
    public Text txt_myCrystalOut;
    public Text txt_endCrystal;
    public Text txt_endCrystalOut;
    /// <summary>
    /// Gem total on display during a count-up: it is seeded with the total before the reward, and
    /// Crystal adds one per tick.
    /// </summary>
    static int i_animCrystal = 0;
    /// <summary>
    /// Gems still to count up. Start rolls it with Random.Range(25, 51), so the value lies between
    /// 25 and 50 inclusive.
    /// </summary>
    static int i_getCrystal;
    // The win reward, kept apart from i_getCrystal, which each count-up of gems drains.
    static int i_winCrystal;
    public Text EndLevelOut;
    public Text EndLevel;
    public Text FEndLevelOut;
    public Text FEndLevel;

    //胜利 失败的bool值
    public static bool won = false;
    //游戏内UI
    [Space(16)]
    //标题
    public GameObject obj_title;
    //Tts
    public GameObject obj_tts;
    //宝石
    public GameObject obj_gems;
    public static GameObject obj_gemsS;
    //商店
    public GameObject obj_shop;
    //关卡进度UI
    public GameObject obj_gridLevel;
    //地图
    public GameObject obj_map;
    //震动锁
    public GameObject obj_vib;
    public static GameObject obj_Vib;
    //音乐
    public GameObject obj_bgm;
    public static GameObject obj_Bgm;
    /// <summary>
    /// Optional: GameStart hides it only when it is assigned.
    /// </summary>
    public GameObject obj_NoAD;
    //胜利页面UI
    public GameObject obj_win;
    public GameObject obj_fail;

    /// <summary>
    /// Static copies filled in Start so the static End can reach them, so End may only run after
    /// Start.
    /// </summary>
    public static GameObject obj_gridLevelS;
    public static GameObject obj_scoreS;
    public static GameObject obj_winS;
    public static GameObject obj_failS;
    //sdk锁
    public static bool is_Audit_;
    //金币文本
    public static Text txt_coin;
    public Text _txt_coin;
    //开始按钮
    public Image img_start;
    //震动开关 ---  震动按钮
    public static Image Img_Vib;
    //震动按钮贴图
    public Sprite spr_VibOn;
    public Sprite spr_VibOff;
    //分数提示文本动画
    public static bool scoreBounceAnim = false;
    /// <summary>
    /// Phase of TextBounce: false while the score grows, true while it shrinks back.
    /// </summary>
    bool scoreBounceTo = false;
    //胜败页面文本出现等待
    float fl_waitEndTime = 0;
    //数据脚本
    public scr_Perm perm_;
    /// <summary>
    /// Static copy of perm_ set at the end of Start, used by the static End and by other instance
    /// methods.
    /// </summary>
    public static scr_Perm perm;

    //静态表
    //环境预设
    //装饰预设
    [Space(16)]
    public GameObject[] pref_deko;
    public GameObject[] pref_haus;
    public GameObject[] pref_forest;

    //奖励阶梯材质
    [Space(16)]
    public Material mat_bonusLineGround;
    public Material mat_bonusLineMarkierung;

    //皮肤 水晶
    public Mesh[] mesh;
    public Mesh ms_crystal;
    public Material mat_crystal;

    //物体球生成
    Transform tr_temp;
    /// <summary>
    /// Root of the collectable group that SpawnCollectables creates; the field is reassigned for
    /// each stage.
    /// </summary>
    Transform tr;
    //分数基础
    static int s;
    public GameObject can;
    public GameObject can2;

    //获得金币动画
    public static Text txt_myCrystalS;
    public static Text txt_myCrystalOutS;

    //动画速度
    float fl_crystalSpeed;

    /// <summary>
    /// While true, Update calls Crystal every 0.05 s until i_getCrystal reaches zero.
    /// </summary>
    static bool bl_crystalAnim;
    #endregion Scene初始化

    #region 滑动结束界面初始化

    [Space(32)]
    public GameObject[] obj_winPanel;
    /// <summary>
    /// Revealed one element at a time by AnimActivateEnd after a loss; obj_winPanel is used the
    /// same way after a win.
    /// </summary>
    public GameObject[] obj_losePanel;

    /// <summary>
    /// Next panel to reveal, with delta holding the time since the last reveal. These are instance
    /// fields, so Restart, which resets only static flags, leaves them alone.
    /// </summary>
    int index = 0;
    float delta = 0;

    /// <summary>
    /// Static so that the static End can start the reveal; bl_animWin picks which panel array is
    /// used.
    /// </summary>
    static bool bl_animPanelPopup = false;
    static bool bl_animWin = false;

    #endregion 滑动结束界面初始化

    #region 后伴生UI

    //文字
    [Space(32)]
    public GameObject obj_perfectText;
    public static GameObject obj_perfectTextS;

    public GameObject obj_bonusText;
    public static GameObject obj_bonusTextS;

    public GameObject obj_sizeText;
    public static GameObject obj_sizeTextS;
    public static Transform obj_commonPanel;

    //复活
    public GameObject obj_mark;
    //倒计时复活界面
    public GameObject obj_Revive;
    //填充
    public Image img_fillRevive;
    /// <summary>
    /// Seconds the revive screen has been active; fillTime fills the image over 3 s.
    /// </summary>
    float fl_reviveTime;
    //按钮一组
    public GameObject but_revive;
    public GameObject but_ok;
    public GameObject obj_getGems;

    //静态常驻
    public GameObject SCDD;
    public static GameObject _SCDD;
    /// <summary>
    /// Set when the rewarded ad pays out; GameRestart then skips the interstitial.
    /// </summary>
    bool bl_gems;
    public Button failureAdButton;
    public Button succeedAdButton;
    #endregion 后伴生UI

    #region 安卓互动模块
    private static AndroidUtil _androidUtil = null;
    #endregion

    #region 初始化方法

    /// <summary>
    /// Runs before Start. It publishes the music and vibration objects, creates the persistent SCDD
    /// object only when no SceneChangeDontDestroy instance exists yet, and subscribes to
    /// AndroidUtil events. FindObjectOfType must find an AndroidUtil, or the subscription throws.
    /// OnDisable removes the handler again.
    /// </summary>
    private void Awake()
    {
        obj_Bgm = obj_bgm;
        obj_Vib = obj_vib;
        // Set before SCDD is instantiated, since its Awake reads it to skip the banner.
        is_Audit_ = is_Audit;
        if (SceneChangeDontDestroy.Instance == null)
        {
            _SCDD = Instantiate(SCDD);
        }
        _androidUtil = FindObjectOfType<AndroidUtil>();
        _androidUtil._eventInterface += _androidUtil__eventInterface;

    }

    /// <summary>
    /// Order matters here. The end-screen texts are copied to statics before anything else, Restart
    /// clears static state left from an earlier load, and Build needs scr_Perm's level data.
    /// ChangeCoins relies on txt_myCrystalS being set just above it, and perm is published last,
    /// before any End call can use it.
    /// </summary>
    void Start() {
        QualitySettings.vSyncCount = 0; //关闭垂直同步
        Application.targetFrameRate = 60; //目标帧率
        txt_endScoreOutS = txt_endScoreOut;
        txt_endScoreS = txt_endScore;
        txt_endBestOutS = txt_endBestOut;
        txt_endBestS = txt_endBest;

        txt_FendScoreOutS = txt_FendScoreOut;
        txt_FendScoreS = txt_FendScore;
        txt_FendBestOutS = txt_FendBestOut;
        txt_FendBestS = txt_FendBest;

        // Copied into i_winCrystal right away, because every count-up drains i_getCrystal.
        i_getCrystal = UnityEngine.Random.Range(25, 51);
        i_winCrystal = i_getCrystal;

        // The level is shown one-based, so i_level 0 reads as 1.
        EndLevelOut.text = "关卡： " + (scr_Perm.i_level + 1);
        EndLevel.text =  "关卡： " + (scr_Perm.i_level + 1);
        FEndLevelOut.text = "关卡： " + (scr_Perm.i_level + 1);
        FEndLevel.text =  "关卡： " + (scr_Perm.i_level + 1);


        txt_myCrystalS = txt_myCrystal;
        txt_myCrystalOutS = txt_myCrystalOut;
        txt_coin = _txt_coin;

        // Static fields keep their values across scene loads, so the flags are reset here before
        // the stages are built.
        Restart();
        Build();
        ChangeCoins();
        // Shows the rolled win reward; for example, a roll of 37 shows "+37" on both texts.
        txt_endCrystal.text = "+" + i_getCrystal.ToString();
        txt_endCrystalOut.text = "+" + i_getCrystal.ToString();

        obj_gridLevelS = obj_gridLevel;
        obj_scoreS = txt_scoreOut.gameObject;
        obj_winS = obj_win;
        obj_failS = obj_fail;
        obj_gemsS = obj_gems;
        obj_commonPanel = commonPanel;
        SetText();

        perm = perm_; //给其赋值
        // Decides whether the map marker is shown, based on the current gem total.
        MapMark();

    }

    /// <summary>
    /// For Active_showRate it grants 200 gems. The count-up starts from the old total and runs 200
    /// ticks of 0.05 s, about 10 s, replacing whatever count-up was still pending. The new total is
    /// saved at once.
    /// </summary>
    private void _androidUtil__eventInterface(AdType type)
    {
        switch (type)
        {
            case AdType.Active_showRate:
                i_animCrystal = scr_Perm.i_gems;
                bl_crystalAnim = true;
                scr_Perm.i_gems += 200;
                i_getCrystal = 200;
                scr_Perm.Save();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Pairs with the subscription made in Awake.
    /// </summary>
    private void OnDisable()
    {
        _androidUtil._eventInterface -= _androidUtil__eventInterface;
    }

    /// <summary>
    /// Resets every static flag that drives Update, so a reloaded scene does not start
    /// mid-end-screen or mid-count-up.
    /// </summary>
    void Restart() {
        bl_crystalAnim = false;
        stageNow = 0;
        i_animCrystal = 0;
        bl_start = false;
        bl_waitEnd = false;
        won = false;
        bl_animPanelPopup = false;
    }
    #endregion

    #region 开始、重新开始方法

    //开始时
    public void GameStart()
        {
        // Starts play: it notifies perm, hides the menu UI, lets the player move through the
        // static scr_Player.bl_move, shows the score and level grid, and turns off raycasts on the
        // start image so it stops catching taps.
        perm.InfoStart();
            obj_title.SetActive(false);
            obj_tts.SetActive(false);
            obj_shop.SetActive(false);
            obj_vib.SetActive(false);
            obj_map.SetActive(false);
            obj_bgm.SetActive(false);
            if (obj_NoAD)
                obj_NoAD.SetActive(false);
            scr_Player.bl_move = true;
            bl_start = true;
            SceneChangeDontDestroy.nowState = StateType.Gaming;
            txt_scoreOut.gameObject.SetActive(true);
            obj_gridLevel.SetActive(true);
            img_start.raycastTarget = false;
        }

    //关闭时
        public void GameRestart() {
            // The interstitial rule differs by outcome. After a win it shows when i_level % 3 ==
            // 0; after a loss it shows when (i_level + 1) % 3 == 0. For example, a loss at i_level
            // 2 gives 3 % 3 == 0 and shows it. A rewarded-ad payout (bl_gems) suppresses it in
            // both cases, and the scene reload then follows a save.
            if (won)
            {
                if (scr_Perm.i_level % 3 == 0 && !bl_gems)
                {
                    perm.ShownInterstitial();
                }
            }

            else
            {
                if ((scr_Perm.i_level + 1) % 3 == 0 && !bl_gems)
                {
                    perm.ShownInterstitial();
                }
                   
            }

            Scr_Fade.SetScene(0);
            scr_Perm.Save();
        }


    //游戏胜败结束的方法
    public static void End(bool win)
    {
        // Static so that code without an instance can call it; it works only through the static
        // copies set in Start. The win branch returns early, so only the loss branch reaches the
        // line that disables the scr_Player component.
        SceneChangeDontDestroy.nowState = StateType.Ready;
        if (win)
        {
            scr_Sounds.aud2.Pause();
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_win);
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_winBack);
            obj_gridLevelS.SetActive(false);
            obj_scoreS.SetActive(false);
            obj_winS.SetActive(true);
            obj_gemsS.SetActive(true);
            // Example: with 120 gems and a reward of 37, the display starts at 120, i_gems becomes
            // 157 and is saved at once, and Crystal counts the display up to 157 over 37 ticks.
            i_animCrystal = scr_Perm.i_gems;
            bl_crystalAnim = true;
            i_getCrystal = i_winCrystal;
            scr_Perm.i_gems = scr_Perm.i_gems + i_getCrystal;
            if (i_score > i_best)
                i_best = i_score;
            scr_Perm.Save();
            txt_endScoreOutS.text = "成绩： " + i_score.ToString();
            txt_endScoreS.text = "成绩： " + i_score.ToString();
            txt_endBestOutS.text = "最佳： " + i_best.ToString();
            txt_endBestS.text = "最佳： " + i_best.ToString();


            // The score is cleared only after it has been written to the end texts and compared
            // with the best.
            i_score = 0;
            scr_Perm.SetDifficulty(true);
            bl_animPanelPopup = true;
            bl_animWin = win;
            return;
        }

        if (!win)
        {
            scr_Sounds.aud2.Pause();
            scr_Sounds.aud.PlayOneShot(scr_Sounds.failed);
            // With no revive available the interstitial is shown now. With a revive, the countdown
            // in fillTime shows it when it finishes.
            if (!perm.revive)
                perm.ShownInterstitial();
            perm.InfoFail();
            txt_FendScoreOutS.text = "成绩 " + i_score.ToString();
            txt_FendScoreS.text = "成绩 " + i_score.ToString();
            if (i_score > i_best)
                i_best = i_score;
            txt_FendBestOutS.text = "最佳： " + i_best.ToString();
            txt_FendBestS.text = "最佳： " + i_best.ToString();
            i_score = 0;


            obj_gridLevelS.SetActive(false);
            obj_scoreS.SetActive(false);
            obj_failS.SetActive(true);

            // Lowers or raises the stored difficulty through scr_Perm; the win branch passes true
            // instead.
            scr_Perm.SetDifficulty(false);
            bl_animPanelPopup = true;
            bl_animWin = win;
        }

        // Stops the player's per-frame logic once the loss screen is up.
        FindObjectOfType<scr_Player>().enabled = false;
    }
    #endregion 开始、重新开始方法
    #region 构造、调用的方法等

    /// <summary>
    /// The cup array is sized before the loop because SpawnStage stores each cup into it. For each
    /// index, SpawnStage must run first: it sets v3_spawnPos.z and tr_preStage, which
    /// SpawnCollectables uses. Each cup is then initialised with the people count that
    /// SpawnCollectables returns.
    /// </summary>
    void Build() {
        scr_cup = new scr_Cup[scr_Perm.i_stages];
        for (int i = 0; i < scr_Perm.i_stages; i++) {
            SpawnStage(i);
            scr_cup[i].Init(SpawnCollectables(i));
        }
        SetEnvironment();
    }

    /// <summary>
    /// Relies on a fixed child layout in pref_stage: child 0 is the ground, child 1 holds the
    /// scr_Cup, and children 2 and 3 are repositioned relative to the ground's length. The stage
    /// width grows as 30 × 1.125^i, so stage 0 is 30 wide, stage 1 is 33.75 and stage 4 is about
    /// 48.05.
    /// </summary>
    void SpawnStage(int i) {
        Transform tr_temp = Instantiate(pref_stage).transform;
        //house
        if (SpawnHouse() != 2 && SpawnForest() != 2)
        {
            // A decoration is added only when the level places fewer than two houses and fewer
            // than two forests, which in practice means i_level 59 or below.
            Transform tr_deko = Instantiate(pref_deko[UnityEngine.Random.Range(0, pref_deko.Length)]).transform;
            tr_deko.SetParent(tr_temp, false);
            tr_deko.localPosition = new Vector3(0, 25, 0);
        }


        // j alternates the side: the first object goes to negative x, the next to positive. For
        // example, at i = 0 with a house scale.x of 10, the offset is (20 + 30 + 10) / 2 = 30,
        // giving x = -30 and then +30. The second object is turned 180° about y. Houses and
        // forests never both appear, so j starts at 1 for whichever loop runs.
        int j = 1;
        for (int k = 0; k < SpawnHouse(); k++)
        {
            Transform tr_haus = Instantiate(pref_haus[UnityEngine.Random.Range(0, pref_haus.Length)]).transform;
            tr_haus.SetParent(tr_temp, false);
            tr_haus.localPosition = new Vector3((20 + 30 * Mathf.Pow(1.125f, i) + tr_haus.localScale.x) / -2 * j, 0, 0);
            if (k == 1)
                tr_haus.localEulerAngles = Vector3.up * 180;
            j = j * -1;
        }

        //forest
        for (int k = 0; k < SpawnForest(); k++)
        {
            Transform tr_forest = Instantiate(pref_forest[UnityEngine.Random.Range(0, pref_forest.Length)]).transform;
            tr_forest.SetParent(tr_temp, false);
            // Forests use the same alternating offset as houses but without the extra 20 units.
            tr_forest.localPosition = new Vector3((30 * Mathf.Pow(1.125f, i) + tr_forest.localScale.x) / -2 * j, 0, 0);
            if (k == 1)
                tr_forest.localEulerAngles = Vector3.up * 180;
            j = j * -1;
        }

        scr_cup[i] = tr_temp.GetChild(1).GetComponent<scr_Cup>();
        // The prefab's ground scale is kept before stretching, so the walls can later be scaled by
        // the ratio of the new length to the old one.
        Vector3 v3_groundDef = tr_temp.GetChild(0).localScale;
        tr_temp.GetChild(0).localScale = tr_temp.GetChild(0).localScale + Vector3.forward * 180;
        // Positions are worked out from each stage's centre. The first centre is half the ground
        // length plus 15; each later one adds half of this ground, half of the previous ground and
        // a gap of 10. For example, with 200-long grounds the centres fall at 115 and then 115 +
        // 100 + 100 + 10 = 325.
        if (i == 0)
            v3_spawnPos.z = tr_temp.GetChild(0).localScale.z / 2 + 15;
        else
            v3_spawnPos.z = v3_spawnPos.z + (tr_temp.GetChild(0).localScale.z / 2 + tr_preStage.localScale.z / 2 + 10);
        // y has to be set again because SpawnCollectables sets it to 1 between stages.
        v3_spawnPos.y = -25.5f;
        tr_temp.position = v3_spawnPos;
        tr_temp.GetChild(0).localScale = new Vector3(30 * Mathf.Pow(1.125f, i), tr_temp.GetChild(0).localScale.y, tr_temp.GetChild(0).localScale.z);
        // The cup is put just past the far end of the ground, at half its length plus 6.
        scr_cup[i].transform.localPosition = new Vector3(scr_cup[i].transform.localPosition.x, scr_cup[i].transform.localPosition.y, tr_temp.GetChild(0).localScale.z / 2 + 5 + 1);
        tr_temp.GetChild(3).GetChild(0).localPosition = new Vector3(tr_temp.GetChild(3).GetChild(0).localPosition.x, tr_temp.GetChild(3).GetChild(0).localPosition.y, tr_temp.GetChild(0).localScale.z / 2 + 10 + 0.5f);
        tr_temp.GetChild(2).localPosition = new Vector3(tr_temp.GetChild(2).localPosition.x, tr_temp.GetChild(2).localPosition.y, tr_temp.GetChild(0).localScale.z / 2 - 5 + 0.5f);


        // Each wall moves out by half the stage width; for example, at width 30 the left wall
        // shifts by -15 and the right by +15.
        Vector3 v3_wallpos = (tr_temp.GetChild(0).localScale.x / 2 * Vector3.left);
        scr_cup[i].tr_L.localPosition += v3_wallpos;
        scr_cup[i].tr_R.localPosition += v3_wallpos * -1;
        // The walls are stretched along z by the ratio of the new ground length to the prefab
        // length saved in v3_groundDef.
        scr_cup[i].tr_L.localScale = new Vector3(scr_cup[i].tr_L.localScale.x, scr_cup[i].tr_L.localScale.y, scr_cup[i].tr_L.localScale.z * tr_temp.GetChild(0).localScale.z / v3_groundDef.z);
        scr_cup[i].tr_R.localScale = new Vector3(scr_cup[i].tr_R.localScale.x, scr_cup[i].tr_R.localScale.y, scr_cup[i].tr_R.localScale.z * tr_temp.GetChild(0).localScale.z / v3_groundDef.z);
        scr_cup[i].stop.localScale = new Vector3(30 * Mathf.Pow(1.125f, i), 50, 150);

        // This object is detached before children 1 and 3 are stretched along x, and it is put
        // back under the same parent further down. SetParent keeps world transforms by default, so
        // it keeps its world size instead of being stretched. Appending it as the last child
        // leaves the indices of children 0–3 unchanged.
        tr_temp.GetChild(3).GetChild(0).GetChild(0).SetParent(tr_temp);
        tr_temp.GetChild(1).localScale = new Vector3(tr_temp.GetChild(1).localScale.x * Mathf.Pow(1.125f, i), tr_temp.GetChild(1).localScale.y, tr_temp.GetChild(1).localScale.z);
        tr_temp.GetChild(3).localScale = new Vector3(tr_temp.GetChild(3).localScale.x * Mathf.Pow(1.125f, i), tr_temp.GetChild(3).localScale.y, tr_temp.GetChild(3).localScale.z);
        tr_temp.GetChild(tr_temp.childCount - 1).SetParent(tr_temp.GetChild(3).GetChild(0));
        // The ground is remembered so the next stage, or the end piece, can space itself from it.
        tr_preStage = tr_temp.GetChild(0);

        // The bonus line is the last stage of every level whose one-based number is a multiple of
        // 5; for example, i_level 4 is level 5. All renderers take the bonus ground material, and
        // those tagged bonuslinerand take the marker material instead.
        if (CheckLastStage(i)) {
            scr_cup[i].bl_bonusLine = true;
            foreach (MeshRenderer trender in tr_temp.GetChild(0).GetComponentsInChildren<MeshRenderer>()) {
                trender.material = mat_bonusLineGround;
                if (trender.tag == "bonuslinerand")
                    trender.material = mat_bonusLineMarkierung;
            }
            foreach (MeshRenderer trender in scr_cup[i].tr_L.GetComponentsInChildren<MeshRenderer>()) {
                trender.material = mat_bonusLineGround;
                if (trender.tag == "bonuslinerand")
                    trender.material = mat_bonusLineMarkierung;
            }
            foreach (MeshRenderer trender in scr_cup[i].tr_R.GetComponentsInChildren<MeshRenderer>()) {
                trender.material = mat_bonusLineGround;
                if (trender.tag == "bonuslinerand")
                    trender.material = mat_bonusLineMarkierung;
            }
        }
    }

    /// <summary>
    /// Builds one stage's group from the prefab set for stage index 0–4. Stages 2–4 also add
    /// formations, with a multiplier of 2 or 3 and at most 6 groups. Extra singles are added, the
    /// enemies are thinned, and the objects are mirrored and turned. It returns the count of
    /// people, formation members and cars for the cup.
    /// </summary>
    int SpawnCollectables(int i) {
        int j = UnityEngine.Random.Range(50, 221); //金币

        if (i == 0)
            tr = Instantiate(obj_balls1[UnityEngine.Random.Range(0, obj_balls1.Length)]).transform;
        else if (i == 1)
            tr = Instantiate(obj_balls2[UnityEngine.Random.Range(0, obj_balls2.Length)]).transform;
        else if (i == 2) {
            tr = Instantiate(obj_balls3[UnityEngine.Random.Range(0, obj_balls3.Length)]).transform;
            DynamicSpawn.SpawnRandomFormation_nx4(tr, -130, 2, 6); //群组 最多6组  倍数2
        }
        else if (i == 3) {
            tr = Instantiate(obj_balls4[UnityEngine.Random.Range(0, obj_balls4.Length)]).transform;
            DynamicSpawn.SpawnRandomFormation_nx4(tr, -130, 2, 6); //群组 最多6组  倍数2
        }
        else if (i == 4) {
            tr = Instantiate(obj_balls5[UnityEngine.Random.Range(0, obj_balls5.Length)]).transform;
            DynamicSpawn.SpawnRandomFormation_nx4(tr, -130, 3, 6); //群组 最多6组  倍数3
        }

        //数量加上level相关值
        int k = 0;
        // Level bonus for extra singles: above 9 gives 1, above 24 gives 2, above 44 gives 3,
        // above 59 gives 4, above 74 gives 6 and above 89 gives 8. Random.Range(1, 3) adds 1 or 2
        // more, so level 50, for example, spawns 4 or 5.
        if (scr_Perm.i_level > 89)
            k = 8;
        else if (scr_Perm.i_level > 74)
            k = 6;
        else if (scr_Perm.i_level > 59)
            k = 4;
        else if (scr_Perm.i_level > 44)
            k = 3;
        else if (scr_Perm.i_level > 24)
            k = 2;
        else if (scr_Perm.i_level > 9)
            k = 1;
        int rand = UnityEngine.Random.Range(1, 3);
        DynamicSpawn.SpawnRandom(tr, rand + k); //不是群组生成数量1~2

        //皮肤做成等级难度关联
        v3_spawnPos.y = 1;
        // Every mesh takes the skin chosen by scr_Perm.CheckMesh, except on the bonus stage and on
        // objects tagged Enemy, BOOM or Deko.
        foreach (MeshFilter meshFilter in tr.GetComponentsInChildren<MeshFilter>()) //所有球的皮肤
        {
            if (!CheckLastStage(i) && meshFilter.tag != "Enemy" && meshFilter.tag != "BOOM" && meshFilter.tag != "Deko") //不是最后一关 不是敌人 不是障碍物
                meshFilter.mesh = mesh[scr_Perm.CheckMesh()];
        }
        scr_Perm.CalculateEnemies();

        // Every Enemy-tagged child is hidden. Those whose name contains one of the scr_Perm.type
        // strings become candidates, and i_enemies of them are then re-enabled at random.
        int i_enemyCount = 0;
        List<Transform> tEnemyList = new List<Transform>();
        foreach (Transform trs in tr) //球 物体
        {
            if (trs.tag == "Enemy")
            {
                trs.gameObject.SetActive(false);
                foreach (string str in scr_Perm.type)
                {
                    if (trs.name.Contains(str))
                    {
                        i_enemyCount++;
                        tEnemyList.Add(trs);
                        break;
                    }

                }
            }
        }

        //防止在关卡时出现可以通过但是难以收集道具的情况。
        scr_Perm.i_enemies = (scr_Perm.i_enemies > i_enemyCount ? i_enemyCount : scr_Perm.i_enemies);
        // RemoveAt keeps any candidate from being picked twice. For example, with 5 candidates and
        // a requested count of 7, the clamp above lowers it to 5 and all are shown; with a count
        // of 2, two random ones appear. The clamped value is written back into scr_Perm.i_enemies.
        for (int n = 0; n < scr_Perm.i_enemies; n++)
        {
            int index = UnityEngine.Random.Range(0, tEnemyList.Count);
            tEnemyList[index].gameObject.SetActive(true);
            tEnemyList.RemoveAt(index);
        }

        CheckLastStage(i);
        tr.position = v3_spawnPos; //生成

        int i_people = 0; //人数量统计
        // A temporary helper used only as a LookAt target. Destroy is deferred until the end of
        // the frame, so it is still usable in the loops below.
        Transform tr_lookTarget = new GameObject().transform;
        // i_mirror randomly mirrors the x position of the removed placeholder objects.
        int i_mirror = (UnityEngine.Random.Range(0, 2) == 1) ? 1 : -1;  //反向
        // Half the time the group is turned by 180° about y, and each child except the Enemy2
        // blocks looks at a point 4 units toward -z from itself.
        if (UnityEngine.Random.Range(0, 2) == 0) //朝向动生正负 180
        { 
            tr.localEulerAngles = new Vector3(0, -180, 0);
            foreach (Transform trLook in tr)
            {
                if (!trLook.name.Contains("Enemy2")) //除了路障方块
                {
                    tr_lookTarget.position = trLook.position - Vector3.forward * 4;
                    trLook.LookAt(tr_lookTarget);
                }
            }
        }
        Destroy(tr_lookTarget.gameObject);
        // Enemies other than Enemy2 look at a point 1 unit toward -z from themselves.
        foreach (Transform trs in tr) //除了路障方块  方块面向
        {
            if (!trs.name.Contains("Enemy2") && trs.tag == "Enemy")
            {
                tr_lookTarget.position = trs.position - Vector3.forward * 1;
                trs.LookAt(tr_lookTarget);
            }
        }

        foreach (Transform trs in tr)
        {
            if (trs.tag != "Enemy" && trs.tag != "BOOM" && trs.tag != "Person" && trs.tag != "Car" && trs.tag != "Formation")
            {
                // Placeholder objects that are not enemies, bombs, people, cars or formations are
                // removed. On the first two stages a single collectable is spawned where each one
                // stood, mirrored by i_mirror.
                Destroy(trs.gameObject);  //清空其他球
                trs.localPosition = new Vector3(trs.localPosition.x * i_mirror, trs.localPosition.y, trs.localPosition.z); //换边
                if (i == 0 || i == 1) //正中间生成小球
                    DynamicSpawn.SpawnSingle(tr, trs.position, 5);  //生成单个金币
            }
        }
        // People and formations look at the point Vector3.forward × 4 minus their own position.
        foreach (Transform trs in tr)
        {
            if (trs.name.Contains("Person")) //行人朝向
            {
                tr_lookTarget.position = Vector3.forward * 4 - trs.position;
                trs.LookAt(tr_lookTarget);
                // Each person records its stage index. Each person or formation member is counted
                // in i_people.
                trs.GetComponent<PersonAnim>().belongSubLevel = i;
                i_people++;
            }
            if (trs.tag == "Formation") //群组
            {
                tr_lookTarget.position = Vector3.forward * 4 - trs.position;
                trs.LookAt(tr_lookTarget);
                foreach (PersonAnim person in trs.GetComponentsInChildren<PersonAnim>())
                {
                    person.belongSubLevel = i;
                    i_people++;
                }
            }
        }
        foreach (Transform trs in tr)
        {
            if (trs.name.Contains("Car")) //车辆朝向
            {
                // Cars go on layer 17 and also count toward i_people.
                trs.gameObject.layer = 17;        //一定层级
                tr_lookTarget.position = Vector3.forward * 4 - trs.position;
                trs.LookAt(tr_lookTarget);
                i_people++;                          //多1个  上升难度
            }
        }
        foreach (Transform trs in tr) //方块的特殊 y 坐标
        {
            // Enemy3 objects are pinned to a local y of 0.5.
            if (trs.name.Contains("Enemy3"))
            {
                trs.localPosition = new Vector3(trs.localPosition.x, 0.5f, trs.localPosition.z);
            }
        }

        // After the last stage an end piece is placed. Up to level 29 it uses the plain prefabs,
        // from 30 to 89 the house prefabs, and above 89 the forest prefabs. It is spaced from the
        // last ground (tr_preStage) the same way stages are spaced from each other.
        if (i == scr_Perm.i_stages - 1) {
            if (SpawnHouse() == 0 && SpawnForest() == 0)
                tr_temp = Instantiate(pref_end[UnityEngine.Random.Range(0, pref_end.Length)].transform);
            else if (SpawnHouse() == 1 || SpawnHouse() == 2)
                tr_temp = Instantiate(pref_endHouse[UnityEngine.Random.Range(0, pref_endHouse.Length)].transform);
            else if (SpawnForest() != 0)
                tr_temp = Instantiate(pref_endForest[UnityEngine.Random.Range(0, pref_endForest.Length)].transform);
            if (i == 0)
                v3_spawnPos.z = v3_spawnPos.z + (tr_temp.localScale.z / 2 + tr_preStage.localScale.z / 2 + 10);
            else
                v3_spawnPos.z = v3_spawnPos.z + (tr_temp.localScale.z / 2 + tr_preStage.localScale.z / 2 + 10);
            v3_spawnPos.y = -25.5f;
            tr_temp.position = v3_spawnPos;
        }
        // This count is passed to scr_Cup.Init by Build.
        return i_people;
    }

    bool CheckLastStage(int i) {
        // Example: with 5 stages and i_level 9, (9 + 1) % 5 == 0, so stage index 4 is the bonus
        // stage.
        return ((scr_Perm.i_level + 1) % 5 == 0 && i == scr_Perm.i_stages - 1) && scr_Perm.i_level != 0;
    }

    /// <summary>
    /// Houses per stage: 0 up to level 29, 1 from 30 to 59, 2 from 60 to 89, and 0 above 89, where
    /// SpawnForest returns 2 instead.
    /// </summary>
    public int SpawnHouse() {
        if (scr_Perm.i_level > 89)
            return 0;
        if (scr_Perm.i_level > 59)
            return 2;
        if (scr_Perm.i_level > 29)
            return 1;
        return 0;
    }
    public int SpawnForest() {
        if (scr_Perm.i_level > 89)
            return 2;
        return 0;
    }

    /// <summary>
    /// Recolors the shared materials with the colors stored in scr_Perm, so every object using them
    /// changes together.
    /// </summary>
    void SetEnvironment() {
        mat_water.color = scr_Perm.c_water;
        mat_ground.color = scr_Perm.c_ground;
        mat_bridge.color = scr_Perm.c_bridge;
        mat_markierung.color = scr_Perm.c_markierung;
    }
    #endregion 构造、调用的方法等

    #region 主要程序  更新  动画
    /// <summary>
    /// Each frame it advances the revive countdown, refreshes both score texts, runs any delayed
    /// End, ticks the gem count-up, and then drives the score bounce and the panel reveal.
    /// </summary>
    void Update() {

        fillTime();
        txt_scoreOut.text = i_score.ToString();
        txt_score.text = i_score.ToString();

        if (bl_waitEnd) {
            if (won) {
                fl_waitEndTime += UnityEngine.Time.deltaTime;
                if (fl_waitEndTime >= 1) {
                    // End runs once and the flag is cleared straight after, so a win ends one
                    // second after bl_waitEnd is set.
                    End(won);
                    bl_waitEnd = false;
                }
            }
            else {
                End(won);
                bl_waitEnd = false;
            }
        }

        if (bl_crystalAnim) {
            fl_crystalSpeed += UnityEngine.Time.deltaTime;
            // One gem per 0.05 s is 20 per second, so a reward of 37 takes about 1.85 s.
            if (fl_crystalSpeed >= 0.05f) {
                Crystal();
                fl_crystalSpeed = 0;
            }
        }

        if (scoreBounceAnim)
            TextBounce();
        AnimActivateEnd();
    }

    //金币
    public static void ChangeCoins()
    {
        // Shows the stored total at once, without animating.
        txt_myCrystalS.text = scr_Perm.i_gems.ToString();
        txt_myCrystalOutS.text = scr_Perm.i_gems.ToString();
    }
    public void Crystal() {
        // Each call adds one gem to the display and plays the coin sound; the call after the count
        // reaches zero clears bl_crystalAnim.
        if (i_getCrystal != 0) {
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_coin3);
            i_getCrystal = i_getCrystal - 1;
            i_animCrystal = i_animCrystal + 1;
            txt_myCrystal.text = i_animCrystal.ToString();
            txt_myCrystalOut.text = i_animCrystal.ToString();
        }
        else
            bl_crystalAnim = false;
    }

    public void TextBounce() {
        // MoveTowards limits the distance between the whole vectors, so the √3 × 0.5 ≈ 0.866 gap
        // takes about 0.14 s to grow at 6 per second and about 0.43 s to shrink at 2 per second.
        // It lands exactly on its target, which is why the equality checks end each phase.
        if (!scoreBounceTo)
        {
            obj_scoreS.transform.localScale = Vector3.MoveTowards(obj_scoreS.transform.localScale, Vector3.one * 1.5f, 6 * Time.deltaTime); //放大
            if (obj_scoreS.transform.localScale == Vector3.one * 1.5f)
                scoreBounceTo = true;
        }
        else {
            obj_scoreS.transform.localScale = Vector3.MoveTowards(obj_scoreS.transform.localScale, Vector3.one, 2 * Time.deltaTime);//再缩小
            if (obj_scoreS.transform.localScale == Vector3.one) {
                scoreBounceTo = false;
                scoreBounceAnim = false;
            }
        }
    }

    void AnimActivateEnd() {
        // Every 0.125 s the next panel is activated, so the fourth of four panels appears 0.5 s
        // after the reveal starts. The flag is cleared once the array runs out.
        if (bl_animPanelPopup) {
            delta = delta + Time.deltaTime;
            if (delta >= 0.125f) {
                if (bl_animWin) {
                    if (index < obj_winPanel.Length) {
                        obj_winPanel[index++].SetActive(true);
                        delta = 0;
                    }
                    else
                        bl_animPanelPopup = false;
                }
                else {
                    if (index < obj_losePanel.Length) {
                        obj_losePanel[index++].SetActive(true);
                        delta = 0;
                    }
                    else
                        bl_animPanelPopup = false;
                }
            }
        }
    }
    #endregion 主要程序  更新  动画

    #region 后伴生UI

    /// <summary>
    /// Publishes the popup text objects for the static ChangePerfectText.
    /// </summary>
    void SetText() {
        obj_perfectTextS = obj_perfectText;
        obj_bonusTextS = obj_bonusText;
        obj_sizeTextS = obj_sizeText;
    }

    /// <summary>
    /// 触碰完美判定文字设定
    /// </summary>
    /// <param name="perfect"></param>
    public static void ChangePerfectText(bool perfect) {
        // Writes the same string to the object's Text and to the Text on its first child, then
        // shows it.
        if (perfect) {
            obj_perfectTextS.GetComponent<Text>().text = s_perfect;
            obj_perfectTextS.transform.GetChild(0).GetComponent<Text>().text = s_perfect;
        }
        else {
            string str = s_textother[UnityEngine.Random.Range(0, s_textother.Length)];
            obj_perfectTextS.GetComponent<Text>().text = str;
            obj_perfectTextS.transform.GetChild(0).GetComponent<Text>().text = str;
        }
        obj_perfectTextS.SetActive(true);
    }


    //按钮方法
    public void ClickMap()
    {
        Scr_Fade.SetScene(1);  //地图界面

        // Keeps the current state so it can be restored on return.
        SceneChangeDontDestroy.tempState = SceneChangeDontDestroy.nowState;

        SceneChangeDontDestroy.nowState = StateType.MyIsland;
    }

    public void ClickShop()
    {
        // Only the state changes here; no scene is loaded.
        SceneChangeDontDestroy.tempState = SceneChangeDontDestroy.nowState;
        SceneChangeDontDestroy.nowState = StateType.Shop;
    }

    public void ClickShopBack()
    {
        // Reloads scene 0 and restores the state saved by ClickShop or ClickMap.
        Scr_Fade.SetScene(0);
        Debug.Log("暂停广告");
        SceneChangeDontDestroy.nowState = SceneChangeDontDestroy.tempState;
    }

    //地图NEW
    public void MapMark()
    {
        // The gem threshold depends on scr_Map.index: 25 for index 0, 100 for index 1, and
        // otherwise 300 while scr_Map.max is false. This method only ever turns the marker on.
        if (scr_Map.index == 0 && scr_Perm.i_gems >= 25)
        {
            obj_mark.SetActive(true);
        }
        else if (scr_Map.index == 1 && scr_Perm.i_gems >= 100)
        {
            obj_mark.SetActive(true);
        }
        else if (scr_Map.max == false && scr_Perm.i_gems >= 300)
        {
            obj_mark.SetActive(true);
        }
    }

    //计算倒计时时间
    private void fillTime() {
        // Example: after 1.5 s the fill is 0.5; at 3 s the revive screen is hidden and the
        // interstitial is shown.
        if (obj_Revive.activeInHierarchy == true) //activeInHierarchy父物体激活
        {
            fl_reviveTime += Time.deltaTime;
            img_fillRevive.fillAmount = fl_reviveTime / 3;
            if (fl_reviveTime >= 3) {
                obj_Revive.SetActive(false);
                perm.ShownInterstitial();
            }
        }
    }

    
    //广告
    public void AdButton()
    {
        // Runs only when the audit flag is off. Sounds are silenced by deactivating the scr_Sounds
        // object and the state becomes AD. The first callback handles an ad that did not finish;
        // the second pays the reward. Both disable the two ad buttons, restore sound and set the
        // state back to Ready.
        if (!is_Audit_) 
        {
            Debug.Log("点击广告》》》》》》》》》》》》》》》》》");
            scr_Sounds sounds = FindObjectOfType<scr_Sounds>();
            sounds.gameObject.SetActive(false);
            SceneChangeDontDestroy.nowState = StateType.AD;
            AndroidUtil.callPay(AndroidUtil.ACTION_AD_WATCH, new WatchingVedio(() =>
            {
                Debug.Log("视频广告没放完》》》》》》》》》》》》》》》》》");
                failureAdButton.interactable = false;
                succeedAdButton.interactable = false;
                sounds.gameObject.SetActive(true);
                SceneChangeDontDestroy.nowState = StateType.Ready;
                return;
            }, () =>
            {

                Debug.Log("广告奖励事件触发》》》》》》》》》》》》》》》》》");
                // Example: with 157 gems the display counts from 157 to 207 over 50 ticks, about
                // 2.5 s.
                i_animCrystal = scr_Perm.i_gems;
                bl_crystalAnim = true;
                scr_Perm.i_gems = scr_Perm.i_gems + award;
                i_getCrystal = award;
                // Tells GameRestart to skip its interstitial.
                bl_gems = true;
                scr_Perm.Save();
                Debug.Log("广告奖励事件完成》》》》》》》》》》》》》》》》》");
                succeedAdButton.interactable = false;
                failureAdButton.interactable = false;
                sounds.gameObject.SetActive(true);
                SceneChangeDontDestroy.nowState = StateType.Ready;
                return;
            }));
        }
    }

    #endregion 后伴生UI
}
