/// <summary>
/// Purchase result kinds; the values are the purchase reply types.
/// </summary>
public enum PROTOCOL
{
	BUY_CREDIT_RSLT = 227,	// = PK_BUY_ITEM
	BUY_CAL_RSLT = 243,		// = PK_BUY_ITEM_V3
}
