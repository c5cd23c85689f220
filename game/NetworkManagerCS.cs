/*
 * Reports internet access when Unity finds the device reachable by local network or carrier data.
 */
using UnityEngine;

public class NetworkManagerCS : MonoBehaviour
{
	public static bool IsInternetConnection()
	{
		return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
	}
	
}
