/*
 * Rule tests that each start the game fresh through Play.Start, often from a save holding only a
 * level, then drive it with timed waits, taps and clicks or by setting game fields directly, and
 * check the static game state, scene objects, texts, saved file or logged native calls. Play.Start
 * resets the statics on every call, so a test can restart several times and each start sees none
 * of the earlier ones' changes.
 */
using System.Linq;
using Assets.Scripts.Commom;
using com.sdk.bridge;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases together.</summary>
public class RuleTests
{
    /// <summary>
    /// The JSON must begin with "{", since Play.Start drops the first character to put its two
    /// settings in front.
    /// </summary>
    static string Save(int level) => "{\"i_level\":" + level + "}";
    /// <summary>
    /// Names match exactly, so spawned prefabs are counted under their "(Clone)" names; inactive
    /// objects are skipped.
    /// </summary>
    static int Active(string name) => Engine.Objects.Count(o => o.activeInHierarchy && o.name == name);

    [Fact]
    public void StagesAndThemeByLevel()
    {
        // Each tuple is level, stage count and water hue; saturation drops to .88 only at hue 350
        // and value to .375 only at 205, e.g. level 7 expects 5 stages and HSVToRGB(230/360, 1,
        // 1).
        foreach (var (level, stages, hue) in new[] { (0, 2, 225f), (2, 3, 225f), (4, 4, 225f), (7, 5, 230f), (17, 5, 350f), (29, 5, 205f) })
        {
            Play.Start(Save(level));
            Assert.Equal(stages, scr_Perm.i_stages);
            Assert.Equal(stages, scr_Game.scr_cup.Length);
            Assert.Equal(Color.HSVToRGB(hue / 360f, hue == 350f ? .88f : 1, hue == 205f ? .375f : 1), Play.Game.mat_water.color);
        }
    }

    [Fact]
    public void EnemiesByLevelBand()
    {
        Play.Start(Save(3));
        // Level 3 has no active object tagged Enemy at all.
        Assert.Equal(0, Engine.Objects.Count(o => o.activeInHierarchy && o.tag == "Enemy"));
        Play.Start(Save(5));
        Assert.Equal((4, 0, 0), (Active("Enemy2"), Active("Enemy1"), Active("Enemy3")));
        // The next level band, after a round in this one.
        scr_Perm.i_level = 10;
        // The raised level is saved before the scene is set again; the waits let frames run before
        // and after the reload.
        scr_Perm.Save();
        Play.Do("wait 0.3");
        Scr_Fade.SetScene(0);
        Play.Do("wait 0.5");
        Assert.Equal((10, 0, 0), (Active("Enemy3"), Active("Enemy1"), Active("Enemy2")));
    }

    [Fact]
    public void HousesAndForestByLevelBand()
    {
        // Each tuple is level, then the counts of Deko, Haus and Forest clones and the end
        // prefab's name, of which exactly one must be active.
        foreach (var (level, deko, houses, forest, end) in new[] { (0, 2, 0, 0, "End"), (30, 5, 5, 0, "EndHouse"), (60, 0, 10, 0, "EndHouse"), (90, 0, 0, 10, "EndForest") })
        {
            Play.Start(Save(level));
            Assert.Equal((deko, houses, forest, 1), (Active("Deko(Clone)"), Active("Haus(Clone)"), Active("Forest(Clone)"), Active(end + "(Clone)")));
        }
    }

    [Fact]
    public void BonusStageEveryFifthLevel()
    {
        Play.Start(Save(3));
        Assert.DoesNotContain(scr_Game.scr_cup, c => c.bl_bonusLine);
        // With four stages at level 4, only the last cup carries the bonus line.
        Play.Start(Save(4));
        scr_Cup last = scr_Game.scr_cup.Last();
        Assert.Equal(new[] { false, false, false, true }, scr_Game.scr_cup.Select(c => c.bl_bonusLine));
        Assert.Equal("终点", last.txt_ballCount.text);
        Play.Do("wait 0.1");
        last.bl_check = true;
        // Putting the active Person on the flagged last cup scores it: one gem and one ball, while
        // the label stays unchanged.
        Engine.Objects.First(o => o.tag == "Person" && o.activeInHierarchy).transform.position = last.transform.position;
        Play.Do("wait 0.1");
        Assert.Equal((1, 1, "终点"), (scr_Perm.i_gems, last.i_ballCount, last.txt_ballCount.text));
        Play.Do("wait 1");
        Assert.True(last.bl_rotate);
    }

