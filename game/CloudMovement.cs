/*
 * Slides the object right at a random per-instance speed and, once x passes -400, snaps it back to
 * x = -570, looping it over a 170-unit stretch.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CloudMovement : MonoBehaviour
{

    private float speed;
    InGameScriptCS hInGameScriptCS;
    public static GameObject GlowObject;
    private Transform GlowObject2;

    void Start()
    {
        speed = UnityEngine.Random.Range(5.0f, 9.0f);
    }

    void Update()
    {
      

        transform.Translate(Vector3.right * (Time.smoothDeltaTime )* speed);
        if(transform.position.x > -400)
        {
            transform.position = new Vector3(-570,transform.position.y,transform.position.z);
        }
    }
}
