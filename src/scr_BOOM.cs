/*
 * Drifts an object back and forth along local x and explodes it once when a Player-tagged collider
 * enters its trigger. The explosion plays the particle system, hides the fire object and the mesh
 * renderers, stops the drift and pushes rigidbodies within radius. Disabling the collider keeps
 * the trigger from firing again. If both scr_Perm vibration flags allow it, vibration follows
 * after vibrateDelayTime.
 */
using System;
using Assets.Scripts.Commom;
using UnityEngine;

public class scr_BOOM : MonoBehaviour
{
	private void Start()
	{
		this.tr = base.transform;
		this.v3_right = this.tr.localPosition;
		this.v3_left = this.v3_right;
		// The object oscillates across moveDist, centred on its start position.
		this.v3_left.x = this.v3_left.x - this.moveDist / 2f;
		this.v3_right.x = this.v3_right.x + this.moveDist / 2f;
		// Start direction and a speed in 2..3 are random, so neighbouring objects fall out of
		// step; this replaces the inspector speed.
		this.bl_hin = (UnityEngine.Random.Range(0, 2) == 1);
		this.speed = UnityEngine.Random.Range(2f, 3f);
	}

	private void Update()
	{
		if (this.move)
		{
			if (this.bl_hin)
			{
				// Lerp by speed * deltaTime eases toward the end and never quite reaches it, so
				// the direction flips once within 0.25 of the target.
				this.tr.localPosition = Vector3.Lerp(this.tr.localPosition, this.v3_right, this.speed * Time.deltaTime);
				if (this.tr.localPosition.x >= this.v3_right.x - 0.25f)
				{
					this.bl_hin = false;
					return;
				}
			}
			else
			{
				this.tr.localPosition = Vector3.Lerp(this.tr.localPosition, this.v3_left, this.speed * Time.deltaTime);
				if (this.tr.localPosition.x <= this.v3_left.x + 0.25f)
				{
					this.bl_hin = true;
				}
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			scr_Sounds.aud.PlayOneShot(scr_Sounds.boom);
			if (scr_Perm.bl_vibrate && scr_Perm.bl_setVibrate)
			{
				base.Invoke("Vibrate", this.vibrateDelayTime);
			}
			this.Explode();
		}
	}

	private void Vibrate()
	{
		AndroidUtil.Vibrate(200);
	}

	private void Explode()
	{
		this.ps.Play();
		Collider[] colliders = Physics.OverlapSphere(this.tr.position, this.radius);
		this.obj_fire.SetActive(false);
		for (int i = 0; i < colliders.Length; i++)
		{
			// Colliders on layer 0 are never pushed.
			if (colliders[i].gameObject.layer != 0)
			{
				Rigidbody rb = colliders[i].GetComponent<Rigidbody>();
				if (rb != null)
				{
					// stärke is divided by 1000, so the default of 1 applies a peak force of
					// 0.001.
					rb.AddExplosionForce(this.stärke / 1000f, this.tr.position, this.radius);
				}
			}
		}
		this.move = false;
		base.GetComponent<BoxCollider>().enabled = false;
		MeshRenderer[] renderers = base.GetComponentsInChildren<MeshRenderer>();
		for (int j = 0; j < renderers.Length; j++)
		{
			renderers[j].enabled = false;
		}
		base.GetComponent<MeshRenderer>().enabled = false;
	}

	private Transform tr;

	private Vector3 v3_right;

	private Vector3 v3_left;

	public float radius = 30f;

	public float speed = 2.5f;

	public float moveDist = 5f;

	public float stärke = 1f;

	private bool move = true;

	public float vibrateDelayTime = 0.2f;

	private bool bl_hin;

	public ParticleSystem ps;

	public GameObject obj_fire;
}
