/*
 * While y or u is held, sets attack variant 0 or 1 on the animator and starts a coroutine that
 * raises Attack, plays the particle system after FX_Delay seconds, then clears Attack after
 * another EndAttack seconds.
 */
using UnityEngine;
using System.Collections;

public class FX_playTest : MonoBehaviour 
{
	public Animator CharAnimator;
	public float FX_Delay;
	public ParticleSystem FXsystem;

	public float EndAttack;


	void Start ()
	{
	}


	void Update ()
	{
		// GetKey is true on every frame the key is held, so a new coroutine starts each of those
		// frames.
		if (Input.GetKey("y"))
		{
			CharAnimator.SetInteger("RandomAttack", 0);
			StartCoroutine(PlayFX());

		}

		if (Input.GetKey("u"))
		{
			CharAnimator.SetInteger("RandomAttack", 1);
			StartCoroutine(PlayFX());
		}



	}

	IEnumerator PlayFX()
	{
		CharAnimator.SetBool("Attack", true);
		yield return new WaitForSeconds(FX_Delay);
		FXsystem.Play ();
		yield return new WaitForSeconds(EndAttack);
		CharAnimator.SetBool ("Attack", false);
	}
}
