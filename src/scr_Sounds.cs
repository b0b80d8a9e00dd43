/*
 * Gives the game's audio static access so any script can play sounds without a reference. Awake
 * picks up this object's AudioSource and the background source from
 * SceneChangeDontDestroy.Instance. Start copies the clips set in the Inspector into static fields,
 * so those statics stay null until this Start has run.
 */
using UnityEngine;

public class scr_Sounds : MonoBehaviour
{
    public static AudioSource aud;
    public static AudioSource aud2;
    public AudioClip ac_boom_;
    public AudioClip ac_winBack_;
    public AudioClip ac_but_;
    public AudioClip ac_win_;
    public AudioClip ac_nextStage_;
    public AudioClip ac_getCoin;
    public AudioClip ac_coin_3;
    public AudioClip ac_unlock_;
    public AudioClip ac_perfect_;
    public AudioClip ac_sizeUp_;
    public AudioClip ac_remove_;
    public AudioClip ac_bg_;
    public AudioClip ac_failed_;
    public AudioClip ac_enemy_;
    public AudioClip ac_triggleCup_;

    public static AudioClip ac_but;
    public static AudioClip ac_win;
    public static AudioClip ac_nextStage;
    public static AudioClip ac_coin2;
    public static AudioClip ac_GetCoin;
    public static AudioClip ac_coin3;
    public static AudioClip ac_enemy;
    public static AudioClip ac_unlock;
    public static AudioClip ac_perfect;
    public static AudioClip ac_sizeUp;
    public static AudioClip boom;
    public static AudioClip ac_winBack;
    public static AudioClip remove;
    public static AudioClip BGClip;
    public static AudioClip failed;
    public static AudioClip ac_triggleCup;
    /// <summary>
    /// The sources are set in Awake, so other scripts can use aud in their own Start.
    /// </summary>
    private void Awake()
    {
        aud = GetComponent<AudioSource>();
        aud2 = SceneChangeDontDestroy.Instance.bg;
    }

    void Start()
    {
        ac_but = ac_but_;
        ac_win = ac_win_;
        ac_nextStage = ac_nextStage_;
        ac_GetCoin = ac_getCoin;
        ac_coin3 = ac_coin_3;
        ac_unlock = ac_unlock_;
        ac_perfect = ac_perfect_;
        ac_sizeUp = ac_sizeUp_;
        boom = ac_boom_;
        ac_winBack = ac_winBack_;
        remove = ac_remove_;
        BGClip = ac_bg_;
        failed = ac_failed_;
        ac_enemy = ac_enemy_;
        ac_triggleCup = ac_triggleCup_;
    }

    /// <summary>
    /// Button and BuyButton are instance methods, so UI events can call them.
    /// </summary>
    public void Button()
    {
        aud.PlayOneShot(ac_but);
    }

    public void BuyButton()
    {
        aud.PlayOneShot(ac_unlock);
    }
}
