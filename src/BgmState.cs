/*
 * Keeps a sound button's sprite in step with the saved scr_Perm.bl_setSound flag. Awake caches the
 * Image before Start and OnEnable read it. ClickBgm flips the flag, enables or disables both the
 * persistent background AudioSource and scr_Sounds.aud to match, swaps the sprite and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgmState : MonoBehaviour
{
	private void Awake()
	{
		this.image = base.transform.GetComponent<Image>();
	}

	private void Start()
	{
		if (scr_Perm.bl_setSound)
		{
			this.image.sprite = this.onSprite;
			return;
		}
		this.image.sprite = this.offSprite;
	}

	private void OnEnable()
	{
		if (scr_Perm.bl_setSound)
		{
			this.image.sprite = this.onSprite;
			return;
		}
		this.image.sprite = this.offSprite;
	}

	public void ClickBgm()
	{
		scr_Perm.bl_setSound = !scr_Perm.bl_setSound;
		if (scr_Perm.bl_setSound)
		{
			SceneChangeDontDestroy.Instance.bg.enabled = true;
			scr_Sounds.aud.enabled = true;
			this.image.sprite = this.onSprite;
		}
		else
		{
			SceneChangeDontDestroy.Instance.bg.enabled = false;
			scr_Sounds.aud.enabled = false;
			this.image.sprite = this.offSprite;
		}
		scr_Perm.Save();
	}

	public Sprite onSprite;

	private static GameObject bg;

	public Sprite offSprite;

	private Image image;
}
