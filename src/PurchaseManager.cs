/*
 * Wraps Unity IAP for the consumable score packs. Init registers every consumableRewards id with
 * the store builder and starts initialization, with this component as the listener. The store
 * answers through OnInitialized or OnInitializeFailed, which clear the in-progress flag and raise
 * the static events; the stored controller then enables products and BuyProduct. A purchase
 * arrives in ProcessPurchase, which adds the matching pack's score to the profile. Start must set
 * instance before Init hands it to the store.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
	public delegate void EventHandler();
	public delegate void ProductEventHandler(Product product);

	public static event EventHandler OnInit;
	public static event EventHandler OnInitFail;
	public static event ProductEventHandler OnPurchase;
	public static event ProductEventHandler OnPurchaseFail;
	
	/// <summary>
	/// Init registers each id, and GetReward and ProcessPurchase find entries by exact ordinal id
	/// match.
	/// </summary>
	public static ProductReward[] consumableRewards = new ProductReward[]
	{
		new ProductReward() { id = "bravetrain_score1", score = 10000, cost = 1.0f },
		new ProductReward() { id = "bravetrain_score2", score = 25000, cost = 2.0f },
		new ProductReward() { id = "bravetrain_score3", score = 40000, cost = 3.0f },
		new ProductReward() { id = "bravetrain_score4", score = 75000, cost = 5.0f },
	};
	
	
	private static PurchaseManager instance;
	
	/// <summary>
	/// Blocks a second Init while the store has not answered; either callback clears it.
	/// </summary>
	private static bool initInProgress = false;
	private static IStoreController mStoreController;
	private static IExtensionProvider mStoreExtensionProvider;

	private void Start()
	{
		// Assigned before Init because Init passes instance to the store as its listener.
		instance = this;
		
		if(mStoreController == null)
		{
			Init();
		}
	}
	
	public static void Init()
	{
		if(initInProgress) return;
		if(isInitialized) return;
		initInProgress = true;
		
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach(ProductReward reward in consumableRewards)
		{
			builder.AddProduct (reward.id, ProductType.Consumable);
		}
		// Asynchronous: the result comes back through OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize (instance, builder);
	}

	public static bool isInitialized
	{
		get
		{
			return mStoreController != null && mStoreExtensionProvider != null;
		}
	}
	
	public static Product[] products
	{
		get
		{
			// An empty array instead of null lets callers loop before initialization without a
			// null check.
			if(!isInitialized) return new Product[0];
			return mStoreController.products.all;
		}
	}

	public static ProductReward GetReward(string id)
	{
		foreach(ProductReward reward in consumableRewards)
		{
			if(System.String.Equals(id, reward.id, System.StringComparison.Ordinal))
			{
				return reward;
			}
		}

		// Null when no catalog entry has that id.
		return null;
	}
	
	public static void BuyProduct(string productId)
	{
		if(isInitialized)
		{
			Product product = mStoreController.products.WithID(productId);	
			// Unknown or unavailable ids are ignored; no failure event is raised.
			if(product != null && product.availableToPurchase)
			{
				mStoreController.InitiatePurchase(product);
			}
		}
	}
	
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		initInProgress = false;
		mStoreController = controller;
		mStoreExtensionProvider = extensions;
		if(OnInit != null) OnInit();
	}
	
	public void OnInitializeFailed (InitializationFailureReason error)
	{
		initInProgress = false;
		if(OnInitFail != null) OnInitFail();
	}

	/// <summary>
	/// For example, bravetrain_score2 adds 25000 to Profile.score, then OnPurchase fires. An id
	/// outside the catalog adds nothing and fires no event, yet is still reported Complete.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		foreach(ProductReward reward in consumableRewards)
		{
			if(System.String.Equals(args.purchasedProduct.definition.id, reward.id, System.StringComparison.Ordinal))
			{
				Profile.score += reward.score;
				if(OnPurchase != null) OnPurchase(args.purchasedProduct);
				break;
			}
		}
		
		// Complete tells Unity IAP the product has been granted so the transaction can be
		// finished.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		if(OnPurchaseFail != null) OnPurchaseFail(product);
	}
}
