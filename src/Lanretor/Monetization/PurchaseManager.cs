/*
 * Sells products through Unity IAP: on awake, each id in productIds is registered as a consumable
 * and the store is initialized with this object as its listener. Purchase needs the controller
 * that OnInitialized stores; until then, or for an unknown id, PurchaseFailed is raised at once
 * with a null product. The store then answers through ProcessPurchase, which completes only
 * products with a receipt, or through OnPurchaseFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using Lanretor.Util;

namespace Lanretor.Monetization
{
	/// <summary>
	/// Sells the store's products through Unity IAP. Every product is a consumable: the game keeps
	/// what was bought in its own save data. A purchase completes only with a receipt; anything else
	/// is reported as failed.
	/// </summary>
	public class PurchaseManager : SingletonBehaviour<PurchaseManager>, IStoreListener
	{
		/// <summary>
		/// The store ids of the products on sale.
		/// </summary>
		public List<string> productIds = new List<string>();

		/// <summary>
		/// Stays null until OnInitialized, including after a failed initialization.
		/// </summary>
		private IStoreController _storeController;

		public event Action<PurchaseManager, Product, ValidationResult> PurchaseCompleted;
		public event Action<PurchaseManager, Product, PurchaseFailureReason> PurchaseFailed;

		protected override void SingleAwake()
		{
			base.SingleAwake();

			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			// Ids added to productIds after awake are never registered.
			foreach (string productId in productIds)
			{
				builder.AddProduct(productId, ProductType.Consumable);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		public void Purchase(string productId)
		{
			if (_storeController == null)
			{
				Print("The store is not initialized");
				RaisePurchaseFailed(null, PurchaseFailureReason.PurchasingUnavailable);
				return;
			}

			Product product = _storeController.products.WithID(productId);
			if (product == null)
			{
				Print("Unknown product: " + productId);
				RaisePurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
				return;
			}

			_storeController.InitiatePurchase(product);
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_storeController = controller;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Print("The store failed to initialize: " + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			Product product = e.purchasedProduct;
			ValidationResult result = Validate(product);
			if (result == ValidationResult.Valid)
			{
				if (PurchaseCompleted != null)
				{
					PurchaseCompleted(this, product, result);
				}
			}
			else
			{
				Print("Invalid receipt for " + product.definition.id);
				RaisePurchaseFailed(product, PurchaseFailureReason.SignatureInvalid);
			}
			// Complete is returned even when the receipt is missing, so the store treats the
			// purchase as finished in both cases.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			RaisePurchaseFailed(product, reason);
		}

		private ValidationResult Validate(Product product)
		{
			// Only the presence of a receipt decides the result.
			return product.hasReceipt ? ValidationResult.Valid : ValidationResult.Invalid;
		}

		private void RaisePurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			if (PurchaseFailed != null)
			{
				PurchaseFailed(this, product, reason);
			}
		}
	}
}
