/*
 * Tints the panel's Image a pastel at 75% alpha on enable and, while win is set, cycles its hue
 * each frame. On enable a coroutine reveals DelayBtns after 1.4 seconds. OnDisable hides them
 * again, so every showing repeats the delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class anim_Panel : MonoBehaviour
{
	private void OnEnable()
	{
		this.image = base.GetComponent<Image>();
		// hue is kept between enables, so the tint resumes from the last cycled colour.
		this.color = Color.HSVToRGB(this.hue / 360f, 0.5f, 1f);
		this.color.a = 0.75f;
		this.image.color = this.color;
		base.StartCoroutine(this.DelayShowBtn());
	}

	private void OnDisable()
	{
		for (int i = 0; i < this.DelayBtns.Length; i++)
		{
			this.DelayBtns[i].gameObject.SetActive(false);
		}
	}

	private void LateUpdate()
	{
		if (this.win)
		{
			// At 30 degrees a second the whole wheel takes 12 seconds; the wrap resets to 0 and
			// drops any overshoot past 360.
			this.hue += Time.deltaTime * 30f;
			if (this.hue >= 360f)
			{
				this.hue = 0f;
			}
			this.color = Color.HSVToRGB(this.hue / 360f, 0.5f, 1f);
			this.color.a = 0.75f;
			this.image.color = this.color;
		}
	}

	/// <summary>
	/// Waits 1.4 seconds in total, shows the DelayBtns, then rechecks state and activity, since
	/// either may have changed during the wait.
	/// </summary>
	private IEnumerator DelayShowBtn()
	{
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(0.4f);
		foreach (Button button in this.DelayBtns)
		{
			button.gameObject.SetActive(true);
		}
		if (SceneChangeDontDestroy.nowState == StateType.Ready && base.gameObject.activeInHierarchy && !scr_Game.is_Audit_)
		{
			Assets.Scripts.Commom.AndroidUtil.showPauseAd(false, 0f);
		}
		yield break;
	}

	public bool win;

	private float hue;

	private Color color;

	private Image image;

	public Button[] DelayBtns;
}
