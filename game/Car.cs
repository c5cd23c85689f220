/*
 * Runs a timer that creates a random one of four scene cars at a fixed point, facing 270 degrees,
 * and destroys it later. Start locates the cars and the game script unless the level is
 * HighWay_Track. Update then counts frame time and spawns one car each time the timer reaches 5
 * seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns a decorative car every 5 seconds while the game has not started, on Forest_Track only.
/// </summary>
public class Car : MonoBehaviour
{
    public GameObject[] car;
    GameObject temp;
    float generate_time;
    public static bool isPlayingCar;

    InGameScriptCS hInGameScriptCS;

    LevelSelection levelSelectionCS;

    // Use this for initialization
    void Start()
    {
        levelSelectionCS = GameObject.Find("Player").GetComponent<LevelSelection>();
        // On HighWay_Track, car, hInGameScriptCS and isPlayingCar are never set.
        if (levelSelectionCS.level == LevelSelection.levelName.HighWay_Track)
        {
            return;
        }
        isPlayingCar = true;
        car = new GameObject[4];
        car[0] = GameObject.Find("cars/Patch_1_cars/Car_1");
        car[1] = GameObject.Find("cars/Patch_1_cars/Car_2");
        car[2] = GameObject.Find("cars/Patch_1_cars/Car_3");
        car[3] = GameObject.Find("cars/Patch_1_cars/Car_4");
        hInGameScriptCS = GetComponent<InGameScriptCS>();
    }

    void Update()
    {
        // This check comes first, so the fields left unset on HighWay_Track are never read there.
        if (levelSelectionCS.level != LevelSelection.levelName.Forest_Track)
            return;

        if (hInGameScriptCS.IsGameStarted())
        {
            return;
        }

        generate_time += Time.deltaTime;
        if (generate_time >= 5)
        {
            // Random.Range with int arguments excludes the upper bound, so indices 0 to 3 cover
            // the four cars.
            temp = Instantiate(car[Random.Range(0, 4)], new Vector3(10, 0,0), Quaternion.Euler(0,270,0)) as GameObject;
            StartCoroutine(Car_Animation());
            generate_time = 0;
        }        
    }

    IEnumerator Car_Animation()
    {
        yield return new WaitForSeconds(3.8f);
        // The car is destroyed after 3.8 seconds, which is before the next spawn at 5 seconds, so
        // temp still refers to this coroutine's car.
        Destroy(temp);
    }
}
