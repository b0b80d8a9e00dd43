/*
 * Spins the object about its local z axis at 12 degrees a second, one turn per 30 s; bl_left picks
 * the negative direction.
 */
using UnityEngine;

public class anim_winshine : MonoBehaviour
{
	private void Start()
	{
		this.tr = base.transform;
	}

	private void Update()
	{
		if (this.bl_left)
		{
			this.tr.localEulerAngles += Vector3.forward * (-1f * Time.deltaTime * 12f);
			return;
		}
		this.tr.localEulerAngles += Vector3.forward * (Time.deltaTime * 12f);
	}

	private Transform tr;

	public bool bl_left;
}
