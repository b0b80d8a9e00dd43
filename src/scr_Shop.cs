/*
 * Builds a paged skin shop. For every skin prefab it creates a display model and a buy/select
 * button under the shop panel, plus a hidden copy on the player, and shows only the current page.
 * Owned skin indices and the equipped index are static, so they outlive this component;
 * scr_Perm.Save runs after every buy or select attempt. ChangeSkinSelection pages through skins
 * with wraparound, and ChangeValues relabels the visible button. BuyOrSelect either equips an
 * owned skin and closes the shop, or spends gems to unlock and equip one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class scr_Shop : MonoBehaviour
{
    /// <summary>
    /// Every locked skin costs the same 750 gems; the purchase check and the price label both read
    /// this value.
    /// </summary>
    private int cost = 750;
    public GameObject[] pref_skins;
    public GameObject pref_shopButton;
    public Transform tr_parent;
    public GameObject obj_shopCam;
    public GameObject obj_otherCanvas;
    /// <summary>
    /// These three arrays run in parallel and are indexed by skin index, matching pref_skins.
    /// </summary>
    GameObject[] shopSkins;
    GameObject[] shopButton;
    GameObject[] skinsImPlayer;
    [Space(16)]
    public Transform tr_player;
    /// <summary>
    /// Indices of owned skins, shared across instances; BuyOrSelect adds an index only when it is
    /// not already present.
    /// </summary>
    public static List<int> skins = new List<int>();
    /// <summary>
    /// Equipped skin index; it must be below pref_skins.Length, or BuildShop throws.
    /// </summary>
    public static int i_selectedSkin = 0;
    /// <summary>
    /// The page being viewed, which can differ from the equipped skin until the player selects it.
    /// </summary>
    int i_selectedPage;
    public Text txt_name;
    public Sprite spr_select;
    public Sprite spr_buy;


    void Start()
    {
        // Skin 0 is always treated as owned, so the first skin is free.
        bool ownsFirstSkin = false;
        foreach(int s in skins)
        {
            if (s == 0)
            {
                ownsFirstSkin = true;
                break;
            }
        }

        if (!ownsFirstSkin)
        {
            skins.Add(0);
        }
        // Unity calls OnEnable before Start, so the arrays are built only here; the first flag
        // makes that earlier OnEnable return early.
        BuildShop();
        // Hides the shop panel after building it; each later reactivation runs OnEnable, which
        // resets the page.
        transform.parent.gameObject.SetActive(false);
    }

    void BuildShop()
    {
        shopSkins = new GameObject[pref_skins.Length];
        skinsImPlayer = new GameObject[pref_skins.Length];
        shopButton = new GameObject[pref_skins.Length];
        for (int i = 0; i < pref_skins.Length; i++)
        {
            shopSkins[i] = Instantiate(pref_skins[i]);
            shopSkins[i].transform.localEulerAngles = new Vector3(45, 180, 0);
            shopSkins[i].transform.localScale = new Vector3(40, 26.666667f, 40);
            shopSkins[i].transform.localPosition = new Vector3(0, 0, -40);
            // SetParent with false keeps the local rotation, scale and position just set, now
            // relative to tr_parent.
            shopSkins[i].transform.SetParent(tr_parent, false);
            shopSkins[i].SetActive(false);


            shopButton[i] = Instantiate(pref_shopButton);
            shopButton[i].transform.SetParent(tr_parent, false);
            shopButton[i].transform.localPosition = new Vector3(0, -240, 0);
            shopButton[i].SetActive(false);
            Button button = shopButton[i].GetComponent<Button>();
            // A per-iteration copy, so each listener captures its own index instead of the loop
            // variable's final value.
            int index = i;
            button.onClick.AddListener(delegate { BuyOrSelect(index, button.gameObject); });

            skinsImPlayer[i] = Instantiate(pref_skins[i]);
            skinsImPlayer[i].transform.SetParent(tr_player, false);
            skinsImPlayer[i].transform.localPosition = new Vector3(0,0,0);
            skinsImPlayer[i].transform.localEulerAngles = new Vector3(0, -180, 0);
            skinsImPlayer[i].transform.localScale = new Vector3(1, 1, 1);
            skinsImPlayer[i].SetActive(false);
        }
        // Skips showing a page when there are no skin prefabs.
        if (shopSkins.Length != 0)
        {
            shopSkins[i_selectedSkin].SetActive(true);
            shopButton[i_selectedSkin].SetActive(true);
            skinsImPlayer[i_selectedSkin].SetActive(true);
        }
        i_selectedPage = i_selectedSkin;
        ChangeValues();
    }

    bool Bought(int i)
    {
        foreach(int s in skins)
        {
            if(s == i)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An owned skin swaps the player model and closes the shop (tr_parent's parent), shows the
    /// other canvas and turns off the shop camera. An unowned skin is bought only if gems suffice;
    /// the shop stays open and ChangeValues relabels the button as owned. Without enough gems,
    /// nothing but the label refresh happens.
    /// </summary>
    public void BuyOrSelect(int i, GameObject button)
    {
        if (Bought(i))
        {
            skinsImPlayer[i_selectedSkin].SetActive(false);
            i_selectedSkin = i;
            skinsImPlayer[i_selectedSkin].SetActive(true);
            tr_parent.parent.gameObject.SetActive(false);
            obj_otherCanvas.SetActive(true);
            obj_shopCam.SetActive(false);
            SceneChangeDontDestroy.nowState = SceneChangeDontDestroy.tempState;
        }
        else
        {
            if(scr_Perm.i_gems >= cost)
            {
                scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_unlock);
                skins.Add(i);
                // For example, 900 gems leaves 150 after a purchase.
                scr_Perm.i_gems -= cost;
                skinsImPlayer[i_selectedSkin].SetActive(false);
                i_selectedSkin = i;
                skinsImPlayer[i_selectedSkin].SetActive(true);
                scr_Game.ChangeCoins();
            }
            ChangeValues();
        }
        scr_Perm.Save();
    }

    /// <summary>
    /// Hides the current page, steps, relabels, then shows the new page. With 4 skins, right from 3
    /// wraps to 0 and left from 0 wraps to 3.
    /// </summary>
    public void ChangeSkinSelection(bool right)
    {
        scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_but);
        if (right)
        {
            shopButton[i_selectedPage].SetActive(false);
            shopSkins[i_selectedPage].SetActive(false);

            i_selectedPage = i_selectedPage >= shopSkins.Length - 1 ? 0 : i_selectedPage + 1;
            ChangeValues();

            shopButton[i_selectedPage].SetActive(true);
            shopSkins[i_selectedPage].SetActive(true);
        }
        else
        {
            shopButton[i_selectedPage].SetActive(false);
            shopSkins[i_selectedPage].SetActive(false);

            i_selectedPage = i_selectedPage > 0 ? i_selectedPage - 1 : shopSkins.Length - 1;
            ChangeValues();

            shopButton[i_selectedPage].SetActive(true);
            shopSkins[i_selectedPage].SetActive(true);
        }
    }

    /// <summary>
    /// Child 0 of the button is its label and child 1 sits beside the price. Owned skins get a
    /// fixed label with child 1 hidden and the label centred at x=0. Locked skins show the cost,
    /// with the label shifted to x=16 to make room for child 1.
    /// </summary>
    void ChangeValues()
    {
        if (Bought(i_selectedPage))
        {
            shopButton[i_selectedPage].transform.GetChild(0).GetComponent<Text>().text = "选择";
            shopButton[i_selectedPage].transform.GetChild(1).gameObject.SetActive(false);
            shopButton[i_selectedPage].transform.GetChild(0).localPosition = new Vector3(0, shopButton[i_selectedPage].transform.GetChild(0).localPosition.y, 0);
            shopButton[i_selectedPage].transform.GetChild(0).GetComponent<Text>().color = Color.white;
            shopButton[i_selectedPage].GetComponent<Image>().sprite = spr_select;
        }
        else
        {
            shopButton[i_selectedPage].transform.GetChild(0).GetComponent<Text>().text = cost.ToString();
            shopButton[i_selectedPage].GetComponent<Image>().sprite = spr_buy;
            if (scr_Perm.i_gems >= cost)
            {
                shopButton[i_selectedPage].transform.GetChild(0).GetComponent<Text>().color = Color.white;
                shopButton[i_selectedPage].transform.GetChild(0).localPosition = new Vector3(16, shopButton[i_selectedPage].transform.GetChild(0).localPosition.y, 0);
                shopButton[i_selectedPage].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                // HSV (0,0,1) is white, the same colour as the affordable branch.
                shopButton[i_selectedPage].transform.GetChild(0).GetComponent<Text>().color = Color.HSVToRGB(0, 0, 1);
                shopButton[i_selectedPage].transform.GetChild(0).localPosition = new Vector3(16, shopButton[i_selectedPage].transform.GetChild(0).localPosition.y, 0);
                shopButton[i_selectedPage].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        // Writes the name to txt_name and to its first child Text; each shop skin must carry a
        // str_name component.
        txt_name.text = shopSkins[i_selectedPage].GetComponent<str_name>().skinName;
        txt_name.transform.GetChild(0).GetComponent<Text>().text = shopSkins[i_selectedPage].GetComponent<str_name>().skinName;
    }

    bool first = false;
    public void OnEnable()
    {
        if (!first)
        {
            first = true;
            return;
        }

        // On each reopen, shows only the equipped skin's model and button and returns the page to
        // it.
        for (int i = 0; i < shopSkins.Length; i++)
        {
            if (i_selectedSkin == i)
            {
                shopSkins[i].SetActive(true);
                shopButton[i].SetActive(true);
            }
            else
            {
                shopSkins[i].SetActive(false);
                shopButton[i].SetActive(false);
            }
        }

        i_selectedPage = i_selectedSkin;
        ChangeValues();
    }
}
