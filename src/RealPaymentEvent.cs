/*
 * Payment event: transaction id, price as a float, product name and currency text.
 */
using UnityEngine;

public class RealPaymentEvent : AnalyticEvent
{
    public string TransactionID;
    public float Price;
    public string ProductName;
    public string Currency;

    public RealPaymentEvent()
		: base()
	{
        Name = "real_payment";
	}
}
