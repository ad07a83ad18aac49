/*
 * Wraps Unity IAP for the game. Init registers every product from ProductsConfig with a
 * ConfigurationBuilder and starts UnityPurchasing, which later calls back into the IStoreListener
 * methods here. Once OnInitialized has stored the controller, BuyProduct resolves a product
 * through the config, records it in sessionProducts and starts the purchase. ProcessPurchase
 * checks the receipt outside the editor, then dispatches success for purchases started this
 * session or a restore signal chosen by platform, while OnPurchaseFailed separates cancels from
 * other failures. RestorePurchases only acts on Apple platforms and reports back through
 * AppleRestoreCallback.
 */
namespace CalsaLio.Purchases.Implementation
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using API;
	using Config;
	using Configs;
	using JetBrains.Annotations;
	using UnityEngine.Purchasing.Security;
	using Signals;
	using Signals.IOS;
	using UnityEngine;
	using UnityEngine.Purchasing;
	using UnityEngine.Purchasing.Extension;

	[UsedImplicitly]
	public class PurchasesModel : IPurchasesModel, IStoreListener
	{
		[Inject]
		private IConfigService config;

		[Inject]
		private OnPurchaseSuccessSignal onPurchaseSuccess;

		[Inject]
		private OnPurchaseFailureSignal onPurchaseFailure;

		[Inject]
		private OnPurchaseCancelSignal onPurchaseCancel;

		[Inject]
		private OnPurchaseInitSignal onPurchaseInit;

		[Inject]
		private OnGPPurchaseRestoreSignal onPurchaseRestore;

		[Inject]
		private OnIOSRestoreCompleteSignal iosRestoreComplete;

		[Inject]
		private OnIOSRestoreFailureSignal iosRestoreFailure;

		/// <summary>
		/// Static, so the controller and extensions are shared by every PurchasesModel instance;
		/// once any instance has been initialized, IsInitialized is true for all of them and Init
		/// returns early.
		/// </summary>
		private static IStoreController storeController;
		private static IExtensionProvider storeExtensionProvider;
		/// <summary>
		/// Snapshot of the controller's products taken in OnInitialized; it stays null until then,
		/// so TryGetProduct and IsProductAvailable find nothing before initialization.
		/// </summary>
		private Product[] loadedProducts;
		private ProductsConfig productsConfig;

		/// <summary>
		/// Products whose purchase was started through BuyProduct; ProcessPurchase uses them to
		/// tell a purchase made now from one delivered as a restore. An entry is removed only when
		/// ProcessPurchase matches its transaction id.
		/// </summary>
		private List<Product> sessionProducts = new List<Product>();

		private bool IsInitialized
		{
			get { return storeController != null && storeExtensionProvider != null; }
		}


		#region Initialize
		public void Init()
		{
			// Returns early only after OnInitialized has stored both the controller and the
			// extensions.
			if (IsInitialized)
				return;

			Debug.Log("[PurchasesModel] Initializing...");

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			// Kept in a field because GetProductInfo reads it for every later lookup; with no
			// config, no products are registered and every lookup returns null.
			productsConfig = config.GetConfig<ProductsConfig>();

			if (productsConfig != null && productsConfig.products != null)
				AddProductsToBuilder(productsConfig.products, builder);

			Debug.Log("[PurchasesModel] Unity purchasing builder initializing...");

			// Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed
			// on this object.
			UnityPurchasing.Initialize(this, builder);
		}

		#endregion


		#region Public API

		public void BuyProduct(ProductIdType productIdType, string productId = "")
		{
			if (IsInitialized)
			{
				// Null if products are not loaded yet, the config has no entry, or no store
				// product matches; an existing but unavailable product is rejected by the check
				// below.
				Product product = TryGetProduct(productIdType, productId);

				if (product != null && product.availableToPurchase)
				{
					Debug.LogFormat("[PurchasesModel] Purchasing product asychronously: '{0}'", product.definition.id);
					// Recorded before the purchase starts so ProcessPurchase can treat this
					// transaction as a fresh purchase rather than a restore.
					sessionProducts.Add(product);

					ProductInfo productInfo = GetProductInfo(productIdType, productId);
					// Listeners hear about the attempt before the store flow begins; the outcome
					// follows as a success, cancel or failure signal.
					onPurchaseInit.Dispatch(productInfo);

					storeController.InitiatePurchase(product);
				}
				else
				{
					Debug.LogWarningFormat(
						"[PurchasesModel] BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase. Product: {0} {1}",
						productIdType, productId);
				}
			}
			else
			{
				Debug.Log("[PurchasesModel] BuyProductID FAIL. Not initialized.");
			}
		}

		public bool IsProductAvailable(ProductIdType productIdType, string productId = "")
		{
			// True only when a loaded product matches the config entry and the store reports it
			// purchasable; always false before initialization.
			Product p = TryGetProduct(productIdType, productId);

			return p != null && p.availableToPurchase;
		}

		public void RestorePurchases()
		{
			if (!IsInitialized)
			{
				Debug.Log("[PurchasesModel] RestorePurchases FAIL. Not initialized.");
				return;
			}

			// If we are running on an Apple device ... 
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXPlayer)
			{
				Debug.Log("[PurchasesModel] RestorePurchases started ...");

				IAppleExtensions apple = storeExtensionProvider.GetExtension<IAppleExtensions>();
				// The callback only reports whether the request succeeded; the restored
				// transactions themselves come in through ProcessPurchase.
				apple.RestoreTransactions(AppleRestoreCallback);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				// No restore call is made on Android; only a warning is logged.
				Debug.LogWarning(
					"[PurchasesModel] RestorePurchases triggered on Android. This in unexpected behaviour since Android platform restores it automatically.");
			}
			else
			{
				Debug.LogWarningFormat("[PurchasesModel] RestorePurchases FAIL. Not supported on this platform. Current = {0}",
					Application.platform);
			}
		}

		#endregion


		#region IStoreListener implementation

		void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("[PurchasesModel] OnInitialized: PASS");
			// Setting both makes IsInitialized true, which enables BuyProduct and
			// RestorePurchases.
			storeController = controller;
			storeExtensionProvider = extensions;

			string itemList = string.Empty;

			foreach (Product p in storeController.products.all)
			{
				itemList += "id: " + p.definition.id + " storeId: " + p.definition.storeSpecificId + "\n";
			}

			// Cached for TryGetProduct; the array is taken once here and not refreshed afterwards.
			loadedProducts = storeController.products.all;

			Debug.Log("[PurchasesModel] products received: \n" + itemList);
		}

		/// <summary>
		/// Only logs; the static controller stays null, so the model remains uninitialized and a
		/// later Init call starts over.
		/// </summary>
		void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.Log("[PurchasesModel] OnInitializeFailed InitializationFailureReason:" + error);
		}

		PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs args)
		{
			// Starts true so that in the editor, where no receipt is checked, every purchase
			// counts as valid.
			bool validPurchase = true;

			// Validate receipt
			if (!Application.isEditor)
			{
				// Checks receipts against the Google Play and Apple tangle data and the app
				// identifier; a receipt that fails the check raises IAPSecurityException, handled
				// below.
				var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

				try
				{
					// On Google Play, result has a single product ID.
					// On Apple stores, receipts contain multiple products.
					IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);

					foreach (IPurchaseReceipt productReceipt in result)
					{
						// The Product identifier in the device Store.
						string productId = productReceipt.productID;

						// The transaction ID from the Store responsible for the purchase.
						string transactionId = productReceipt.transactionID;

						// Any receipt entry whose product id differs from the purchased definition
						// id marks the whole purchase invalid; every mismatching entry is logged.
						if (!productReceipt.productID.Equals(args.purchasedProduct.definition.id))
						{
							validPurchase = false;
							Debug.LogFormat(
								"[PurchasesModel] Invalid transaction or product ID. \n receipt transationID: {0} productID: {1} \nproduct transactionID: {2} productID: {3}",
								transactionId,
								args.purchasedProduct.transactionID,
								productId,
								args.purchasedProduct.definition.id);
						}
					}
				}
				catch (IAPSecurityException)
				{
					Debug.Log("[PurchasesModel] Invalid receipt, not unlocking content");
					validPurchase = false;
				}
				catch (Exception ex)
				{
					Debug.LogError(ex);
					validPurchase = false;
				}
			}

			if (validPurchase)
			{
				// Looked up by the store definition id with ProductIdType.Custom; if the config
				// has no matching entry, no signal is dispatched.
				ProductInfo productInfo = GetProductInfo(ProductIdType.Custom, args.purchasedProduct.definition.id);

				if (productInfo != null)
				{
					Debug.LogFormat("[PurchasesModel] Purchase validated. Product id: {0} TransationId: {1}",
						args.purchasedProduct.definition.id, args.purchasedProduct.transactionID);

					// A match means BuyProduct started this transaction in this session. Otherwise
					// it is reported as a restore: onPurchaseRestore on Android,
					// iosRestoreComplete on iPhone, and no signal on any other platform.
					Product product =
						sessionProducts.FirstOrDefault(p => p.transactionID.Equals(args.purchasedProduct.transactionID));

					if (product != null)
					{
						sessionProducts.Remove(product);
						onPurchaseSuccess.Dispatch(productInfo);
					}
					else if (Application.platform == RuntimePlatform.Android)
					{
						onPurchaseRestore.Dispatch(productInfo);
					}
					else if (Application.platform == RuntimePlatform.IPhonePlayer)
					{
						iosRestoreComplete.Dispatch(productInfo);
					}
				}
			}

			// Complete is returned on every path, valid or not, so the store treats the
			// transaction as finished rather than pending.
			return PurchaseProcessingResult.Complete;
		}

		void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			// Null when the config has no entry for this id; it is dispatched as is.
			ProductInfo productInfo = GetProductInfo(ProductIdType.Custom, product.definition.id);

			Debug.LogFormat("[PurchasesModel] OnPurchaseFailed: {1}. Product: {0}", product.definition.storeSpecificId,
				failureReason);

			// UserCancelled goes to onPurchaseCancel; every other reason goes to onPurchaseFailure
			// with the enum name as text.
			if (failureReason == PurchaseFailureReason.UserCancelled)
			{
				onPurchaseCancel.Dispatch(productInfo);
			}
			else
			{
				onPurchaseFailure.Dispatch(productInfo, failureReason.ToString());
			}
		}

		#endregion


		/// <summary>
		/// Resolves the config entry first, then returns the first loaded product whose
		/// store-specific id contains the entry's ShopId. This is containment, not equality: ShopId
		/// "coins" would match "com.game.coins".
		/// </summary>
		private Product TryGetProduct(ProductIdType productIdType, string productId = "")
		{
			if (loadedProducts == null || loadedProducts.Length == 0)
			{
				Debug.LogWarning("[PurchasesModel] There are no loaded products available");
				return null;
			}


			ProductInfo info = GetProductInfo(productIdType, productId);

			if (info == null)
			{
				Debug.LogWarning("[PurchasesModel] Could not find product info with id or enum specified. Check your ProductsConfigs.");
				return null;
			}


			return loadedProducts.FirstOrDefault(p => p.definition.storeSpecificId.Contains(info.ShopId));
		}


		#region Restore


		/// <summary>
		/// Called by the Apple extension when RestoreTransactions finishes. False dispatches
		/// iosRestoreFailure; true dispatches nothing here, because each restored product arrives
		/// through ProcessPurchase.
		/// </summary>
		private void AppleRestoreCallback(bool result)
		{
			if (!result)
			{
				iosRestoreFailure.Dispatch();
			}

			Debug.LogFormat(
				"[PurchasesModel] RestorePurchases continuing:  {0}. If no further messages, no purchases available to restore.",
				result);
		}

		#endregion


		#region Helpers

		/// <summary>
		/// Each entry is added under its ShopId, the same id that TryGetProduct later looks for
		/// inside store-specific ids.
		/// </summary>
		private void AddProductsToBuilder(IEnumerable<ProductInfo> products, ConfigurationBuilder builder)
		{
			foreach (ProductInfo info in products)
			{
				builder.AddProduct(info.ShopId, info.type.GetPurchasingType());
			}
		}


		/// <summary>
		/// Returns null when no config was loaded, which callers treat the same as a missing
		/// product.
		/// </summary>
		private ProductInfo GetProductInfo(ProductIdType productIdType, string productId = "")
		{
			return productsConfig != null ? productsConfig.GetProductInfo(productIdType, productId) : null;
		}

		#endregion
	}
}
