// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that lists the catalogue's products and declines payment unless a test lets it pay.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class WinRT
	{
		public const string Name = "WinRTStore";
	}

	/// <summary>Store-specific product ids, keyed by store name.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				byStore[store] = id;
			}
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return byStore.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		/// <summary>
		/// Test-only switch: when a test sets it, InitiatePurchase issues a receipt instead of
		/// declining the payment. Nothing in the game or host sets it.
		/// </summary>
		public static bool TestPaysPurchases;

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }
		public ProductType type { get; private set; }
	}

	/// <summary>This local store prices every product like a test store does: 0.01 USD.</summary>
	public class ProductMetadata
	{
		internal ProductMetadata(string isoCurrencyCode, decimal localizedPrice)
		{
			this.isoCurrencyCode = isoCurrencyCode;
			this.localizedPrice = localizedPrice;
		}

		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>Null until this store issues a receipt for a paid purchase.</summary>
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		private readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

		internal void Add(Product product)
		{
			byId[product.definition.id] = product;
		}

		/// <summary>Null for an id the store does not list.</summary>
		public Product WithID(string id)
		{
			Product product;
			return id != null && byId.TryGetValue(id, out product) ? product : null;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

		private ConfigurationBuilder()
		{
		}

		/// <summary>
		/// The modules are ignored, unlike Unity IAP, where they choose the store, and every
		/// builder starts with an empty catalogue.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The store ids are ignored, so every store sees the catalogue id, and a repeated id
			// replaces its earlier definition.
			Products.RemoveAll(p => p.id == id);
			Products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Lists the builder's products and answers the listener at once: OnInitialized, or
		/// OnInitializeFailed(NoProductsAvailable) when the catalogue is empty.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.Products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new LocalStore(listener);
			foreach (ProductDefinition definition in builder.Products)
			{
				store.products.Add(new Product(definition, LocalStore.Price()));
			}
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>The store behind the controller; it keeps the receipts it issued for the validator.</summary>
	internal class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		private static readonly object gate = new object();
		private static readonly Dictionary<string, IssuedReceipt> issued = new Dictionary<string, IssuedReceipt>();
		private readonly IStoreListener listener;
		private readonly ProductCollection productCollection = new ProductCollection();

		internal LocalStore(IStoreListener listener)
		{
			this.listener = listener;
		}

		public ProductCollection products
		{
			get { return productCollection; }
		}

		internal static ProductMetadata Price()
		{
			return new ProductMetadata("USD", 0.01m);
		}

		internal static IssuedReceipt FindIssued(string receipt)
		{
			lock (gate)
			{
				IssuedReceipt found;
				return receipt != null && issued.TryGetValue(receipt, out found) ? found : null;
			}
		}

		public void InitiatePurchase(string productId)
		{
			Product product = productCollection.WithID(productId);
			if (product == null)
			{
				var unknown = new Product(new ProductDefinition(productId, ProductType.Consumable), Price());
				listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			// The listener hears back within this call, unlike Unity IAP, whose store answers only
			// after its purchase flow.
			if (!StandardPurchasingModule.TestPaysPurchases)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			string transactionId = Guid.NewGuid().ToString("N");
			// Payload holds the escaped product id rather than the store's own receipt data, which
			// is what Unity IAP puts there.
			string receipt = "{\"Store\":\"LocalStore\",\"TransactionID\":\"" + transactionId
				+ "\",\"Payload\":\"" + productId.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";
			lock (gate)
			{
				issued[receipt] = new IssuedReceipt(transactionId);
			}
			product.receipt = receipt;
			product.transactionID = transactionId;
			// The returned Pending or Complete is ignored, unlike Unity IAP, which keeps a Pending
			// purchase open until it is confirmed; this controller has no way to confirm one.
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		/// <summary>This store keeps no purchases to restore, so the answer is false.</summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}

	internal class IssuedReceipt : Security.IPurchaseReceipt
	{
		internal IssuedReceipt(string transactionID)
		{
			this.transactionID = transactionID;
		}

		public string transactionID { get; private set; }
	}
}
