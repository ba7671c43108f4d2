// Stand-in for the Unibill billing plugin (Unibiller, PurchasableItem, UnibillState). Billing is not
// rebuilt: the inventory comes from Resources/unibillInventory.json, and nothing is ever paid.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id;
	public string name;
	public string localizedTitle;
	public string localizedPriceString;
	public string isoCurrencySymbol;
	public decimal priceInLocalCurrency;
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseComplete;

	static PurchasableItem[] items = new PurchasableItem[0];
	static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

	static Unibiller()
	{
		Engine.Reset += () => {
			onBillerReady = null; onTransactionsRestored = null; onPurchaseCancelled = null;
			onPurchaseFailed = null; onPurchaseComplete = null;
			items = new PurchasableItem[0];
			purchases.Clear();
		};
	}

	public static PurchasableItem[] AllPurchasableItems { get { return items; } }

	/// <summary>
	/// Reads the inventory, a list of {id, title, price, currency, amount}, then reports ready.
	/// </summary>
	public static void Initialise(List<PurchasableItem> runtimeItems)
	{
		TextAsset inventory = (TextAsset)Resources.Load("unibillInventory.json");
		if (inventory == null)
		{
			if (onBillerReady != null) onBillerReady(UnibillState.CRITICAL_ERROR);
			return;
		}
		List<PurchasableItem> loaded = new List<PurchasableItem>();
		foreach (JsonElement e in JsonDocument.Parse(inventory.text).RootElement.EnumerateArray())
		{
			PurchasableItem item = new PurchasableItem();
			item.Id = e.GetProperty("id").GetString();
			item.name = item.localizedTitle = e.GetProperty("title").GetString();
			item.localizedPriceString = e.GetProperty("price").GetString();
			item.isoCurrencySymbol = e.GetProperty("currency").GetString();
			item.priceInLocalCurrency = e.GetProperty("amount").GetDecimal();
			loaded.Add(item);
		}
		items = loaded.ToArray();
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	/// <summary>No store takes payment here, so every purchase fails.</summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		Debug.Log("Unibill: purchase of " + item.Id + " failed: no store");
		if (onPurchaseFailed != null) onPurchaseFailed(item);
	}

	/// <summary>Only for a test: records a completed purchase as a store would.</summary>
	public static void CompletePurchaseForTest(PurchasableItem item)
	{
		int count;
		purchases.TryGetValue(item.Id, out count);
		purchases[item.Id] = count + 1;
		if (onPurchaseComplete != null) onPurchaseComplete(item);
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return purchases.TryGetValue(item.Id, out count) ? count : 0;
	}

	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}
}
