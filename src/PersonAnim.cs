/*
 * Moves a spawned figure forward at personSpeed while the game has started, its belongSubLevel
 * equals the current stage and it is not captured. Once isFall is set elsewhere, it picks the Fall
 * or Death animator flag at random, then disables itself so this runs only once.
 */
using System;
using UnityEngine;

public class PersonAnim : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (scr_Game.bl_start && this.belongSubLevel == scr_Game.stageNow && !this.wasCaptured)
		{
			base.transform.Translate(Vector3.forward * this.personSpeed * Time.deltaTime);
		}
		if (this.isFall)
		{
			Debug.Log("触发fall动画>>>>>>>>>>");
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				base.transform.GetComponent<Animator>().SetBool("Fall", true);
			}
			else
			{
				base.transform.GetComponent<Animator>().SetBool("Death", true);
			}
			base.enabled = false;
		}
	}

	public float personSpeed = 1f;

	public GameObject particle;

	public bool wasCaptured;

	public bool isFall;

	public int belongSubLevel;
}
