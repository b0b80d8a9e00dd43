/*
 * Keeps one object alive across scene loads, exposes it through Instance and holds the background
 * AudioSource that other scripts toggle. Each frame it maps Escape onto the static nowState:
 * Gaming returns to scene 0 as Ready, Ready calls the Android exit action, and MyIsland or Shop
 * close and restore tempState.
 */
using System;
using Assets.Scripts.Commom;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangeDontDestroy : MonoBehaviour
{
	public static SceneChangeDontDestroy Instance
	{
		get
		{
			return SceneChangeDontDestroy.instance;
		}
	}

	private void Awake()
	{
		SceneChangeDontDestroy.instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		if (!scr_Game.is_Audit_)
		{
			// The banner is requested after a 4-second delay, and only when scr_Game.is_Audit_ is
			// false.
			base.Invoke("ShowBanner", 4f);
		}
	}

	private void ShowBanner()
	{
		AndroidUtil.ShowBannerAd();
	}

	private void Start()
	{
	}

	private void Update()
	{
		this.EscapeClick();
	}

	private void EscapeClick()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			switch (SceneChangeDontDestroy.nowState)
			{
			case StateType.Gaming:
				SceneChangeDontDestroy.nowState = StateType.Ready;
				scr_Perm.isShowTitle = true;
				Scr_Fade.SetScene(0);
				break;
			case StateType.Ready:
				AndroidUtil.callAndroid(AndroidUtil.ACTION_EXIT_BACK);
				break;
			case StateType.MyIsland:
				Scr_Fade.SetScene(0);
				SceneChangeDontDestroy.nowState = SceneChangeDontDestroy.tempState;
				break;
			// GameObject.Find skips inactive objects, so the shop camera and canvas must be active
			// when Escape arrives here.
			case StateType.Shop:
				GameObject.Find("shopCamera").SetActive(false);
				GameObject.Find("shopCanvas").SetActive(false);
				GameObject.FindGameObjectWithTag("MainCanvas").transform.Find("Canvas").gameObject.SetActive(true);
				SceneChangeDontDestroy.nowState = SceneChangeDontDestroy.tempState;
				break;
			}
			Debug.Log(SceneChangeDontDestroy.nowState);
		}
	}

	private static SceneChangeDontDestroy instance;

	public static StateType nowState = StateType.Ready;

	/// <summary>
	/// Static fields initialise in text order, so this starts as Ready.
	/// </summary>
	public static StateType tempState = SceneChangeDontDestroy.nowState;

	public AudioSource bg;
}
