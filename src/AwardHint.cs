/*
 * Shows the Text on this object when ShowAwardHint is called and hides it again two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardHint : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ShowAwardHint()
	{
		base.transform.GetComponent<Text>().enabled = true;
		base.Invoke("Hide", 2f);
	}

	private void Hide()
	{
		base.transform.GetComponent<Text>().enabled = false;
	}
}
