/*
 * Holds the game's persistent state in statics and prepares each level's look at startup. Awake
 * loads the save file first, because SetLevel, SetEnvironment and SetSound read values that Load
 * restores. It then derives the stage count and applies the level's color and texture theme to
 * shared materials. Save and Load move the level, gems, shop and settings statics of several
 * classes through one JSON file. The static helpers derive difficulty and enemy makeup from
 * i_level for other scripts, and several ad and analytics hooks are empty or forward to
 * AndroidUtil.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Commom;


public class scr_Perm : MonoBehaviour {

    /// <summary>
    /// i_stages is derived from i_level by SetLevel; i_gems is spent by scr_Map and stored in the
    /// save as i_money.
    /// </summary>
    public static int i_level, i_stages, i_gems;
    public static bool bl_iphone;
    public static bool bl_vibrate = true, bl_setVibrate = true, bl_setSound = true, isShowTitle = true;
    public static bool pushnotstart = false;
    public bool revive;
    public static Color c_water, c_ground, c_bridge, c_markierung;
    public Material mat_objects;
    public Texture t_normal, t_dark, t_orange, t_pink, t_ice, t_blue;
    /// <summary>
    /// Theme index from 0 to 5, chosen by SetEnvironment.
    /// </summary>
    public static int environment;
    [Space(32)] public Material mat_haus1, mat_haus2, mat_haus3;
    public Texture[] txt_red, txt_orange, txt_yellow, txt_lila;
    [Space(32), Header("0 grün, 1 orange, 2 blau, 3 rot, 4 lila")]
    public Material mat_baum1, mat_baum2, mat_baum3;
    [Space(16)] public Texture[] txt_baum1, txt_baum2, txt_baum3;

    /// <summary>
    /// Raised or lowered by one per result in SetDifficulty, and clamped to 0..10 only when
    /// GetDifficulty runs.
    /// </summary>
    public static int difficulty;

    public static int i_enemies = 0;
    /// <summary>
    /// Enemy kinds for the current level, rebuilt by CalculateEnemies.
    /// </summary>
    public static List<string> type = new List<string>();
    public static int i_levelabstand = 0;

    void Awake() {
        QualitySettings.vSyncCount = 0; //VSync must be disabled
        // scr_Player.Awake sets this to 50, so the rate that holds depends on which Awake runs
        // last.
        Application.targetFrameRate = 60;
        Load();
        SetLevel();
        SetEnvironment();
        SetVibration();
        SetSound();
    }

    void OnEnable() {
    }

    void OnApplicationPause(bool pauseStatus) {
    }

    void Start() {
    }

    public void BannerShow() {
    }

    public void ShownInterstitial() {
        AndroidUtil.showPauseAd(false, 0f);
    }

    public void InfoInterstitial() {
    }

    public void InfoNoNetworkInterstitial() {
    }

    public void InfoBanner() {
    }

    public void InfoRewardRevive() {
    }

    public void InfoRewardGems() {
    }

    public void InfoStart() {
        AndroidUtil.callAndroid(AndroidUtil.ACTION_LEVEL_START);
    }

    public void InfoWin() {
    }

    public void InfoFail() {
        AndroidUtil.callAndroid(AndroidUtil.ACTION_LEVEL_FAIL);
    }

    /// <summary>
    /// Stage count grows with level: levels 0 and 1 get 2 stages, levels 2 and 3 get 3, levels 4 to
    /// 6 get 4, and every later level gets 5.
    /// </summary>
    void SetLevel() {
        if (i_level <= 1) {
            i_stages = 2;
        } else if (i_level <= 3) {
            i_stages = 3;
        } else if (i_level <= 6) {
            i_stages = 4;
        } else {
            i_stages = 5;
        }
    }

    void SetEnvironment() {
        // Each theme lasts five levels and the six themes cycle every 30 levels. For example,
        // i_level 37 gives 37 % 30 = 7, and 7 / 5 = 1, so theme 1; the final else handles theme 5.
        environment = (i_level % (6 * 5) / 5);
        if (environment == 0) {
            c_water = Color.HSVToRGB(225f / 360f, 1, 1);
            c_ground = Color.HSVToRGB(25f / 360f, 1, 1);
            c_markierung = Color.HSVToRGB(25f / 360f, 1, .375f);
            c_bridge = Color.HSVToRGB(25f / 360f, 1, .625f);
            RenderSettings.fogColor = Color.HSVToRGB(180 / 360f, 0.175f, 1);
            // Textures are set on shared material assets, so every renderer using those materials
            // changes at once.
            mat_objects.SetTexture("_MainTex", t_normal);
            SetHouseMaterial(0);
            SetBaumMaterial(3);
        } else if (environment == 1) {
            c_water = Color.HSVToRGB(230f / 360f, 1, 1);
            c_ground = Color.HSVToRGB(20f / 360f, 1, 1);
            c_markierung = Color.HSVToRGB(20f / 360f, 1, .375f);
            c_bridge = Color.HSVToRGB(20f / 360f, 1, .625f);
            RenderSettings.fogColor = Color.HSVToRGB(25f / 360f, 0.175f, 1);
            mat_objects.SetTexture("_MainTex", t_orange);
            SetHouseMaterial(3);
            SetBaumMaterial(0);
        } else if (environment == 2) {
            c_water = Color.HSVToRGB(160 / 360f, 1, .25f);
            c_ground = Color.HSVToRGB(120 / 360f, 0.625f, 1);
            c_markierung = Color.HSVToRGB(160 / 360f, 1, .375f);
            c_bridge = Color.HSVToRGB(120 / 360f, 0.625f, .625f);
            RenderSettings.fogColor = Color.HSVToRGB(60 / 360f, 0.175f, 1);
            mat_objects.SetTexture("_MainTex", t_dark);
            SetHouseMaterial(2);
            SetBaumMaterial(1);
        } else if (environment == 3) {
            c_water = Color.HSVToRGB(350 / 360f, .88f, 1);
            c_ground = Color.HSVToRGB(350f / 360f, .75f, 1);
            c_markierung = Color.HSVToRGB(350f / 360f, 1, .375f);
            c_bridge = Color.HSVToRGB(350f / 360f, .75f, .625f);
            RenderSettings.fogColor = Color.HSVToRGB(25f / 360f, 0.175f, 1);
            mat_objects.SetTexture("_MainTex", t_pink);
            SetHouseMaterial(3);
            SetBaumMaterial(2);
        } else if (environment == 4) {
            c_water = Color.HSVToRGB(200 / 360f, .25f, .375f);
            c_ground = Color.HSVToRGB(25 / 360f, 0, .5f);
            c_markierung = Color.HSVToRGB(205 / 360f, 0, .25f);
            c_bridge = Color.HSVToRGB(25 / 360f, 0, .375f);
            RenderSettings.fogColor = Color.HSVToRGB(160 / 360f, .25f, 1);
            mat_objects.SetTexture("_MainTex", t_ice);
            SetHouseMaterial(1);
            SetBaumMaterial(4);
        } else {
            c_water = Color.HSVToRGB(205 / 360f, 1, .375f);
            c_ground = Color.HSVToRGB(205 / 360f, .75f, 1);
            c_markierung = Color.HSVToRGB(205 / 360f, 1, .375f);
            c_bridge = Color.HSVToRGB(205 / 360f, .75f, .625f);
            RenderSettings.fogColor = Color.HSVToRGB(280 / 360f, 0.175f, 1);
            mat_objects.SetTexture("_MainTex", t_blue);
            SetHouseMaterial(0);
            SetBaumMaterial(3);
        }
    }

    public void SetHouseMaterial(int i) {
        // Only values 0 to 3 choose a texture set; any other value leaves this empty array, and
        // the reads below throw. Each chosen array needs at least three textures.
        Texture[] t = new Texture[0];
        if (i == 0) {
            t = txt_red;
        } else if (i == 1) {
            t = txt_orange;
        } else if (i == 2) {
            t = txt_yellow;
        } else if (i == 3) {
            t = txt_lila;
        }

        mat_haus1.SetTexture("_MainTex", t[0]);
        mat_haus2.SetTexture("_MainTex", t[1]);
        mat_haus3.SetTexture("_MainTex", t[2]);
    }

    public void SetBaumMaterial(int i) {
        // Index i must exist in all three tree texture arrays; SetEnvironment passes 0 to 4, so
        // each array needs five entries.
        mat_baum1.SetTexture("_MainTex", txt_baum1[i]);
        mat_baum2.SetTexture("_MainTex", txt_baum2[i]);
        mat_baum3.SetTexture("_MainTex", txt_baum3[i]);
    }

    void SetVibration() {
        // On iPhone, bl_vibrate keeps its current value; on platforms other than iPhone and
        // Android, neither flag changes.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            bl_iphone = true;
        } else if (Application.platform == RuntimePlatform.Android) {
            bl_vibrate = true;
            bl_iphone = false;
        }
    }

    void SetSound() {
        // Relies on the scr_Sounds.aud and aud2 statics being assigned before this Awake runs;
        // only aud2 is started here.
        if (bl_setSound) {
            scr_Sounds.aud2.enabled = true;
            scr_Sounds.aud.enabled = true;
            if (!scr_Sounds.aud2.isPlaying)
                scr_Sounds.aud2.Play();
        } else {
            scr_Sounds.aud2.enabled = false;
            scr_Sounds.aud.enabled = false;
        }
    }

    public static void Save() {
        Data data = new Data() {
            i_level = i_level,
            i_best = scr_Game.i_best,
            i_money = i_gems,
            index = scr_Map.index,
            max = scr_Map.max,
            i_selectedSkin = scr_Shop.i_selectedSkin,
            bl_setVibrate = scr_Perm.bl_setVibrate,
            skins = scr_Shop.skins,
            pushnotstart = pushnotstart,
            bl_setSound = bl_setSound
        };
        // Each call overwrites data2.dat under the persistent data path with the whole snapshot.
        File.WriteAllText(Application.persistentDataPath + "/data2.dat", JsonUtility.ToJson(data));
    }

    public void Load() {
        if (File.Exists(Application.persistentDataPath + "/data2.dat"))
        {
            Data data = JsonUtility.FromJson<Data>(File.ReadAllText(Application.persistentDataPath + "/data2.dat"));
            // If the file parses to nothing, every static keeps its current value; a missing skins
            // list likewise keeps the current scr_Shop.skins.
            if (data == null)
                return;
            i_level = data.i_level;
            scr_Game.i_best = data.i_best;
            i_gems = data.i_money;
            scr_Map.index = data.index;
            scr_Map.max = data.max;
            scr_Shop.i_selectedSkin = data.i_selectedSkin;
            bl_setVibrate = data.bl_setVibrate;
            bl_setSound = data.bl_setSound;
            if (data.skins != null)
                scr_Shop.skins = data.skins;
            pushnotstart = data.pushnotstart;
        }
    }

    public static int CheckMesh() {
        // Position within the current five-level band, from 0 to 4.
        return i_level % 5;
    }

    public static void SetDifficulty(bool win) {
        if (win) {
            difficulty++;
        } else {
            difficulty--;
        }
    }

    public static void GetDifficulty() {
        // Clamps the stored value to 0..10 and then adds it to playerSpeed on every call, so
        // playerSpeed must be reset first; scr_Player.Restart resets it to 50, which gives speeds
        // of 50 to 60.
        difficulty = (difficulty > 10) ? 10 : (difficulty < 0) ? 0 : (difficulty);

        scr_Player.playerSpeed += difficulty;
    }

    public static void CalculateEnemies() {
        // At or below i_levelabstand there are no enemies, and type is left as it was.
        if (i_level <= i_levelabstand + 0) {
            i_enemies = 0;
        } else {
            // The count grows by one every five levels: i_level 12 gives 2.
            i_enemies = i_level / 5;

            // Enemy kinds are chosen by five-level bands counted from i_levelabstand; type holds the
            // current level's kinds only.
            type.Clear();
            if (i_level < i_levelabstand + 5) {
                type.Add("Enemy1");
            }
            else if (i_level < i_levelabstand + 10) {
                type.Add("Enemy2");
            }
            else if (i_level < i_levelabstand + 15) {
                type.Add("Enemy3");
            }
            else if (i_level < i_levelabstand + 20) {
                type.Add("Enemy1");
                type.Add("Enemy2");
            }
            else if (i_level < i_levelabstand + 25) {
                type.Add("Enemy1");
                type.Add("Enemy3");
            }
            else if (i_level < i_levelabstand + 30) {
                type.Add("Enemy2");
                type.Add("Enemy3");
            }
            else {
                type.Add("Enemy1");
                type.Add("Enemy2");
                type.Add("Enemy3");
            }
        }
    }
}
