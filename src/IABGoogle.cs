/*
 * Static entry points for Google Play billing. Awake initializes the plugin and at once queries
 * the inventory for six cash-shop SKUs. purchase starts a buy, consumeProduct consumes a product
 * id, and checkBill replays a saved bill JSON to Popup_Cash. Results come back through
 * GoogleIABEventListener, which calls requestRemainPurchase and checkBill again.
 */
using UnityEngine;

public class IABGoogle : MonoBehaviour
{
	private static string pId = null;
	private static string dPayload = null;

	public static bool toPurchase;

	private void Awake ()
	{
		Debug.Log ( "IABGoogle Awake" );
		init ();
	}

	private void Start ()
	{
	}

	private void Update ()
	{

	}

	public static void init ()
	{
		string publicKey = "your public key from the Android developer portal here";
		publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

		GoogleIAB.init( publicKey );

		requestRemainPurchase ();
	}

	public static void purchase( string itemId, string developerPayload )
	{
		pId = itemId;
		dPayload = developerPayload;
		Debug.Log ("IABGoogle purchase :"+itemId+"," + developerPayload);
		GoogleIAB.purchaseProduct( itemId, developerPayload );
	}
	public static void purchaseReal(bool bNext){

	}

	public static void requestRemainPurchase ()
	{
		// The SKU ids are read from Popup_Cash.dic under keys 900000 to 900005; no query is made
		// until that table exists.
		if( Popup_Cash.dic != null )
		{
			string[] skus = new string[] {
				Popup_Cash.dic [900000],
				Popup_Cash.dic [900001],
				Popup_Cash.dic [900002],
				Popup_Cash.dic [900003],
				Popup_Cash.dic [900004],
				Popup_Cash.dic [900005],
			};
			GoogleIAB.queryInventory( skus );
		}
	}

	public static void checkBill (){
		string strCheck = Popup_Cash.isSavedBillCheck();
		if( strCheck != null ){
			Popup_Cash.InAppResult ( Popup_Cash.getSavedBillJson(strCheck) );
		}


	}

	public static void consumeProduct ( string pname )
	{
		Debug.Log("consumeProduct: start");
		if( pname != null)
		{
			Debug.Log("consumeProduct:"+pname);
			GoogleIAB.consumeProduct(pname);
		} else {
			Debug.Log("consumeProduct:Popup_Cash null");
		}
	}
	/// <summary>
	/// Wraps a name in double quotes for hand-built JSON, so Result becomes "Result"; any quotes
	/// inside the name are not escaped.
	/// </summary>
	public static string jf ( string fieldName )
	{
		return "\"" + fieldName + "\"";
	}
}
