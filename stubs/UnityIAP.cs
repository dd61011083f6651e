// Stand-in for Unity IAP (billing, plain): initializes with the configured products; every purchase
// answers unpaid (OnPurchaseFailed). Only a test's own call (internal PayForTest) may make it pay.
// Receipt validation always refuses, and the generated tangles hold no key. No store console is asked, so
// product prices stay unknown.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension {
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider {
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class ProductDefinition {
		public string id { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class ProductMetadata {
		public decimal localizedPrice { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
		public string localizedTitle { get; internal set; }
	}

	public class Product {
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		/// <summary>
		/// Fixed at true in this stub; in Unity IAP it follows what the store reports for the
		/// product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
	}

	public class ProductCollection {
		public Product[] all { get; internal set; }
		public Product WithID(string pId) { return all.FirstOrDefault(p => p.definition.id == pId); }
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder {
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule pModule) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string pId, ProductType pType) {
			products.Add(new ProductDefinition { id = pId, type = pType });
			return this;
		}
	}

	public static class UnityPurchasing {
		private static IStoreListener listener;
		private static Store store;

		public static void Initialize(IStoreListener pListener, ConfigurationBuilder pBuilder) {
			listener = pListener;
			store = new Store();
			store.products = new ProductCollection {
				all = pBuilder.products.Select(d => new Product {
					definition = d,
					metadata = new ProductMetadata { localizedTitle = d.id }
				}).ToArray()
			};
			// The listener hears OnInitialized before Initialize returns; Unity IAP calls back
			// later, once the store has answered, and may call OnInitializeFailed instead.
			pListener.OnInitialized(store, new Extensions());
		}

		/// <summary>Tests only: the store takes payment for the product and hands it to the listener.</summary>
		internal static PurchaseProcessingResult PayForTest(string pProductId) {
			Product product = store.products.WithID(pProductId) ?? new Product {
				definition = new ProductDefinition { id = pProductId },
				metadata = new ProductMetadata { localizedTitle = pProductId }
			};
			product.receipt = "{\"Store\":\"test\",\"TransactionID\":\"" + Guid.NewGuid() + "\"}";
			return listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}

		private class Store : IStoreController {
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product pProduct) {
				Debug.Log("IAP: " + pProduct.definition.id + " not paid");
				// The failure reaches the listener inside this call; Unity IAP reports the outcome
				// later, after the store's purchase flow.
				listener.OnPurchaseFailed(pProduct, PurchaseFailureReason.PaymentDeclined);
			}
		}

		private class Extensions : IExtensionProvider, IAppleExtensions {
			public T GetExtension<T>() where T : IStoreExtension { return (T)(IStoreExtension)this; }

			public void RestoreTransactions(Action<bool> pCallback) {
				Debug.Log("IAP: nothing to restore");
				// Calls back false at once; Unity IAP calls back only after asking the store.
				pCallback(false);
			}
		}
	}
}

namespace UnityEngine.Purchasing.Security {
	public interface IPurchaseReceipt { string productID { get; } }
	public class GooglePlayReceipt : IPurchaseReceipt { public string productID { get; internal set; } }
	public class AppleInAppPurchaseReceipt : IPurchaseReceipt { public string productID { get; internal set; } }
	public class IAPSecurityException : Exception { public IAPSecurityException(string pMessage) : base(pMessage) { } }

	public class CrossPlatformValidator {
		public CrossPlatformValidator(byte[] pGoogleKey, byte[] pAppleRoot, string pBundleId) { }

		/// <summary>Receipts can't be checked here: every receipt is refused.</summary>
		public IPurchaseReceipt[] Validate(string pReceipt) {
			throw new IAPSecurityException("Receipt validation is not available");
		}
	}

	/// <summary>Generated per project by the receipt obfuscator; here it holds no key.</summary>
	public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
	public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }
}
