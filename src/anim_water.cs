/*
 * Bobs an object between its start pose and one raised by (0.1, 0.25, 0.1) and widened by 0.05 in
 * x and z, both captured in Start. Direction flips only once position and scale have both arrived.
 * Position covers about 0.29 at 0.5 a second, about 0.57 s, but scale covers about 0.071 at 0.025
 * a second, about 2.8 s, so scale sets the period and position waits at each end.
 */
using UnityEngine;

public class anim_water : MonoBehaviour
{
	private void Start()
	{
		this.tr = base.transform;
		this.v3_posDef = this.tr.position;
		this.v3_scaleDef = this.tr.localScale;
		this.v3_pos = this.v3_posDef + new Vector3(0.1f, 0.25f, 0.1f);
		this.v3_scale = this.v3_scaleDef + new Vector3(0.05f, 0f, 0.05f);
	}

	private void Update()
	{
		if (this.up)
		{
			this.tr.position = Vector3.MoveTowards(this.tr.position, this.v3_pos, Time.deltaTime * 0.5f);
			this.tr.localScale = Vector3.MoveTowards(this.tr.localScale, this.v3_scale, Time.deltaTime * 0.025f);
			if (this.tr.position == this.v3_pos && this.tr.localScale == this.v3_scale)
			{
				this.up = false;
				return;
			}
		}
		else
		{
			this.tr.position = Vector3.MoveTowards(this.tr.position, this.v3_posDef, Time.deltaTime * 0.5f);
			this.tr.localScale = Vector3.MoveTowards(this.tr.localScale, this.v3_scaleDef, Time.deltaTime * 0.025f);
			if (this.tr.position == this.v3_posDef && this.tr.localScale == this.v3_scaleDef)
			{
				this.up = true;
			}
		}
	}

	private Transform tr;

	private Vector3 v3_posDef;

	private Vector3 v3_pos;

	private Vector3 v3_scaleDef;

	private Vector3 v3_scale;

	private Vector3 v3_eu = new Vector3(0f, 0f, -0.5f);

	private bool up = true;
}
