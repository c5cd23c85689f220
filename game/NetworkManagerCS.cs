using UnityEngine;

public class NetworkManagerCS : MonoBehaviour
{
	public static bool IsInternetConnection()
	{
		bool isInternetConnection = false;

		// This only reports a route to the network, not that any server actually answers.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			isInternetConnection = true;
		}
		
		return isInternetConnection;
		
	}
	
}
