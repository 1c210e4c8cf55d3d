// Stand-in for Unity IAP (UnityEngine.Purchasing), the store: it initialises at once with a local price for each
// product it is given and declines every purchase unless a test sets StoreStandIn.AcceptNextPurchase.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
	public static class StoreStandIn
	{
		/// <summary>When set, the next purchase is accepted (ProcessPurchase); the flag then clears.</summary>
		public static bool AcceptNextPurchase;
	}

	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { NoProductsAvailable }

	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IPurchasingModule { }

	public interface IExtensionProvider { }

	public class StandardPurchasingModule : IPurchasingModule, IExtensionProvider
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// The product type is dropped, so the definition keeps only its id, while Unity IAP's
			// ProductDefinition also keeps its type.
			products.Add(new ProductDefinition { id = id });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }

		public Product WithID(string id)
		{
			return System.Array.Find(all, p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string product_id);
	}

	internal class StoreController : IStoreController
	{
		internal IStoreListener listener;

		public ProductCollection products { get; internal set; }

		public void InitiatePurchase(string product_id)
		{
			Product product = products.WithID(product_id);
			bool accept = StoreStandIn.AcceptNextPurchase;
			StoreStandIn.AcceptNextPurchase = false;
			Debug.Log("Store: purchase of " + product_id + (accept ? " accepted" : " declined"));
			// The result of ProcessPurchase is ignored here; in Unity IAP a Pending result keeps
			// the purchase open until it is confirmed.
			if (accept) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}

	public static class UnityPurchasing
	{
		// Each product gets a local price: 0.99, 1.99, ... in the order they were added.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> all = new List<Product>();
			foreach (ProductDefinition d in builder.products)
			{
				decimal price = all.Count + 0.99m;
				all.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = "$" + price.ToString(CultureInfo.InvariantCulture) } });
			}
			Debug.Log("Store: initialised with " + all.Count + " products");
			StoreController controller = new StoreController { listener = listener, products = new ProductCollection { all = all.ToArray() } };
			listener.OnInitialized(controller, StandardPurchasingModule.Instance());
		}
	}
}
