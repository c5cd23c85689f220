/*
 * Keeps the player's peanut balance in a static int backed by the PlayerPrefs key "Peanuts" and
 * raises PeanutAction after each change so displays can refresh. addPeanuts and subPeanuts reread
 * the stored value before applying their delta, and UnlockNextLevel spends a price only when the
 * balance covers it. Start fires the event once so that subscribers added in Awake show the loaded
 * total.
 */
using UnityEngine;


public class PeanutsManager : MonoBehaviour
{
    public static int totalCollectedPeanuts;
    
    public static PeanutsEvent PeanutAction;
    public delegate void PeanutsEvent();

    void Awake()
    {
        if (!PlayerPrefs.HasKey("Peanuts"))
        {
            PlayerPrefs.SetInt("Peanuts", 0);
        }
        totalCollectedPeanuts = PlayerPrefs.GetInt("Peanuts");
    }

    // Use this for initialization
    void Start ()
    {
        if (PeanutAction!= null)
            PeanutAction();
	}

    public static void addPeanuts(int s)
    {
        totalCollectedPeanuts = PlayerPrefs.GetInt("Peanuts");
        totalCollectedPeanuts += s;
        PlayerPrefs.SetInt("Peanuts", totalCollectedPeanuts);
        if (PeanutAction != null)
            PeanutAction();
    }

    public static void subPeanuts(int s)
    {
        totalCollectedPeanuts = PlayerPrefs.GetInt("Peanuts");
        // There is no floor here; subtracting more than the balance stores a negative total.
        totalCollectedPeanuts -= s;
        PlayerPrefs.SetInt("Peanuts", totalCollectedPeanuts);
        if (PeanutAction != null)
            PeanutAction();
    }

    public static bool UnlockNextLevel(int Need_peanuts_To_unlock_NextLevel)
    {
        // E.g. 1500 peanuts with a price of 2000 returns false and changes nothing, while 2500
        // leaves 500.
        if (totalCollectedPeanuts - Need_peanuts_To_unlock_NextLevel < 0)
            return false;
        totalCollectedPeanuts -= Need_peanuts_To_unlock_NextLevel;
        PlayerPrefs.SetInt("Peanuts", totalCollectedPeanuts);
        PeanutAction();
        return true;
    }
   
}
