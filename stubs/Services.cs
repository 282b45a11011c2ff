// Plain stand-ins for the plug-ins the scripts call: the AdMob plug-in (admob), Google Play Games
// (google.service.game), Unity Ads (UnityEngine.Advertisements), Unity IAP (UnityEngine.Purchasing),
// the Standard Assets blur (UnityStandardAssets.ImageEffects) and the Boo runtime namespace of the
// converted scripts. No ad, sign-in, store or image effect is real: each prints what it is asked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace admob
{
	public sealed class AdSize
	{
		public static readonly AdSize Banner = new AdSize ();
	}

	public static class AdPosition
	{
		public const int BOTTOM_CENTER = 5;
	}

	/// <summary>Prints the banners it is asked for; loadInterstitial makes one ready, showing uses it up.</summary>
	public sealed class Admob
	{
		internal static Admob instance;
		bool interstitialReady;

		public static Admob Instance () => instance ??= new Admob ();
		public void initAdmob (string bannerID, string interstitialID) { }
		public void showBannerRelative (AdSize size, int position, int marginY, string name) => Engine.Print ("admob: banner " + name);
		public void loadInterstitial () => interstitialReady = true;
		public bool isInterstitialReady () => interstitialReady;

		public void showInterstitial ()
		{
			if (!interstitialReady) return;
			interstitialReady = false;
			Engine.Print ("admob: interstitial shown");
		}
	}
}

namespace google.service.game
{
	/// <summary>Login always succeeds and raises the game event; each leaderboard keeps its best score.</summary>
	public sealed class GoogleGame
	{
		public delegate void GameEventHandler (int result_code, string eventName, string data);
		public GameEventHandler gameEventHandler;
		internal static GoogleGame instance;
		readonly Dictionary<string, long> best = new Dictionary<string, long> ();

		public static GoogleGame Instance () => instance ??= new GoogleGame ();

		public void login (bool showUI, bool silent) => gameEventHandler?.Invoke (0, "login", "signed in");

		public void submitLeaderboardScore (string leaderboardID, long score)
		{
			best[leaderboardID] = Math.Max (score, best.GetValueOrDefault (leaderboardID));
			Engine.Print ($"google games: score {score} submitted to {leaderboardID}");
		}

		public void showLeaderboard (string leaderboardID) =>
			Engine.Print ($"google games: leaderboard {leaderboardID}, best {best.GetValueOrDefault (leaderboardID)}");
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>Every placement is ready; showing one prints it and reports it watched to the end.</summary>
	public static class Advertisement
	{
		public static bool IsReady (string placementId) => true;

		public static void Show (string placementId, ShowOptions showOptions = null)
		{
			Engine.Print ("unity ads: shown " + placementId);
			showOptions?.resultCallback?.Invoke (ShowResult.Finished);
		}
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class IDs : IEnumerable
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string> ();
		public void Add (string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
		public IEnumerator GetEnumerator () => byStore.GetEnumerator ();
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance () => new StandardPurchasingModule ();
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
		public ProductType type;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product> ();
		public Product WithID (string id) => all.FirstOrDefault (p => p.definition.id == id);
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection ();
		public static ConfigurationBuilder Instance (StandardPurchasingModule module) => new ConfigurationBuilder ();

		public ConfigurationBuilder AddProduct (string id, ProductType type, IDs storeIDs = null)
		{
			products.all.Add (new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type } });
			return this;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions (Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T> () where T : IStoreExtension;
	}

	/// <summary>A store that hands the listener the builder's products and answers every purchase
	/// unpaid. Only a test may set Pays, and then the purchase is processed.</summary>
	public static class UnityPurchasing
	{
		public static bool Pays { get; set; }

		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener, products = builder.products };
			Engine.Print ($"store: {builder.products.all.Count} products registered");
			listener.OnInitialized (store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase (Product product)
			{
				if (Pays) listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
				else listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T> () where T : IStoreExtension => (T) (object) this;
			public void RestoreTransactions (Action<bool> callback) => callback (false);
		}
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : Behaviour
	{
		public int downsample = 1, blurIterations = 2;
		public float blurSize = 3;
	}
}

namespace Boo.Lang.Runtime
{
	/// <summary>Only the namespace is used, by the converted scripts' using line.</summary>
	public static class RuntimeServices { }
}
