/*
 * Pops an object in on each enable: its scale drops to zero, grows to 1.2 and settles to 1.
 * MoveTowards limits the travel of the whole vector, so the growth covers 1.2 * √3 ≈ 2.08 at 7.5 a
 * second, about 0.28 s, and the settle takes about 0.09 s.
 */
using UnityEngine;

public class anim_Popup : MonoBehaviour
{
	private void Awake()
	{
		this.tr = base.transform;
	}

	private void OnEnable()
	{
		base.transform.localScale = Vector3.zero;
		this.up = true;
	}

	private void Update()
	{
		if (this.up)
		{
			base.transform.localScale = Vector3.MoveTowards(this.tr.localScale, Vector3.one * 1.2f, Time.deltaTime * 7.5f);
			if (base.transform.localScale == Vector3.one * 1.2f)
			{
				this.up = false;
				this.down = true;
			}
		}
		if (this.down)
		{
			base.transform.localScale = Vector3.MoveTowards(this.tr.localScale, Vector3.one, Time.deltaTime * 3.75f);
			if (base.transform.localScale == Vector3.one)
			{
				this.down = false;
			}
		}
	}

	private Transform tr;

	private bool up;

	private bool down;
}
