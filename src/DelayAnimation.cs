/*
 * Starts the object's animation fltDelay seconds late by keeping its Animator disabled until the
 * timer runs out.
 */
using UnityEngine;
using System.Collections;

public class DelayAnimation : MonoBehaviour 
{
	public Animator animator;
	public float fltDelay;

	void Start ()
	{
		animator = GetComponent<Animator>();
		animator.enabled = false;
		StartCoroutine(WaitToPlay());
	}

	IEnumerator WaitToPlay ()
	{
		yield return new WaitForSeconds(fltDelay);
		animator.enabled = true;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
