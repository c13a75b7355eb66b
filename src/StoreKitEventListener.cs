/*
 * Holds only the purchase result codes, with the same values as in GoogleIABEventListener, and
 * defines no behavior.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
	public const int SUCCESS = 1;
	public const int SUCCESS_RECEIPTVALIDATIONSUCCESSFUL = 10;
	public const int FAIL_RESTORETRANSACTIONS = -1;
	public const int FAIL_PURCHASECANCELLED = -2;
	public const int FAIL_PURCHASEFAILED = -3;
	public const int FAIL_PRODUCTLISTREQUESTFAILED = -4;
	public const int FAIL_RECEIPTVALIDATIONFAILED = -5;
}
