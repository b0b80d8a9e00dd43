/*
 * Pulses scale between 1 and 1.05 forever at 0.5 a second, each half taking about 0.05 * √3 / 0.5
 * ≈ 0.17 s; up starts false, so the first phase heads toward 1.
 */
using UnityEngine;

public class anim_taptostart : MonoBehaviour
{
	private void Start()
	{
		this.tr = base.transform;
	}

	private void Update()
	{
		if (this.up)
		{
			this.tr.localScale = Vector3.MoveTowards(this.tr.localScale, Vector3.one * 1.05f, Time.deltaTime * 0.5f);
			if (this.tr.localScale == Vector3.one * 1.05f)
			{
				this.up = false;
			}
		}
		else
		{
			this.tr.localScale = Vector3.MoveTowards(this.tr.localScale, Vector3.one, Time.deltaTime * 0.5f);
			if (this.tr.localScale == Vector3.one)
			{
				this.up = true;
			}
		}
	}

	private Transform tr;

	private bool up;
}
