using UnityEngine;

public class Rotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Spins 50 degrees per second around local z.
		this.transform.Rotate(0, 0, 1 * Time.deltaTime * 50);
	}
}
