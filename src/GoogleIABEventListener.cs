/*
 * Bridges Google Play billing callbacks from GoogleIABManager into the game's cash-shop flow.
 * OnEnable and OnDisable add and remove the same nine handlers, so the component only reacts while
 * it is enabled. A successful purchase, or an owned item found by an inventory query, is packed
 * into a JSON dictionary and stored through Popup_Cash.setSaveBillJson under its product id. That
 * JSON then reaches Popup_Cash.InAppResult either at once or one second later through checkBill.
 * Failures report a negative result code and start a new inventory query, which leads back into
 * queryInventorySucceededEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
	/// <summary>
	/// Result codes are written as strings into the "Result" field of the JSON passed to
	/// Popup_Cash: non-negative values mean success and negative values mean failure.
	/// </summary>
	public const int SUCCESS = 1;
	public const int SUCCESS_RECEIPTVALIDATIONSUCCESSFUL = 10;
	public const int FAIL_RESTORETRANSACTIONS = -1;
	public const int FAIL_PURCHASECANCELLED = -2;
	public const int FAIL_PURCHASEFAILED = -3;
	public const int FAIL_PRODUCTLISTREQUESTFAILED = -4;
	public const int FAIL_RECEIPTVALIDATIONFAILED = -5;

	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	/// <summary>
	/// GoogleIABManager's events are static and are reached through the type name, so every handler
	/// added in OnEnable must be removed here, or the events would keep calling into a disabled or
	/// destroyed component.
	/// </summary>
	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}

	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}

	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		// If either list is null or empty, nothing is saved, but checkBill is still scheduled
		// below.
		if( purchases != null && purchases.Count > 0 && skus != null && skus.Count > 0 )
		{
			foreach( GooglePurchase gp in purchases)
			{
				// Only the first purchase in the Purchased state is saved; the break stops the
				// loop there, so any other owned items are left for a later query.
				if( gp != null && (gp.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) )
				{
						var dict = new Dictionary<string, object>();
						dict["Result"] = SUCCESS + "";
						// The whole purchase object is stored as SignedData, so its JSON form is
						// decided by the serializer.
						dict["SignedData"] = gp;
						dict["Signature"] = gp.signature;
						dict["Pname"] = gp.productId;
						dict["payload"] = gp.developerPayload;
						string jsonString = RMiniJSON.Json.Serialize(dict);
						Popup_Cash.setSaveBillJson(gp.productId, jsonString);
						break;
				}
			}
		}
		// Unity's Invoke calls the method by name on this component after one second; checkBill
		// replays any saved bill to Popup_Cash.
		Invoke("checkBill",1);
	}

	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error  );
	}


	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}


	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		if( purchase != null )
		{
			var dict = new Dictionary<string, object>();
			dict["Result"] = SUCCESS + "";
			dict["SignedData"] = purchase;
			dict["Signature"] = purchase.signature;
			dict["Pname"] = purchase.productId;
			dict["payload"] = purchase.developerPayload;
			string jsonString = RMiniJSON.Json.Serialize(dict);
			// Saved under the product id before InAppResult is called, so the same JSON is also
			// available to IABGoogle.checkBill later.
			Popup_Cash.setSaveBillJson(purchase.productId, jsonString);
			Popup_Cash.InAppResult(jsonString);
		}
	}

	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error  );
		string err = get_JsonString ( FAIL_PURCHASEFAILED, null );
		var dict = new Dictionary<string, object>();
		// Only the failure code is passed on; the error text goes to the log alone.
		dict["Result"] = FAIL_PURCHASEFAILED + "";
		string jsonString = RMiniJSON.Json.Serialize(dict);
		Popup_Cash.InAppResult(jsonString);
		requestInventory();
	}


	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}

	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
		// Queries the inventory again after one second, so a purchase that was not consumed can
		// come back through queryInventorySucceededEvent.
		Invoke("requestInventory",1);
	}

	void requestInventory(){
		IABGoogle.requestRemainPurchase();
	}
	void checkBill(){
		IABGoogle.checkBill();
	}

	/// <summary>
	/// Builds result JSON for a code. For SUCCESS the text is assembled by hand, so receipt must
	/// already be JSON member text. For example, type 1 with receipt "k":2 gives
	/// {"Result":"1","k":2}. The success-validated code and all failure codes go through the
	/// serializer with only a Result field. Any other code returns an empty string.
	/// </summary>
	public string get_JsonString ( int type, string receipt )
	{
		string str = string.Empty;
		switch ( type )
		{
		case SUCCESS :
			str += "{";
			str += string.Format( "{0}:{1},", IABGoogle.jf("Result" ),IABGoogle.jf(string.Empty+type) );
			str += receipt;
			str += "}";
			break;
		case SUCCESS_RECEIPTVALIDATIONSUCCESSFUL :
			var dictv = new Dictionary<string, object>();
			dictv["Result"] = type +"";
			return RMiniJSON.Json.Serialize(dictv);
		case FAIL_RESTORETRANSACTIONS :
		case FAIL_PURCHASECANCELLED :
		case FAIL_PURCHASEFAILED :
		case FAIL_PRODUCTLISTREQUESTFAILED :
		case FAIL_RECEIPTVALIDATIONFAILED :
			var dictf = new Dictionary<string, object>();
			dictf["Result"] = type +"";
			return RMiniJSON.Json.Serialize(dictf);
		}
		return str;
	}
}
