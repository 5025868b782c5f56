// Stand-in for the Unity IAP plug-in (UnityEngine.Purchasing): a billing stand-in with no store behind it.
// Initialize hands the listener a controller holding the builder's products; a purchase answers unpaid
// (OnPurchaseFailed) unless a test's own call has set payAnswer; there is nothing to restore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PurchasingUnavailable }
	public enum InitializationFailureReason { }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class WinRT { public const string Name = "WinRT"; }

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();
		public void Add (string id, params string[] stores) { foreach (string s in stores) ids[s] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator () { return ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator () { return ids.GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
		public ProductType type;
	}
	public class ProductMetadata
	{
		public string localizedPriceString = "";
	}
	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata = new ProductMetadata();
		public bool availableToPurchase = true;
	}
	public class ProductCollection
	{
		internal readonly List<Product> list = new List<Product>();
		public Product WithID (string id) { return list.FirstOrDefault(p => p.definition.id == id); }
	}
	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IPurchasingModule { }
	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();
		/// <summary>
		/// The module argument is ignored; in Unity IAP it selects the store that the products are
		/// set up for.
		/// </summary>
		public static ConfigurationBuilder Instance (IPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct (string id, ProductType type, IDs storeIDs)
		{
			// The Google Play id is used on every platform, falling back to the product id, while
			// Unity IAP uses the id listed for the store in use.
			string storeId = storeIDs.FirstOrDefault(p => p.Key == GooglePlay.Name).Value ?? id;
			products.list.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId, type = type } });
			return this;
		}
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}
	public interface IExtensionProvider
	{
		T GetExtension<T> () where T : IStoreExtension;
	}
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions (Action<bool> callback);
	}

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason reason);
	}

	public static class UnityPurchasing
	{
		/// <summary>Whether the stand-in store takes payment; only a test's own call sets it.</summary>
		public static bool payAnswer;

		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			// The listener is initialized within this call, while Unity IAP answers later, once
			// the store replies, and can call OnInitializeFailed instead.
			listener.OnInitialized(new Controller(listener, builder.products), new Extensions());
		}

		class Controller : IStoreController
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; private set; }
			public Controller (IStoreListener l, ProductCollection p) { listener = l; products = p; }
			public void InitiatePurchase (Product product)
			{
				if (payAnswer) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				else listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
			}
		}

		class Extensions : IExtensionProvider, IAppleExtensions
		{
			public T GetExtension<T> () where T : IStoreExtension { return (T)(object)this; }
			public void RestoreTransactions (Action<bool> callback) { callback(true); }
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt { }
}
