// Stand-in for the in-app purchase service: every purchase is answered unpaid (canceled) unless a
// test's own call accepts payment.
using System.Collections.Generic;
using UnityEngine;

public interface IGSSInAppPurchases
{
	void PurchaseSuccessful(string id);
	void PurchaseCanceled(string id);
}

public class PELDERIXInAppPurchases : MonoBehaviour
{
	public class Item
	{
		public string ID;
	}

	public Item[] SKUS;

	// Only tests set these; no start, setting or scene does.
	internal static bool acceptPayment;
	internal static readonly List<string> bought = new List<string>();

	public static void PurchaseItem(string id, IGSSInAppPurchases listener)
	{
		if (!acceptPayment)
		{
			listener.PurchaseCanceled(id);
			return;
		}
		bought.Add(id);
		listener.PurchaseSuccessful(id);
	}

	public static void restorePurchases(IGSSInAppPurchases listener)
	{
		foreach (string id in bought.ToArray())
			listener.PurchaseSuccessful(id);
	}
}
