/*
 * Plays the game end to end through Play, which starts it and takes scripted commands: "wait" in
 * seconds; "tap", "down", "move" and "up" at screen points; "click" on a named object; and "key".
 * Each test then checks what the screen shows, the counts of named events such as "banner ad" or
 * "vibrate 30", and the JSON the game saved. Play.Start can be given saved JSON, a data folder, a
 * screen size or an audit flag, and several tests call it again to begin a second run. Play.Win
 * and Play.Lose take a round to its end.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Commom;
using com.sdk.bridge;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of ../shared/JOBS.md, from the example's start.</summary>
public class JobTests
{
    /// <summary>
    /// Reads the sprite of the Image on a named object, so the toggle tests can compare icon names.
    /// </summary>
    static Sprite Sprite(string name) => Play.Find(name).GetComponent<Image>().sprite;

    [Fact]
    public void Launch()
    {
        Play.Start();
        // A fresh start has two stages, and both cups show 0 of 4 balls.
        Assert.Equal(2, scr_Perm.i_stages);
        Assert.Equal(new[] { "0/4", "0/4" }, scr_Game.scr_cup.Select(c => c.txt_ballCount.text));
        Assert.Equal("关卡： 1", Play.Game.FEndLevel.text);
        Assert.Equal("0", Play.Text("txt_myCrystal"));
        Assert.Equal("1", Play.Find("img_first").transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("2", Play.Find("img_last").transform.GetChild(0).GetComponent<Text>().text);
        Assert.True(SceneChangeDontDestroy.Instance.bg.isPlaying);
        // The banner ad is not shown after 3.9 s of waiting, but it is by 4.1 s.
        Play.Do("wait 3.9");
        Assert.Equal(0, Play.Count("banner ad"));
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Count("banner ad"));
    }

    [Fact]
    public void StartRound()
    {
        Play.Start();
        // A tap at 360 640, half a second after start, begins the round: the menu items hide and
        // the score and level grid show.
        Play.Do("wait 0.5", "tap 360 640");
        foreach (string hidden in new[] { "obj_title", "obj_tts", "ClickShop", "ClickMap", "obj_vib", "obj_bgm", "obj_NoAD" })
            Assert.False(Play.Shown(hidden));
        Assert.True(Play.Shown("txt_scoreOut") && Play.Shown("obj_gridLevel"));
        float z = scr_Player.tr.position.z;
        Play.Do("wait 0.5");
        Assert.True(scr_Player.tr.position.z > z);
        Assert.Equal(1, Play.Count("event level_start"));
    }

    [Fact]
    public void Steer()
    {
        Play.Start();
        // A 40-pixel drag to the right ends at x = 1; precision 1 compares to one decimal place.
        Play.Do("wait 0.5", "tap 360 640", "down 360 640", "move 400 640", "wait 0.5");
        Assert.Equal(1f, scr_Player.tr.position.x, 1);
        Play.Do("move 1000 640", "wait 0.5");
        // Dragging far right stops at 15 - 2 * 1.8 = 11.4, and dragging far left stops at -11.4,
        // so x stays inside that band.
        Assert.Equal(15 - 2 * 1.8f, scr_Player.tr.position.x, 1);
        Play.Do("move -400 640", "wait 0.5", "up");
        Assert.Equal(-15 + 2 * 1.8f, scr_Player.tr.position.x, 1);
        Assert.Equal(50f, Play.Find("Player").GetComponent<Rigidbody>().velocity.z, 1);
        // Pressing again, anywhere, leaves the player where it is.
        Play.Do("down 100 640", "wait 0.5");
        Assert.Equal(-15 + 2 * 1.8f, scr_Player.tr.position.x, 1);
    }

    [Fact]
    public void Collect()
    {
        Play.Start();
        Play.Do("wait 0.5", "tap 360 640", "wait 3");
        // Three seconds into the round, the getCoin sound has played, a "vibrate 30" event has
        // come, and a Person object on layer 0 reports wasCaptured.
        Assert.Contains("getCoin", scr_Sounds.aud.shots);
        Assert.True(Play.Count("vibrate 30") > 0);
        Assert.Contains(Engine.Objects, o => o.tag == "Person" && o.layer == 0 && o.GetComponent<PersonAnim>().wasCaptured);
    }

    [Fact]
    public void CupCheckAndBridge()
    {
        Play.Start();
        // Five seconds in, the first cup has met its need: its check flag is set, its label reads
        // count/need in the hue-110 colour, and the score equals its balls.
        Play.Do("wait 0.5", "tap 360 640", "wait 5");
        scr_Cup cup = Play.Cup(0);
        Assert.True(cup.bl_check && cup.i_ballCount >= cup.i_ballNeed);
        Assert.Equal(cup.i_ballCount + "/" + cup.i_ballNeed, cup.txt_ballCount.text);
        Assert.Equal(Color.HSVToRGB(110f / 360f, 0.75f, 1f), cup.txt_ballCount.color);
        Assert.Equal(cup.i_ballCount, scr_Game.i_score);
        // After 1.5 s more, the stage is 1 and the bridge is turned to Euler (0, -90, 90). The
        // perfect text, the first level-bar tick and the size text also show.
        Play.Do("wait 1.5");
        Assert.Equal(1, scr_Game.stageNow);
        Assert.True(Quaternion.Euler(0, -90, 90) == cup.tr_bridge.localRotation);
        Assert.Equal("完美", Play.Game.obj_perfectText.GetComponent<Text>().text);
        Assert.True(scr_LevelBar.img_levelS[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Play.Shown("obj_sizeText"));
        Assert.Equal(2.05f, scr_Player.tr.localScale.x, 2);
        Assert.Equal(55f, scr_Player.playerSpeed);
    }

    [Fact]
    public void Win()
    {
        Play.Start();
        Play.Win();
        Assert.True(scr_Player.tr.position.z > 1000);
        Assert.Equal("成绩： 17", Play.Text("txt_endScore"));
        Assert.Equal(1, Play.Count("interstitial ad"));
        Assert.Equal("最佳： 17", Play.Text("txt_endBest"));
        // The reward text has one character before the number, which Substring(1) drops. That same
        // number must be the whole gem total and must follow i_best in the save.
        int gems = int.Parse(Play.Text("txt_endCrystal").Substring(1));
        Assert.InRange(gems, 25, 50);
        Assert.Equal(gems.ToString(), Play.Text("txt_myCrystal"));
        Assert.Contains("\"i_level\":1,\"i_best\":17,\"i_money\":" + gems + ",", Play.Saved);
        Assert.Equal(1, scr_Perm.difficulty);
    }

    [Fact]
    public void Lose()
    {
        Play.Start();
        // Dragging to x = 720 and letting go leads to a loss; the loop then steps 0.1 s at a time
        // until the fail panel shows.
        Play.Do("wait 0.5", "tap 360 640", "down 360 640", "move 720 640", "up");
        while (!Play.Shown("obj_fail"))
            Play.Do("wait 0.1");
        // When the fail panel shows, one interstitial has run and restart is hidden. After 1.5 s,
        // the button, the end texts and a second interstitial appear.
        Assert.False(Play.Shown("GameRestart"));
        Assert.Equal(1, Play.Count("interstitial ad"));
        Play.Do("wait 1.5");
        Assert.True(Play.Shown("GameRestart"));
        Assert.Equal("成绩 0", Play.Text("txt_FendScore"));
        Assert.Equal("最佳： 0", Play.Text("txt_FendBest"));
        Assert.Equal(2, Play.Count("interstitial ad"));
        Assert.Equal(1, Play.Count("event level_fail"));
        Assert.False(Play.Find("Player").GetComponent<scr_Player>().enabled);
        Assert.Equal(-1, scr_Perm.difficulty);
    }

    [Fact]
    public void NextRound()
    {
        Play.Start();
        Play.Win();
        // The old scr_Game is kept so the test can check, through its bool conversion, that it is
        // still alive 0.1 s after the click and destroyed by 0.6 s.
        scr_Game before = Play.Game;
        Play.Do("click GameRestart", "wait 0.1");
        Assert.True(before);
        Play.Do("wait 0.5");
        Assert.False(before);
        Assert.Equal("关卡： 2", Play.Game.EndLevel.text);
        Assert.Equal("2", Play.Find("img_first").transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(1, Play.Count("interstitial ad"));
    }

    [Fact]
    public void Shop()
    {
        // Starting with 800 gems, buying skin2 leaves 50, so it costs 750; the save then lists
        // skins 0 and 1 with skin 1 selected.
        Play.Start("{\"i_money\":800}");
        Play.Do("wait 0.5", "click ClickShop");
        Assert.True(Play.Shown("shopCamera") && !Play.Shown("Canvas"));
        Assert.Equal("skin1", Play.Text("txt_name"));
        Play.Do("click Right", "click BuyOrSelect(Clone)");
        Assert.Equal(50, scr_Perm.i_gems);
        Assert.Contains("\"i_selectedSkin\":1,\"bl_setVibrate\":true,\"bl_setSound\":true,\"skins\":[0,1]", Play.Saved);
        Assert.Equal("skin2(Clone)", PlayerSkin());
        // Moving on to skin3 and pressing the button again changes neither the gems nor the
        // selected skin.
        Play.Do("click Right", "click BuyOrSelect(Clone)");
        Assert.Equal(50, scr_Perm.i_gems);
        Assert.Equal(1, scr_Shop.i_selectedSkin);
        // Two steps back reach skin1, which is in the owned list, so the button selects it and the
        // shop closes back to the Ready state.
        Play.Do("click Left", "click Left", "click BuyOrSelect(Clone)");
        Assert.Equal("skin1(Clone)", PlayerSkin());
        Assert.True(!Play.Shown("shopCanvas") && !Play.Shown("shopCamera") && Play.Shown("Canvas"));
        Assert.Equal(StateType.Ready, SceneChangeDontDestroy.nowState);

        string PlayerSkin() => Play.Find("Player").transform.GetChild(0).Cast<Transform>().Single(t => t.gameObject.activeSelf).name;
    }

    [Fact]
    public void Map()
    {
        Play.Start("{\"i_money\":130}");
        Play.Do("wait 0.5");
        Assert.True(Play.Shown("obj_mark"));
        Play.Do("click ClickMap", "wait 0.5");
        Assert.Equal(1, Engine.scene);
        Assert.Equal("130 25", Play.Text("txt_gems") + " " + Play.Text("txt_cost"));
        Play.Do("click but_Buy");
        // Worked through: 130 - 25 = 105, and the next piece costs 100. Then 105 - 100 = 5, and
        // with the third piece at 300 the buy button shows off.
        Assert.Equal("105 100", Play.Text("txt_gems") + " " + Play.Text("txt_cost"));
        Assert.True(Play.Shown("Piece1") && !Play.Shown("Piece2"));
        Play.Do("click but_Buy");
        Assert.Contains("but_Buy [buy] off\ntxt_cost 300", Play.Do("screen"));
        Assert.Contains("\"i_money\":5,\"index\":2,\"max\":false", Play.Saved);
        Play.Do("click Back", "wait 0.5");
        Assert.Equal(0, Engine.scene);
        Assert.False(Play.Shown("obj_mark"));
    }

    [Fact]
    public void VibrationToggle()
    {
        Play.Start();
        // Turning vibration off swaps the sprite and is saved; afterwards the coin sound still
        // plays, but no "vibrate 30" event comes.
        Play.Do("wait 0.5", "click obj_vib");
        Assert.Equal("vib_off", Sprite("obj_vib").name);
        Assert.Contains("\"bl_setVibrate\":false", Play.Saved);
        Play.Do("tap 360 640", "wait 3");
        Assert.Contains("getCoin", scr_Sounds.aud.shots);
        Assert.Equal(0, Play.Count("vibrate 30"));
    }

    [Fact]
    public void SoundToggle()
    {
        Play.Start();
        // While sound is off, no clip is recorded, not even for these two clicks. Once it is back
        // on, each click of the second pair records one "but".
        Play.Do("wait 0.5", "click obj_bgm", "click obj_NoAD");
        Assert.Equal("bgm_off", Sprite("obj_bgm").name);
        Assert.False(SceneChangeDontDestroy.Instance.bg.isPlaying || scr_Sounds.aud.enabled);
        Assert.Contains("\"bl_setSound\":false", Play.Saved);
        Assert.Empty(scr_Sounds.aud.shots);
        Play.Do("click obj_bgm", "click obj_NoAD");
        Assert.Equal("bgm_on", Sprite("obj_bgm").name);
        Assert.True(SceneChangeDontDestroy.Instance.bg.isPlaying && scr_Sounds.aud.enabled);
        Assert.Equal(new[] { "but", "but" }, scr_Sounds.aud.shots);
    }

    [Fact]
    public void RatePrompt()
    {
        Play.Start();
        // The count of 4 is written straight into playerprefs.json in Play.Data, the file name the
        // PlayerPrefs stub reads on every call.
        File.WriteAllText(Path.Combine(Play.Data, "playerprefs.json"), "{\"rate_reqcount\":4}");
        Play.Lose();
        // After a loss and a restart, the rating prompt and its mask show. Yes records one store
        // rating, closes both and saves 200 gems at once.
        Play.Do("wait 2", "click GameRestart", "wait 1");
        Assert.True(Play.Shown("comment") && Play.Shown("mesk"));
        Play.Do("click Yes");
        Assert.Equal(1, Play.Count("store rating"));
        Assert.False(Play.Shown("comment") || Play.Shown("mesk"));
        Assert.Contains("\"i_money\":200", Play.Saved);
        // The 200 shows on screen only by 10.1 s, with the award hint on, and the hint is off 2 s
        // later.
        Play.Do("wait 10.1");
        Assert.Equal("200", Play.Text("txt_myCrystal"));
        Assert.True(Play.Find("awardHint").GetComponent<Text>().enabled);
        Play.Do("wait 2");
        Assert.False(Play.Find("awardHint").GetComponent<Text>().enabled);
    }

    [Fact]
    public void AdForGems()
    {
        Play.Start();
        Play.Lose();
        // In the first run, the video finishes: 50 gems are saved, both ad buttons lock and the
        // sound source is active and enabled.
        Play.Do("click failureAdButton");
        Assert.Equal(1, Play.Count("rewarded video finished"));
        Assert.Contains("\"i_money\":50", Play.Saved);
        Assert.False(Play.Game.failureAdButton.interactable || Play.Game.succeedAdButton.interactable);
        Assert.True(scr_Sounds.aud.isActiveAndEnabled);
        Play.Do("wait 3");
        Assert.Equal("50", Play.Text("txt_myCrystal"));

        Play.Start();
        // In the second run, videoFinished is false, so no gems are given, yet both buttons still
        // lock.
        NativeBridge.videoFinished = false;
        Play.Lose();
        Play.Do("click failureAdButton", "wait 3");
        Assert.Equal(0, scr_Perm.i_gems);
        Assert.False(Play.Game.failureAdButton.interactable || Play.Game.succeedAdButton.interactable);

        // In the third run, with audit on, no rewarded video or banner is asked for and the button
        // stays usable.
        Play.Start(audit: true);
        Play.Lose();
        Play.Do("click failureAdButton");
        Assert.Equal(0, Play.Count("rewarded video finished") + Play.Count("rewarded video not finished") + Play.Count("banner ad"));
        Assert.True(Play.Game.failureAdButton.interactable);
    }

    [Fact]
    public void BackKey()
    {
        Play.Start();
        // Escape in the map returns to scene 0, in the shop it closes the shop, in a round it
        // returns to the title, and on the title it quits with one exit event.
        Play.Do("wait 0.5", "click ClickMap", "wait 0.5", "key Escape", "wait 0.5");
        Assert.Equal(0, Engine.scene);
        Play.Do("click ClickShop", "key Escape");
        Assert.True(!Play.Shown("shopCanvas") && Play.Shown("Canvas"));
        Play.Do("tap 360 640", "wait 1", "key Escape", "wait 0.5");
        Assert.True(Play.Shown("obj_title") && Play.Shown("ClickShop"));
        Play.Do("key Escape");
        Assert.True(Engine.quit);
        Assert.Equal(1, Play.Count("exit"));

        Play.Start();
        Play.Win();
        // After a win and a restart, Escape quits at once without the title coming back.
        Play.Do("click GameRestart", "wait 1", "key Escape");
        Assert.True(Engine.quit && !Play.Shown("obj_title"));
        Assert.Equal(1, Play.Count("exit"));
    }

    [Fact]
    public void SceneFade()
    {
        Play.Start();
        Image fade = Play.Find("Fade").GetComponent<Image>();
        Assert.True(fade.color.a > 0.9f && fade.raycastTarget);
        Play.Do("wait 0.3");
        Assert.True(fade.color.a == 0 && !fade.raycastTarget);
        Play.Do("click ClickMap");
        float last = 0;
        // Frames of 0.0167 s (about 1/60 s) are stepped while scene 0 is loaded. last holds the
        // alpha from before the frame that switched scenes, which must have reached 1.
        while (Engine.scene == 0)
        {
            last = fade.color.a;
            Play.Do("wait 0.0167");
        }
        Assert.True(last >= 1f);
        // The new scene has its own Fade, so it is found again; it starts between half and full
        // alpha and clears within 0.3 s.
        Image next = Play.Find("Fade").GetComponent<Image>();
        Assert.InRange(next.color.a, 0.5f, 1f);
        Play.Do("wait 0.3");
        Assert.Equal(0f, next.color.a);
    }

    [Fact]
    public void SaveAndLoad()
    {
        Play.Start("{\"i_money\":800}");
        Play.Win();
        // One run changes every saved field: a level won with best 17, skin2 bought, a map piece
        // bought, and vibration and sound turned off.
        Play.Do("click GameRestart", "wait 1", "click ClickShop", "click Right", "click BuyOrSelect(Clone)", "key Escape");
        Play.Do("click ClickMap", "wait 0.5", "click but_Buy", "click Back", "wait 0.5", "click obj_vib", "click obj_bgm");
        int gems = scr_Perm.i_gems;
        Play.Start(data: Play.Data);
        Assert.Equal((1, 17, gems, 1, 1), (scr_Perm.i_level, scr_Game.i_best, scr_Perm.i_gems, scr_Map.index, scr_Shop.i_selectedSkin));
        Assert.Equal(new[] { 0, 1 }, scr_Shop.skins);
        Assert.False(scr_Perm.bl_setVibrate || scr_Perm.bl_setSound);
        Assert.Equal(gems.ToString(), Play.Text("txt_myCrystal"));
    }

    [Fact]
    public void Hazards()
    {
        Play.Start();
        Play.Lose();
        // The bomb that went off is the scr_BOOM whose BoxCollider is disabled; its mesh and fire
        // must be hidden.
        scr_BOOM bomb = Engine.Objects.Select(o => o.GetComponent<scr_BOOM>()).First(b => b != null && !b.GetComponent<BoxCollider>().enabled);
        Assert.Contains("boom", scr_Sounds.aud.shots);
        Assert.Equal(1, Play.Count("vibrate 200"));
        Assert.False(bomb.GetComponent<MeshRenderer>().enabled || bomb.obj_fire.activeSelf);

        foreach (int level in new[] { 5, 10 })
        {
            // At levels 5 and 10, a Person placed on an active Enemy is gone within 0.3 s. The
            // sound is "enemy" at level 5 and "remove" at level 10.
            Play.Start("{\"i_level\":" + level + "}");
            Behaviour enemy = Engine.Objects.Where(o => o.activeInHierarchy && o.tag == "Enemy").Select(o => o.GetComponent<Behaviour>()).First();
            GameObject person = Engine.Objects.First(o => o.tag == "Person" && o.activeInHierarchy);
            person.transform.position = enemy.transform.position;
            Play.Do("wait 0.3");
            Assert.False(person);
            Assert.Contains(level == 5 ? "enemy" : "remove", scr_Sounds.aud.shots);
            Assert.True(Play.Count("vibrate 200") > 0);
        }
    }

    [Fact]
    public void ScreenFit()
    {
        // A 720 x 1600 screen puts the camera at (0, 37.5, -37.5) and the canvas matches width;
        // 960 x 1280 gives (0, 30, -30) and the canvas matches height.
        Play.Start(width: 720, height: 1600);
        Assert.Equal(new Vector3(0, 37.5f, -37.5f), Camera.main.transform.position);
        Assert.Equal(0f, Play.Find("UI").GetComponent<CanvasScaler>().matchWidthOrHeight);
        Play.Start(width: 960, height: 1280);
        Assert.Equal(new Vector3(0, 30, -30), Camera.main.transform.position);
        Assert.Equal(1f, Play.Find("UI").GetComponent<CanvasScaler>().matchWidthOrHeight);
    }

    [Fact]
    public void Animations()
    {
        Play.Start();
        Transform tts = Play.Find("obj_tts").transform, water = Play.Find("Water").transform;
        float waterY = water.position.y;
        Play.Do("wait 0.05");
        Assert.True(tts.localScale.x > 1 && Play.Shown("obj_title"));
        Play.Do("wait 0.45", "tap 360 640", "wait 2.2");
        Assert.True(water.position.y > waterY);
        Assert.True(Play.Shown("Mark"));
        while (scr_Game.i_score == 0)
            Play.Do("wait 0.0167");
        Play.Do("wait 0.05");
        Assert.True(Play.Find("txt_scoreOut").transform.localScale.x > 1);
        Play.Do("wait 1.2");
        Assert.True(Play.Shown("obj_perfectText") && scr_Material.bl_staranim);
        Color star = scr_Material.mat_starplayer.color;
        Play.Do("wait 0.1");
        Assert.NotEqual(star, scr_Material.mat_starplayer.color);

        // After 14 s more, the win panel is up; its colour and the Shine rotation keep changing,
        // while the end score text rests at scale 1.
        Play.Do("wait 14");
        Image panel = Play.Find("obj_win").GetComponent<Image>();
        Transform shine = Play.Find("Shine").transform;
        (Color hue, float angle) = (panel.color, shine.localEulerAngles.z);
        Play.Do("wait 0.5");
        Assert.True(panel.color != hue && shine.localEulerAngles.z > angle);
        Assert.Equal(Vector3.one, Play.Find("txt_endScoreOut").transform.localScale);
        GameObject restart = Play.Find("GameRestart");
        // OnPointerDown is called directly to see the press shrink the button to 0.75; a full
        // click brings it back to 1.
        restart.GetComponent<anim_button>().OnPointerDown(null);
        Assert.Equal(0.75f, restart.transform.localScale.x);
        Play.Do("click GameRestart");
        Assert.Equal(1f, restart.transform.localScale.x);
        Assert.Equal(1, PlayerPrefs.GetInt("rate_reqcount", 0));
        Play.Do("wait 1");
        Assert.False(Play.Shown("obj_title"));
    }
}