    [Fact]
    public void CupNeedIsHalfTheMaximum()
    {
        Play.Start();
        scr_Cup cup = Play.Cup(0);
        // The need uses integer division, so Init(7) shows 0/3 and Init(1) shows 0/0.
        Assert.Equal(cup.i_ballMax / 2, cup.i_ballNeed);
        cup.Init(7);
        Assert.Equal("0/3", cup.txt_ballCount.text);
        cup.Init(1);
        Assert.Equal("0/0", cup.txt_ballCount.text);
    }

    [Fact]
    public void PerfectEnoughOrTooFew()
    {
        Play.Start();
        // Three cases: a full cup is perfect, exactly the need still rotates the cup with another
        // text, one short shows the fail panel; 1.1 seconds lets the check finish.
        Play.Cup(0).i_ballCount = Play.Cup(0).i_ballMax;
        Play.Cup(0).bl_check = true;
        Play.Do("wait 1.1");
        Assert.True(scr_Player.perfect && Play.Cup(0).bl_rotate);
        Assert.Equal("完美", Play.Text("obj_perfectText"));

        Play.Start();
        Play.Cup(0).i_ballCount = Play.Cup(0).i_ballNeed;
        Play.Cup(0).bl_check = true;
        Play.Do("wait 1.1");
        Assert.True(!scr_Player.perfect && Play.Cup(0).bl_rotate);
        Assert.Contains(Play.Text("obj_perfectText"), scr_Game.s_textother);

        Play.Start();
        Play.Cup(0).i_ballCount = Play.Cup(0).i_ballNeed - 1;
        Play.Cup(0).bl_check = true;
        Play.Do("wait 1.1");
        Assert.False(Play.Cup(0).bl_rotate);
        Assert.True(Play.Shown("obj_fail"));
    }

    [Fact]
    public void DifficultyStaysWithinZeroToTen()
    {
        // The speed is 50 plus the difficulty held to 0–10: 15 gives 60, -3 gives 50, 4 gives 54.
        foreach (var (difficulty, speed) in new[] { (15, 60f), (-3, 50f), (4, 54f) })
        {
            Play.Start();
            scr_Perm.difficulty = difficulty;
            Play.Do("wait 0.3");
            Scr_Fade.SetScene(0);
            Play.Do("wait 0.5");
            Assert.Equal(speed, scr_Player.playerSpeed);
        }
    }

    [Fact]
    public void InterstitialEveryThirdLevel()
    {
        // Lost: the next level's number decides; two interstitials come with the loss itself (End's
        // and the fail panel's).
        foreach (var (level, ad, count) in new[] { (2, false, 3), (1, false, 2), (2, true, 2) })
        {
            // Each tuple is level, whether the fail panel's ad button is clicked, and the expected
            // interstitial count; clicking it at level 2 lowers the count from 3 to 2.
            Play.Start(Save(level));
            Play.Lose();
            if (ad)
                Play.Do("click failureAdButton");
            Play.Game.GameRestart();
            Assert.Equal(count, Play.Count("interstitial ad"));
        }
        // Won: the level already raised decides.
        foreach (var (level, count) in new[] { (3, 1), (4, 0) })
        {
            Play.Start();
            // Setting the won flag and level directly skips playing: level 3 shows one
            // interstitial, level 4 none.
            scr_Game.won = true;
            scr_Perm.i_level = level;
            Play.Game.GameRestart();
            Assert.Equal(count, Play.Count("interstitial ad"));
        }
    }

