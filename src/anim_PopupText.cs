/*
 * Plays a pop on each enable: scale grows from zero to one, holds, then shrinks to zero, and the
 * object deactivates itself, so enabling it again replays the sequence. bl_up, bl_stay and bl_down
 * are three phases that run in order, one at a time.
 */
using UnityEngine;

public class anim_PopupText : MonoBehaviour
{
	private void Update()
	{
		if (this.bl_up)
		{
			base.transform.localScale = Vector3.MoveTowards(base.transform.localScale, Vector3.one, Time.deltaTime * 2f);
			if (base.transform.localScale == Vector3.one)
			{
				this.bl_stay = true;
				this.bl_up = false;
			}
		}
		if (this.bl_stay)
		{
			this.delta += Time.deltaTime;
			// The hold lasts 1.25 s when bl_bonus is set, otherwise 0.75 s.
			if (this.delta >= (this.bl_bonus ? 1.25f : 0.75f))
			{
				this.bl_down = true;
				this.bl_stay = false;
				this.delta = 0f;
			}
		}
		if (this.bl_down)
		{
			base.transform.localScale = Vector3.MoveTowards(base.transform.localScale, Vector3.zero, Time.deltaTime * 8f);
			if (base.transform.localScale == Vector3.zero)
			{
				this.bl_down = false;
				base.gameObject.SetActive(false);
			}
		}
	}

	private void OnEnable()
	{
		this.bl_up = true;
		base.transform.localScale = Vector3.zero;
	}

	private float delta;

	private bool bl_stay;

	private bool bl_down;

	private bool bl_up;

	public bool bl_bonus;
}
