/*
 * Runs an upgrade shop with a fixed price ladder; its progress is the static index, which scr_Perm
 * saves and loads. Check derives the price from index, shows the first index entries of
 * allobjects, and enables buying only when gems cover the price. Buy spends the gems, advances
 * index, refreshes through Check and saves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class scr_Map : MonoBehaviour {

    public GameObject[] allobjects;
    public static bool max;
    public static int index;
    int i_cost;
    public Text txt_cost;
    public Text txt_gemsOut;
    public Text txt_gems;
    public Button but_Buy;
	void Start () {
        Check();
    }

    void Check() {
        // Prices: index 0 costs 25, index 1 costs 100, and any higher index costs 300.
        if (index == 0) {
            i_cost = 25;
        } else if (index == 1) {
            i_cost = 100;
        } else  {
            i_cost = 300;
        }

        for (int i = 0; i < allobjects.Length; i++) {
            if (i < index) {
                allobjects[i].gameObject.SetActive(true);
            } else {
                allobjects[i].gameObject.SetActive(false);
            }
        }

        txt_gemsOut.text = scr_Perm.i_gems + "";
        txt_gems.text = scr_Perm.i_gems + "";
        if (scr_Perm.i_gems >= i_cost) {
            but_Buy.interactable = true;
            txt_cost.color = Color.white;
        } else {
            but_Buy.interactable = false;
            txt_cost.color = Color.gray;
        }
        // Once index equals the number of objects, all of them are shown and the button is forced
        // off with a max label, overriding the affordability result above; max is also written to
        // the save.
        if (index != allobjects.Length) {
            txt_cost.text = i_cost + "";
            
        } else {
            max = true;
            txt_cost.text = "max";
            txt_cost.color = Color.white;
            but_Buy.interactable = false;
        }
    }

    public void Buy() {
        scr_Perm.i_gems -= i_cost;
        index++;
        Check();
        scr_Perm.Save();
    }

    public void Back() {
        Scr_Fade.SetScene(0);
        SceneChangeDontDestroy.nowState = SceneChangeDontDestroy.tempState;
    }
}
