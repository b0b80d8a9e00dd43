/*
 * Builds a horizontal row of stage markers for the current level and labels the bar's end caps
 * with level numbers. Start calls LevelUI first. LevelUI instantiates one marker per
 * scr_Perm.i_stages, centered on the parent, places img_first and img_last just outside the row,
 * and publishes the markers in the static img_levelS. ChangeStageColor works through that static
 * array, so it can only run after a bar has been built, and it acts on the most recently built
 * bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.Commom;

public class scr_LevelBar : MonoBehaviour {

    public Image img_first, img_last;
    public GameObject pref_levelImg;
    /// <summary>
    /// Markers in left-to-right order; img_levelS is the static copy that ChangeStageColor reads.
    /// </summary>
    private Image[] img_level;
    public static Image[] img_levelS;
    
    
    void LevelUI() {

        img_level = new Image[scr_Perm.i_stages];

        float leveldistance = 40;

        // Both branches center the row on x = 0 with 40 units between markers. With 4 stages, i =
        // 2 and first x = -80 + 20 = -60, giving -60, -20, 20, 60. With 3 stages, first x = -40,
        // giving -40, 0, 40.
        if (scr_Perm.i_stages % 2 == 0) {
            int i = scr_Perm.i_stages / 2;
            float firstX = -leveldistance * i;
            firstX += leveldistance / 2;
            for (int k = 0; k < scr_Perm.i_stages; k++) {
                GameObject obj = Instantiate(pref_levelImg);
                Transform tr = obj.transform;
                img_level[k] = obj.GetComponent<Image>();
                tr.SetParent(transform, false);
                tr.localPosition = new Vector3(firstX + leveldistance * k, 0, 0);
            }
        } else {
            int i = scr_Perm.i_stages / 2;
            float firstX = -leveldistance * i;
            for (int k = 0; k < scr_Perm.i_stages; k++) {
                GameObject obj = Instantiate(pref_levelImg);
                Transform tr = obj.transform;
                img_level[k] = obj.GetComponent<Image>();
                tr.SetParent(transform, false);
                tr.localPosition = new Vector3(firstX + leveldistance * k, 0, 0);
            }
        }

        img_last.transform.SetParent(transform, false);
        // The right cap sits half a spacing past the last marker plus half its own width, so its
        // left edge lies 20 units right of that marker; the left cap is placed by the same rule
        // mirrored.
        float res = img_level[img_level.Length -1].transform.localPosition.x + (leveldistance / 2) + (img_last.GetComponent<RectTransform>().sizeDelta.x / 2);
        img_last.transform.localPosition = new Vector3(res, 0, 0);

        img_first.transform.SetParent(transform, false);
        res = img_level[0].transform.localPosition.x - (leveldistance / 2) - (img_first.GetComponent<RectTransform>().sizeDelta.x / 2);
        img_first.transform.localPosition = new Vector3(res, 0, 0);
        img_levelS = img_level;
    }

    void Start() {
        LevelUI();

        // On every fifth level (i_level 4, 9, 14, ...) the right cap shows a fixed label instead
        // of a number; otherwise it shows i_level + 2, the next level in one-based numbering.
        if ((scr_Perm.i_level + 1) % 5 == 0 && scr_Perm.i_level !=0) {
            img_last.transform.GetChild(0).GetComponent<Text>().text = "下一沙滩";
            img_last.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "下一沙滩";
        } else { 
            img_last.transform.GetChild(0).GetComponent<Text>().text = (scr_Perm.i_level + 2) +"";
            img_last.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (scr_Perm.i_level + 2) + "";
        }

        img_first.transform.GetChild(0).GetComponent<Text>().text = (scr_Perm.i_level + 1) + "";
        img_first.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (scr_Perm.i_level + 1) + "";
    }

    public static void ChangeStageColor()
    {
        // stageNow is one-based here: stage 1 activates the first child of marker 0.
        img_levelS[scr_Game.stageNow - 1].transform.GetChild(0).gameObject.SetActive(true);
    }
}
