/*
 * Bridges the billing plug-in's events to the game while enabled: OnEnable subscribes five
 * handlers to static events and OnDisable removes the same five. Support and inventory answers go
 * to CXMLManager, while purchase outcomes go to a UIMain looked up by name when each event
 * arrives.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The billing plug-in's listener, on the object LoadingManager keeps for billing: hands each
/// answer to CXMLManager, and each purchase answer to UIMain of the scene loaded then.
/// </summary>
public class InAppBillingListener : MonoBehaviour
{
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.purchaseCancelledEvent += purchaseCancelledEvent;
	}

	/// <summary>
	/// Without these removals the static events would keep calling this component after it is
	/// disabled.
	/// </summary>
	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.purchaseCancelledEvent -= purchaseCancelledEvent;
	}

	void billingSupportedEvent()
	{
		CXMLManager.SetBillingEnable(true, string.Empty);
	}

	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// Each owned purchase is recorded before the success report, so an empty list still ends
		// in a success call.
		foreach (GooglePurchase purchase in purchases)
		{
			CXMLManager.SetQueryInventory(purchase.packageName, purchase.productId);
		}
		CXMLManager.ResultQueryInventory(true, string.Empty);
	}

	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		// UIMain is looked up anew for each answer rather than kept, so it reaches the one in the
		// scene loaded at that moment.
		GameObject.Find("UIMain").GetComponent<UIMain>().purchaseSucceededEvent(purchase.productId, purchase.orderId, purchase.purchaseState);
	}

	void purchaseFailedEvent(string strError)
	{
		GameObject.Find("UIMain").GetComponent<UIMain>().purchaseFailEvent(strError);
	}

	void purchaseCancelledEvent(string strError)
	{
		GameObject.Find("UIMain").GetComponent<UIMain>().purchaseCancelEvent(strError);
	}
}
