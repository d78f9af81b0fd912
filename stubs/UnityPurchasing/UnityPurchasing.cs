// Stands in for Unity IAP (UnityEngine.Purchasing): initialising the store with a catalogue through
// a listener, and the store controller that starts purchases. The store answers unpaid: a purchase
// fails with PaymentDeclined unless a test has called StoreStandIn.CompleteNextPurchase, which makes
// the next one (before the store initialises again) go through with a receipt. Callbacks come at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }

	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IPurchasingModule { }

	public interface IExtensionProvider { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return s_Instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			m_Products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public class ProductCollection
	{
		readonly Product[] m_Products;

		internal ProductCollection(IEnumerable<Product> products) { m_Products = products.ToArray(); }

		public Product[] all { get { return m_Products; } }

		public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; private set; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreStandIn.s_PayNext = false;
			var controller = new StandInStoreController(listener, builder.m_Products.Select(d => new Product(d)));
			Debug.Log("[IAP] Store initialised with " + controller.products.all.Length + " products");
			listener.OnInitialized(controller, new StandInExtensionProvider());
		}
	}

	/// The calls a test makes on the store stand-in.
	public static class StoreStandIn
	{
		internal static bool s_PayNext;
		internal static int s_Transactions;

		/// The next purchase of this start is paid and completes; every other one fails unpaid.
		public static void CompleteNextPurchase() { s_PayNext = true; }
	}

	internal sealed class StandInExtensionProvider : IExtensionProvider { }

	internal sealed class StandInStoreController : IStoreController
	{
		readonly IStoreListener m_Listener;

		internal StandInStoreController(IStoreListener listener, IEnumerable<Product> products)
		{
			m_Listener = listener;
			this.products = new ProductCollection(products);
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			if (!StoreStandIn.s_PayNext)
			{
				Debug.Log("[IAP] Purchase of " + product.definition.id + " declined: unpaid");
				m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			StoreStandIn.s_PayNext = false;
			product.transactionID = "STAND-IN." + (++StoreStandIn.s_Transactions).ToString("D4");
			product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
			Debug.Log("[IAP] Purchase of " + product.definition.id + " paid: " + product.transactionID);
			m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
