using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System.Text;
using Boomlagoon.JSON;
public class IapManager : MonoBehaviour, IStoreListener
{
    bool checkReceipt = false;
	Percent.Event.PercentTracker percentTracker;
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            Debug.Log("init return");
            return;
        }


        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        builder.AddProduct(inapp_no_ads, ProductType.NonConsumable, new IDs()
        {
        {inapp_no_ads, GooglePlay.Name},
       });

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class's instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null).ToString());
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null).ToString());
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    [Header("etc")]
    public string inapp_no_ads = "fftan.noads";

    public void BuyNoADS()
    {
		BuyProductID(inapp_no_ads);
    }

	string receiptUrl = "https://api.receipts.example/v3/receipt/validation";
	string receiptDevUrl = "https://dev.receipts.example/v3/receipt/validation";
	string gameID = "";
	string uuid = "0000";

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

	public System.Action loadingBlockOn;
	public System.Action loadingBlockOff;
	bool isBuy = false;

	public static IapManager Instance{
		get{ return sInstance;}
		private set{}
	}
	static IapManager sInstance;
	void Awake(){
        if (sInstance == null)
        {
            percentTracker = GetComponent<Percent.Event.PercentTracker>();
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }

	void BuyProductID(string productId)
	{
		gameID = Percent.Config.GAME_ID.ToString ();
		if (Percent.UUIDLoader.hasUUID ()) {
			uuid = Percent.UUIDLoader.tryGetUUID ();
		}
		checkReceipt = true;
		if (loadingBlockOn != null) {
			loadingBlockOn ();
		}
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                isBuy = true;
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                if (loadingBlockOff != null)
                {
                    loadingBlockOff();
                }
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }
        }
    }

	public void MakeAndroidRestore()
	{
		RestoreCheck ();

        try
        {
            UnityPurchasing.ClearTransactionLog();
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
		checkReceipt = false;
		if (loadingBlockOn != null) {
			loadingBlockOn ();
		}
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
			if (loadingBlockOff != null) {
				loadingBlockOff ();
			}
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result.ToString() + ". If no further messages, no purchases available to restore.");

                if (result)
                {
                    AudioManager.Instance.PlaySFX("ui_inapp_buy");
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");
                    if (loadingBlockOff != null)
                    {
                        loadingBlockOff();
                    }
                }
                else
                {
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");

                    if (loadingBlockOff != null)
                    {
                        loadingBlockOff();
                    }
                }
            });
        }
        // Otherwise ...
        else
        {
			if (loadingBlockOff != null) {
				loadingBlockOff ();
			}
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

	public void RestoreCheck(){
		checkReceipt = false;
		if (loadingBlockOn != null) {
			loadingBlockOn ();
		}
		StartCoroutine (RestoreCheckDirection ());
	}

	IEnumerator RestoreCheckDirection(){
		yield return new WaitForSeconds (1);
		if (loadingBlockOff != null) {
			loadingBlockOff ();
		}
	}

    //
    // --- IStoreListener
    //

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (checkReceipt) {
			StartCoroutine (sendPostReceipt (args));
		} else {

            handlePurchaseSuccess(args);
        }
        return PurchaseProcessingResult.Complete;
    }


    void OnApplicationQuit()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }


	IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {
	    Debug.Log ("Start receipt validation");
        string os = "android";
        string payload = buildAndroidPayload(args);
	    Debug.Log ("receipt payload : " + payload);
		gameID = Percent.Config.GAME_ID.ToString ();
		if (Percent.UUIDLoader.hasUUID ()) {
			uuid = Percent.UUIDLoader.tryGetUUID ();
		}
		WWWForm form = new WWWForm();

        form.AddField("os", os);
        form.AddField("gameId", gameID);
        form.AddField("uuid", uuid);
        form.AddField("payload", payload);
        string url = receiptUrl;
		Debug.Log("url : " + url + form.data.ToString());
		#if UNITY_EDITOR
		url = receiptDevUrl;
        #else
        if (Debug.isDebugBuild){
            url = receiptDevUrl;
        }
        #endif
		WWW www = new WWW (url, form);

		float timer = 0;
		while (!www.isDone) {
			if (timer > 10f) {
				Debug.Log ("Receipt request time expired");
                handlePurchaseSuccess(args);
				www.Dispose ();
				yield break;
			}
			timer += Time.deltaTime;
			yield return null;
		}

        yield return www;
		if (www.text.Equals ("false")) {
			www.Dispose ();
			if (loadingBlockOff != null) {
				loadingBlockOff ();
			}
			yield break;
		}
		if (www.text.Equals("true")) {
			Debug.Log ("Receipt validation SUCCESS. It's valid receipt.");
            handlePurchaseSuccess(args);
		} else {
			Debug.Log ("Receipt validation No Response.");
            handlePurchaseSuccess(args);
        }

        

		www.Dispose ();

    }

    private string buildAndroidPayload(PurchaseEventArgs args)
    {
		StringBuilder payload = new StringBuilder ();
		payload.Append("{\"packageName\":\"");
		payload.Append(Application.identifier);
		payload.Append("\",\"productId\":\"");
		payload.Append(args.purchasedProduct.definition.id);
		payload.Append("\",\"token\":\"");
		string payloadString = JSONObject.Parse(args.purchasedProduct.receipt).GetString("Payload").Replace("\\", "");
		int jsonIdx = 7;
		int otherIdx = 3;
		string payloadJson = payloadString.Substring( payloadString.IndexOf ("json")+ jsonIdx);
		string purchaseToken = JSONObject.Parse(payloadJson.Remove(payloadJson.IndexOf("signature")-otherIdx)).GetString("purchaseToken");
		payload.Append(purchaseToken);
		payload.Append("\"}");
		return payload.ToString();
	}

	void handlePurchaseSuccess(PurchaseEventArgs args){
		bool purchaseSuccess = true;
		if (string.Equals(args.purchasedProduct.definition.id, inapp_no_ads, StringComparison.Ordinal))
		{
                PlayerInfo.Instance.BuyRemoveADS();
                UIMainManager.Instance.NoAdsButtonInActive();
		}
		else
		{
            purchaseSuccess=false;
			Debug.Log("PURCHASE FAILED");
		}
		
		UIMainManager.Instance.LoadBlockOff ();
		if (purchaseSuccess) {
			if (isBuy) {
				if (percentTracker != null) {
					percentTracker.triggerInAppPurchase (args.purchasedProduct.definition.id);
				}
				GoogleAnalyticsV3.instance.LogEvent ("Inapp", "Buy", args.purchasedProduct.definition.id, 1);
			}
			Debug.Log (args.purchasedProduct.definition.id + " Buy Success");
		}
		isBuy = false;
	}


    public void OnInitializeFailed(InitializationFailureReason error)
    { 
		UIMainManager.Instance.LoadBlockOff();
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log ("OnPurchaseFailed");
		UIMainManager.Instance.LoadBlockOff ();
	}
}