    [Fact]
    public void MapCostsAndMax()
    {
        // 1100 covers all five buys, 25 + 100 + 3 × 300 = 1025, leaving the 75 the save must hold
        // with index 5 and max set.
        Play.Start("{\"i_money\":1100}");
        Play.Do("wait 0.5", "click ClickMap", "wait 0.5");
        foreach (string cost in new[] { "25", "100", "300", "300", "300" })
        {
            Assert.Equal(cost, Play.Text("txt_cost"));
            Play.Do("click but_Buy");
        }
        Assert.Equal("max", Play.Text("txt_cost"));
        Assert.False(Play.Find("but_Buy").GetComponent<Button>().interactable);
        Assert.True(Play.Shown("Piece5"));
        Assert.Contains("\"i_money\":75,\"index\":5,\"max\":true", Play.Saved);
    }

    [Fact]
    public void ShopPagesWrapBothWays()
    {
        Play.Start();
        // Left from the first page wraps to skin4, priced 750; Right from there wraps back to
        // skin1, offered for selection.
        Play.Do("wait 0.5", "click ClickShop", "click Left");
        Assert.Equal("skin4", Play.Text("txt_name"));
        Assert.Equal("750", Play.Find("BuyOrSelect(Clone)").transform.GetChild(0).GetComponent<Text>().text);
        Play.Do("click Right");
        Assert.Equal("skin1", Play.Text("txt_name"));
        Assert.Equal("选择", Play.Find("BuyOrSelect(Clone)").transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void RatePromptAtRequestCounts()
    {
        Play.Start();
        Play.Do("wait 0.5");
        // showRate is called eleven times; a prompt is refused while i < 10, so it appears at 4, 7
        // and 10 and the last one is left open for Yes.
        var shown = Enumerable.Range(0, 11).Where(i =>
        {
            ReviewScreen.instance.showRate();
            bool prompt = Play.Shown("comment");
            Play.Do(prompt && i < 10 ? "click No" : "wait 0");
            return prompt;
        }).ToList();
        Assert.Equal(new[] { 4, 7, 10 }, shown);
        // Refused twice, then taken: rated once.
        Play.Do("click Yes");
        Assert.Equal((1, 200), (Play.Count("store rating"), scr_Perm.i_gems));

        Play.Start();
        // With the remote flag off, five requests bring no prompt.
        NativeBridge.remote["isShowRate"] = false;
        Play.Do("wait 0.5");
        for (int i = 0; i < 5; i++)
            ReviewScreen.instance.showRate();
        Assert.False(Play.Shown("comment"));
    }

    [Fact]
    public void GemsCountUpOnePerTick()
    {
        Play.Start();
        Play.Lose();
        Play.Do("click failureAdButton", "wait 0.5");
        Assert.Equal(50, scr_Perm.i_gems);
        // The shown count lags the stored 50 and reaches it only after more waiting.
        Assert.InRange(int.Parse(Play.Text("txt_myCrystal")), 9, 11);
        Play.Do("wait 2.1");
        Assert.Equal("50", Play.Text("txt_myCrystal"));
    }

    [Fact]
    public void SaveWithNoSkinsKeepsDefaults()
    {
        Play.Start(Save(3));
        // A save with only a level keeps the default skin list of skin 0.
        Assert.Equal(new[] { 0 }, scr_Shop.skins);
        Assert.Equal(3, scr_Perm.i_level);
    }

    [Fact]
    public void LevelBarPositions()
    {
        // Marks sit 40 apart around zero, at -20·(n−1) + 40·k; img_last goes 60 past the last
        // mark, e.g. level 2 puts it at 40 + 60 = 100, and its label names the next level or, at
        // level 4, other text.
        foreach (var (level, xs, next) in new[] { (0, new[] { -20f, 20f }, "2"), (2, new[] { -40f, 0, 40f }, "4"), (4, new[] { -60f, -20f, 20f, 60f }, "下一沙滩") })
        {
            Play.Start(Save(level));
            Assert.Equal(xs, scr_LevelBar.img_levelS.Select(i => i.transform.localPosition.x));
            Transform last = Play.Find("img_last").transform;
            Assert.Equal(xs.Last() + 20 + 40, last.localPosition.x);
            Assert.Equal(next, last.GetChild(0).GetComponent<Text>().text);
        }
    }
}
