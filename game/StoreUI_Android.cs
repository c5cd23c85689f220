/*
 * Sells peanut packs through Google Play in-app billing and credits the player when a purchase
 * succeeds. PurchaseClick checks connectivity, stores the chosen product id and queries the
 * inventory; the query handlers then start the purchase, and the success event maps the returned
 * id to an index into peanuts. Handlers are attached in OnEnable and removed in OnDisable, so
 * results arriving while the object is disabled are not handled here.
 */
using UnityEngine;
using System.Collections.Generic;



public class StoreUI_Android : MonoBehaviour
{	
	private string[] productIdentifiers;
	private string product;
    public static StoreUI_Android InApp_Instance;

	// for dialogbox
	public ConfirmationDialogueBoxManager ConfirmationDialogueBoxManagerCS;

	/// <summary>
	/// Amounts per pack, in the same order as productIdentifiers: index 0 grants 5000.
	/// </summary>
	public static int[] peanuts = {5000,15000,25000} ;

	private string key;

	public exSpriteFont LoadingText;

	void Awake(){
		InApp_Instance= GetComponent<StoreUI_Android>();
	}
	// Use this for initialization

	void Start () {

		key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		GoogleIAB.init(key);
		productIdentifiers = new string[] {"com.solranex.tucotuco.basketofpeanut","com.solranex.tucotuco.bigbagofbasket","com.solranex.tucotuco.peanutsbonanza"};
		
	}
	
	void OnEnable()
	{
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSuccessful;
		GoogleIABManager.purchaseFailedEvent += purchaseFailed;
	}
	
	
	void OnDisable()
	{
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSuccessful;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailed;		
	}
	
	/// <summary>
	/// When the inventory lists purchases, each entry triggers a consume and a new purchase of the
	/// selected product, then the method returns; with an empty list it buys the product once.
	/// </summary>
	private void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) {
		bool doublePurchase = false;
		for (int i=0; i<purchases.Count; i++) {
			GoogleIAB.consumeProduct(product);
			GoogleIAB.purchaseProduct(product);
			doublePurchase = true;
		}
		if(doublePurchase == true) return;
		GoogleIAB.purchaseProduct(product);
		Debug.Log("Inside Other Purchase : " + product);
	}
	
	/// <summary>
	/// A failed query still goes on to buy the selected product.
	/// </summary>
	private void QueryInventoryFailedEvent( string error ) {
		Debug.Log(	"queryInventoryFailedEvent: " + error);
		GoogleIAB.purchaseProduct(product);
	}
	
	private void purchaseFailed( string error,int response) {
		ConfirmationDialogueBoxManagerCS.EnableScreen (new string[]{"Purchase","Failed..!!"}, new int[]{4}, false);
	}
	
	
	private void purchaseSuccessful( GooglePurchase purchase ) {
		PurchaseSuccess(purchase.productId);
	}



	/// <summary>
	/// An id matching none of the three products grants nothing.
	/// </summary>
	public void PurchaseSuccess (string transaction){
		if (transaction == productIdentifiers[0]) {
			updatePeanut(0);
			
		} else if (transaction == productIdentifiers[1]) {
			updatePeanut(1);
			
		}else if (transaction == productIdentifiers[2]) {
			updatePeanut(2);
		}
	}


	public void PurchaseClick(int productId){
		if(!NetworkManagerCS.IsInternetConnection()){
			ConfirmationDialogueBoxManagerCS.EnableScreen (new string[]{"Oppss! No Internet ", "Connection ..!!"}, new int[]{4}, false);
			return;
		}
		// productId must be 0, 1 or 2; it is stored for the query handlers to use.
		product=productIdentifiers[productId];
		GoogleIAB.queryInventory(productIdentifiers);
	}

	private void updatePeanut (int a){
		PeanutsManager.addPeanuts (peanuts[a]);
		ConfirmationDialogueBoxManagerCS.EnableScreen (new string[]{peanuts[a]+" Peanuts"," Purchased .!! "}, new int[]{4}, false);
	}
}
