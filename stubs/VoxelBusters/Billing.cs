// Stands in for the native-plug-ins' billing (VoxelBusters.NativePlugins) and its product
// settings. Nothing is paid here: a purchase fails and a restore finds nothing, unless a test's own
// call marks a product bought (Billing.SetBoughtForTest).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public static class NPSettings
	{
		public static class Billing
		{
			/// <summary>
			/// The products set up in the plug-in: entry n - 1 unlocks the character of player
			/// page n (characters 1 to 39; 0 is free and 40 to 43 open with stars), then no-ads.
			/// </summary>
			public static BillingProduct[] Products { get; } = Enumerable.Range(1, 39)
				.Select(i => new BillingProduct("character" + i, "$0.99"))
				.Append(new BillingProduct("noads", "$1.99")).ToArray();
		}
	}

	public class BillingProduct
	{
		public string ProductIdentifier { get; }
		public string LocalizedPrice { get; }

		public BillingProduct(string productIdentifier, string localizedPrice)
		{
			ProductIdentifier = productIdentifier;
			LocalizedPrice = localizedPrice;
		}
	}

	public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }

	public class BillingTransaction
	{
		public string ProductIdentifier { get; }
		public eBillingTransactionState TransactionState { get; }

		public BillingTransaction(string productIdentifier, eBillingTransactionState state)
		{
			ProductIdentifier = productIdentifier;
			TransactionState = state;
		}
	}

	public class Billing
	{
		public delegate void BuyProductCompletion(BillingTransaction _transaction);
		public delegate void RestorePurchasesCompletion(BillingTransaction[] _transactions, string _error);

		public static event BuyProductCompletion DidFinishProductPurchaseEvent;
		public static event RestorePurchasesCompletion DidFinishRestoringPurchasesEvent;

		static readonly List<string> bought = new List<string>();

		/// <summary>Marks a product as paid for, as a test's own purchase would.</summary>
		public static void SetBoughtForTest(string productIdentifier)
		{
			if (!bought.Contains(productIdentifier)) bought.Add(productIdentifier);
		}

		/// <summary>Starts fresh: nothing bought.</summary>
		public static void Reset() { bought.Clear(); }

		/// <summary>Answers at once through DidFinishProductPurchaseEvent: PURCHASED or FAILED.</summary>
		public void BuyProduct(BillingProduct _product)
		{
			bool paid = bought.Contains(_product.ProductIdentifier);
			EngineHost.Output("Purchase " + _product.ProductIdentifier + ": " + (paid ? "paid" : "not paid"));
			DidFinishProductPurchaseEvent?.Invoke(new BillingTransaction(_product.ProductIdentifier,
				paid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED));
		}

		/// <summary>Answers at once through DidFinishRestoringPurchasesEvent, one RESTORED a bought product.</summary>
		public void RestorePurchases()
		{
			DidFinishRestoringPurchasesEvent?.Invoke(bought.Select(id => new BillingTransaction(id, eBillingTransactionState.RESTORED)).ToArray(), null);
		}
	}
}
