/*
 * Shrinks a UI element to 75% on pointer down, then restores it and invokes methods on pointer up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class anim_button : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
{
	private void Start()
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		base.transform.localScale = Vector3.one * 0.75f;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		base.transform.localScale = Vector3.one;
		// Pointer up goes to the object that got pointer down, so this fires even on release off
		// the button.
		this.methods.Invoke();
	}

	public UnityEvent methods;
}
