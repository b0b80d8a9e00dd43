/*
 * On screens whose aspect, floored to one decimal, is 0.5 or less, scales the camera offset by
 * (720 / width) * (height / 1280).
 */
using UnityEngine;

public class scr_Camera : MonoBehaviour
{
	private void Start()
	{
		if (Mathf.Floor(Camera.main.aspect * 10f) / 10f <= Mathf.Floor(5.625f) / 10f)
		{
			base.transform.localPosition *= 720f / Screen.width * Screen.height / 1280f;
		}
	}
}
