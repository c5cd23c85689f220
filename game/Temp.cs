/*
 * When the object has an Animator, places it at height 0, fires the "trig" trigger, then disables
 * the Animator after one second so the animation stops where it is.
 */
using UnityEngine;
using System.Collections;

public class Temp : MonoBehaviour
{
	Ray ray;
	RaycastHit raycasthit;
	Animator anim;
	// Use this for initialization
	void Start ()
	{
		if(gameObject.GetComponent<Animator>() == null)return;
		
		anim = gameObject.GetComponent<Animator>();
		gameObject.transform.position = new Vector3(transform.position.x,0,transform.position.z);
		anim.enabled = true;
		anim.SetTrigger("trig");
		StartCoroutine(stopcrateAnimation());
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	IEnumerator stopcrateAnimation()
	{
		yield return new WaitForSeconds(1f);
		anim.enabled = false;
	}
}
