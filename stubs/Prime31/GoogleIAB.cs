// Stand-in for Prime31's Google IAB plugin: GoogleIAB (the calls into the Play store). Takes no payment.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	public const string UNPAID = "unpaid: the store stand-in takes no payment";

	public static void init(string publicKey)
	{
		Debug.Log("[IAB] init");
		GoogleIABManager.RaiseBillingSupported();
	}

	// The store has nothing owned: every inventory is empty.
	public static void queryInventory(string[] skus)
	{
		Debug.Log("[IAB] queryInventory " + (skus == null ? 0 : skus.Length) + " skus");
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
	}

	// A purchase never goes through: it always ends unpaid.
	public static void purchaseProduct(string sku, string developerPayload)
	{
		Debug.Log("[IAB] purchaseProduct " + sku);
		GoogleIABManager.RaisePurchaseFailed(UNPAID);
	}

	// Nothing was bought, so there is nothing to consume.
	public static void consumeProduct(string sku)
	{
		Debug.Log("[IAB] consumeProduct " + sku);
		GoogleIABManager.RaiseConsumePurchaseFailed("not owned: " + sku);
	}
}
