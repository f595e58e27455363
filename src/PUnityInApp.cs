/*
 * Wraps Unity IAP as a lazily created singleton that sells a fixed list of consumable products.
 * Ready builds the object once, and Init registers every product and starts store setup, whose
 * outcome arrives later through OnInitialized or OnInitializeFailed. BuyProductID either reports
 * an immediate failure or stores its callbacks and waits. The store then answers through
 * ProcessPurchase, OnPurchaseFailed or the deferred listener, and isBuying blocks a second
 * purchase until one of the first two clears it.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class PUnityInApp : MonoBehaviour, IStoreListener {

	public static PUnityInApp ins { get; private set; }

	public bool isBuying { get; private set; }

	private Product[] mProductAll;
	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;

	/// <summary>
	/// Callbacks for the purchase in progress; the bool passed to mOnFinish tells whether the store
	/// deferred the purchase first.
	/// </summary>
	private Action<ResultBox, bool> mOnFinish;
	private Action mOnDeffered;
	private bool isDefferedMode;

	public static PUnityInApp Ready(){
		if (ins == null) {
			GameObject goInApp = new GameObject ("PUnityInApp");
			// The object is parented under PCore.ins.tn, so PCore must exist before the first
			// call.
			goInApp.transform.SetParent (PCore.ins.tn);
			ins = goInApp.AddComponent<PUnityInApp> ();
			ins.Init ();
		}
		return ins;
	}

	void OnDestroy(){
		if (ins == this) {
			ins = null;
		}
	}

	void Init(){
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

		this.AddProduct (builder, "zem1", "180GEMS", "zem180");
		this.AddProduct (builder, "zem2", "500GEMS", "zem500");
		this.AddProduct (builder, "zem3", "1200GEMS", "zem1200");
		this.AddProduct (builder, "zem4", "3100GEMS", "zem3100");
		this.AddProduct (builder, "zem5", "6500GEMS", "zem6500");
		this.AddProduct (builder, "zem6", "14000GEMS", "zem14000");

		this.AddProduct (builder, "autopilot_1d", "autopilot1d", "autopilot_1d");
		this.AddProduct (builder, "autopilot_7d", "autopilot7d", "autopilot_7d");
		this.AddProduct (builder, "autopilot_28d", "autopilot28d", "autopilot_28d");
		this.AddProduct (builder, "autopilot_1y", "autopilot1y", "autopilot_1y");

		this.AddProduct (builder, "brokenpingpong_1d", "brokenpingpong1d", "brokenpingpong_1d");
		this.AddProduct (builder, "brokenpingpong_7d", "brokenpingpong7d", "brokenpingpong_7d");
		this.AddProduct (builder, "brokenpingpong_28d", "brokenpingpong28d", "brokenpingpong_28d");
		this.AddProduct (builder, "brokenpingpong_1y", "brokenpingpong1y", "brokenpingpong_1y");

		this.AddProduct (builder, "star_100", "star100", "star_100");
		this.AddProduct (builder, "star_500", "star500", "star_500");
		this.AddProduct (builder, "star_1000", "star1000", "star_1000");

		this.AddProduct (builder, "timemachine", "timemachine", "timemachine");

		this.AddProduct (builder, "light_fever", "light_fever", "light_fever");
		this.AddProduct (builder, "normal_fever", "normal_fever", "normal_fever");
		this.AddProduct (builder, "super_fever", "super_fever", "super_fever");
		this.AddProduct (builder, "mega_fever", "mega_fever", "mega_fever");
		this.AddProduct (builder, "ultra_fever", "ultra_fever", "ultra_fever");

		// Store setup is asynchronous: until OnInitialized runs, IsInitialized is false and
		// purchases fail with UNITY_INAPP_NOT_INIT.
		UnityPurchasing.Initialize (this, builder);
	}

	/// <summary>
	/// Each product gets one shared id plus separate Apple and Google store ids, and is registered
	/// as consumable.
	/// </summary>
	void AddProduct(ConfigurationBuilder builder, string productId, string appleId, string googleId){
		var ids = new IDs ();
		ids.Add (appleId, AppleAppStore.Name);
		ids.Add (googleId, GooglePlay.Name);
		builder.AddProduct (productId, ProductType.Consumable, ids);
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		m_Controller = controller;
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions> ();
		m_AppleExtensions.RegisterPurchaseDeferredListener (OnDeferred);
		// This array is cached for the price lookups, which read it without a null check, so they
		// need setup to have finished.
		mProductAll = controller.products.all;
	}

	/// <summary>
	/// Returns the store's localized price with "$" rewritten, so "$1.99" becomes "USD 1.99"; an
	/// unknown id yields "err " plus the id.
	/// </summary>
	public string GetLocalizedPurchasePriceString(string id){
		string price = "err " + id;
		foreach (var item in mProductAll) {
			if (item.definition.id == id) {
				price = item.metadata.localizedPriceString.Replace ("$", "USD ");
				break;
			}
		}
		return price.Replace ("US$", "USD");
	}

	public decimal GetLocalizedPurchasePrice(string id){
		foreach (var item in mProductAll) {
			if (item.definition.id == id) {
				return item.metadata.localizedPrice;
			}
		}
		// Unknown ids yield 0.
		return 0;
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		switch (error) {
		case InitializationFailureReason.AppNotKnown:
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			break;
		case InitializationFailureReason.NoProductsAvailable:
			break;
		}
	}

	bool IsInitialized(){
		return m_Controller != null && m_AppleExtensions != null;
	}

	public void BuyProductID(string productId, Action<ResultBox, bool> onFinish, Action onDeffered){
		ResultBox result = new ResultBox ();
		try {
			// Checked first so that a purchase still waiting on the store keeps its callback,
			// since mOnFinish holds only one.
			if (isBuying) {
				result.SetFail (GameResult.Fail, Msg.BUY_ALREADY_PROCESSING);
			} else if (IsInitialized ()) {
				Product product = m_Controller.products.WithID (productId);
				if (product != null && product.availableToPurchase) {
					this.SetBuyMode ();
					mOnFinish = onFinish;
					mOnDeffered = onDeffered;
					m_Controller.InitiatePurchase (product);
					// The result arrives later through ProcessPurchase or OnPurchaseFailed, not
					// from this call.
					return;
				}
				result.SetFail (GameResult.Fail, Msg.PRODUCT_NOT_EXIST);
			} else {
				result.SetFail (GameResult.Fail, Msg.UNITY_INAPP_NOT_INIT);
			}
		} catch (Exception e) {
			result.SetFail (GameResult.Fail, Msg.Error_Unknown + ", " + e);
		}
		// Reached only on failure; the caller is told at once, with deferred set to false.
		PUtil.Toss (onFinish, result, false);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		isBuying = false;
		// Read before SetEndBuyMode clears it, so the callback still learns that the purchase had
		// been deferred.
		bool deffered = isDefferedMode;
		this.SetEndBuyMode ();
		ResultBox result = new ResultBox ();
		result.SetSuccess (GameResult.Success, "Success");
		PUtil.Toss (mOnFinish, result, deffered);
		// Complete tells the store the purchase is handled, so it is not delivered again on the
		// next launch.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
	{
		bool deffered = isDefferedMode;
		this.SetEndBuyMode ();
		ResultBox result = new ResultBox ();
		result.SetFail (GameResult.Fail, p.ToString ());
		PUtil.Toss (mOnFinish, result, deffered);
	}

	void SetBuyMode(){
		isBuying = true;
		isDefferedMode = false;
	}

	void SetEndBuyMode(){
		isBuying = false;
		isDefferedMode = false;
	}

	void SetDefferedMode(){
		isDefferedMode = true;
	}

	void OnTransactionsRestored(bool success){
	}

	/// <summary>
	/// Called by the Apple extension when a purchase is waiting for approval; isBuying stays true
	/// until the store reports the final outcome.
	/// </summary>
	void OnDeferred(Product item){
		this.SetDefferedMode ();
		PUtil.Toss (mOnDeffered);
	}
}
