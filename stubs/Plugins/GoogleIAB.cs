// Stand-in for the Google in-app billing plug-in. Billing is supported, no product is owned and
// every purchase is answered unpaid; only a test's own call (SetNextPurchasePaid) makes the next
// purchase succeed. Answers arrive as events in a later frame, raised by GoogleIABManager, the
// component on the billing object that the host creates.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string packageName;
	public string productId;
	public string orderId;
	public string purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	private static bool s_isNextPaid;

	/// <summary>Test only: the next purchase is answered paid.</summary>
	public static void SetNextPurchasePaid() { s_isNextPaid = true; }

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB init");
		GoogleIABManager.Post(GoogleIABManager.AnswerSupported);
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB queryInventory " + string.Join(",", skus));
		GoogleIABManager.Post(() => GoogleIABManager.AnswerInventory(skus));
	}

	public static void purchaseProduct(string sku)
	{
		bool isPaid = s_isNextPaid;
		s_isNextPaid = false;
		Debug.Log("GoogleIAB purchaseProduct " + sku + (isPaid ? " paid" : " unpaid"));
		GoogleIABManager.Post(() => GoogleIABManager.AnswerPurchase(sku, isPaid));
	}
}

public class GoogleIABManager : PluginAnswers<GoogleIABManager>
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	// No one here cancels a purchase, so this is never raised.
	public static event Action<string> purchaseCancelledEvent;

	internal static void AnswerSupported()
	{
		if (billingSupportedEvent != null)
		{
			billingSupportedEvent();
		}
	}

	// No product is owned.
	internal static void AnswerInventory(string[] skus)
	{
		if (queryInventorySucceededEvent != null)
		{
			List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
			{
				skuInfos.Add(new GoogleSkuInfo { productId = sku });
			}
			queryInventorySucceededEvent(new List<GooglePurchase>(), skuInfos);
		}
	}

	internal static void AnswerPurchase(string sku, bool isPaid)
	{
		if (isPaid && purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(new GooglePurchase { productId = sku, orderId = "ORDER_" + DateTime.Now.Ticks, purchaseState = "Purchased" });
		}
		else if (!isPaid && purchaseFailedEvent != null)
		{
			purchaseFailedEvent("Purchase was not paid");
		}
	}
}
