/*
 * Applies the same 0.5 aspect test, making the CanvasScaler match width on narrow screens and
 * height on all others.
 */
using UnityEngine;
using UnityEngine.UI;

public class scr_Canvas : MonoBehaviour
{
	private void Start()
	{
		CanvasScaler scaler = base.gameObject.GetComponent<CanvasScaler>();
		if (Mathf.Floor(Camera.main.aspect * 10f) / 10f <= Mathf.Floor(5.625f) / 10f)
		{
			scaler.matchWidthOrHeight = 0f;
			return;
		}
		scaler.matchWidthOrHeight = 1f;
	}
}
