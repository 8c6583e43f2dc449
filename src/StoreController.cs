using System;
using UnityEngine;
using UnityEngine.Events;
using VoxelBusters.NativePlugins;

/// <summary>
/// In-app purchases through the billing plug-in. The products are the plug-in's settings
/// (NPSettings.Billing.Products): entry n - 1 is the character of page n, and the no-ads product is
/// told apart by its identifier. Controller holds the first instance only.
/// </summary>
public class StoreController : MonoBehaviour
{
	public static StoreController Controller;

	/// <summary>
	/// Raised after every purchase, true only when it was paid; the loading panels wait on it.
	/// </summary>
	public event UnityAction<bool> OnDidCompleteTransaction;
	/// <summary>
	/// Raised after every restore, whatever it found.
	/// </summary>
	public event UnityAction OnDidCompleteRestorePurchases;

	private const string noAdsProductId = "noads";

	#region Configuration

	void Awake()
	{
		if (Controller == null) {
			Controller = this;
		}
	}

	void OnEnable()
	{
		Billing.DidFinishProductPurchaseEvent += OnDidFinishProductPurchase;
		Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
	}

	void OnDisable()
	{
		Billing.DidFinishProductPurchaseEvent -= OnDidFinishProductPurchase;
		Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
	}

	#endregion

	#region Products

	public void BuyNoAds()
	{
		BuyItem (Array.Find (NPSettings.Billing.Products, p => p.ProductIdentifier == noAdsProductId));
	}

	public void BuyItem(BillingProduct product)
	{
		NPBinding.Billing.BuyProduct (product);
	}

	/// <summary>
	/// The product that unlocks this character, or null when it has none.
	/// </summary>
	public BillingProduct GetProductBuddy(int character)
	{
		BillingProduct[] products = NPSettings.Billing.Products;
		int index = character - 1;

		if (index < 0 || index >= products.Length || products [index].ProductIdentifier == noAdsProductId) {
			return null;
		}
		return products [index];
	}

	public void RestorePurchases()
	{
		NPBinding.Billing.RestorePurchases ();
	}

	#endregion

	#region Transactions

	/// <summary>
	/// Gives what the product holds: no ads, or its character. Unknown products give nothing.
	/// </summary>
	private void Deliver(string productId)
	{
		if (productId == noAdsProductId) {
			GameController.Controller.UserRemoveAds ();
			return;
		}

		int index = Array.FindIndex (NPSettings.Billing.Products, p => p.ProductIdentifier == productId);
		if (index >= 0) {
			PlayerInfoController.Controller.UnlockCharacter (index + 1);
		}
	}

	private void OnDidFinishProductPurchase(BillingTransaction transaction)
	{
		bool completed = transaction.TransactionState == eBillingTransactionState.PURCHASED;

		if (completed) {
			Deliver (transaction.ProductIdentifier);
		}

		if (OnDidCompleteTransaction != null) {
			OnDidCompleteTransaction (completed);
		}
	}

	private void OnDidFinishRestoringPurchases(BillingTransaction[] transactions, string error)
	{
		if (transactions != null) {
			foreach (BillingTransaction transaction in transactions) {
				if (transaction.TransactionState == eBillingTransactionState.RESTORED || transaction.TransactionState == eBillingTransactionState.PURCHASED) {
					Deliver (transaction.ProductIdentifier);
				}
			}
		}

		if (OnDidCompleteRestorePurchases != null) {
			OnDidCompleteRestorePurchases ();
		}
	}

	#endregion
}
