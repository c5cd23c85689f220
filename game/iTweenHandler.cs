/*
 * Start and Update are empty. TweenedUpdate logs each received value and writes it into the
 * material colour's alpha.
 */
using UnityEngine;

public class iTweenHandler : MonoBehaviour 
{


	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void TweenedUpdate(float val)
   {						
		Debug.Log(gameObject.name + " " + val);
      Color newColor = renderer.material.color;    
      newColor.a = val;
      renderer.material.color = newColor;  
   }
}
