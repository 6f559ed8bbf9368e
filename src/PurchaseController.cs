/*
 * Persistent billing and app-lifecycle singleton: the first instance survives scene loads and
 * later copies destroy themselves. Start requests the product list from the native billing plugin,
 * and purchase and restore results arrive through events subscribed in OnEnable. A verified
 * purchase or restore of PurchaseId[0] hides the banner and sets RemoveAds to 1, which
 * LevelManager and LevelSelect check before showing ads. Pause and resume are reported to
 * GameAnalytics.
 */
using UnityEngine;
using GameAnalyticsSDK;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class PurchaseController : MonoBehaviour
{
    /// <summary>
    /// Set by Awake or lazily by Instance; being static, it outlives scene loads along with its
    /// persistent object.
    /// </summary>
    private static PurchaseController _instance;
    public string[] PurchaseId;


    /// <summary>
    /// Unity still creates the component when the scene loads, so instances come from the scene
    /// rather than new.
    /// </summary>
    private PurchaseController() { }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            // Recording the pause means a resume is logged only after a pause was seen; the
            // unpaused call at startup logs nothing.
            GameManager.Instance.isGamePause = isPause;
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "GamePaused");
        }
        else
        {
            if (GameManager.Instance.isGamePause)
            {
                GameManager.Instance.isGamePause = isPause;
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "GameResume");
            }
        }
    }

    void OnApplicationQuit()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "GameQuit");
    }

    public static PurchaseController Instance
    {
        get
        {
            // Finds the object lazily if Instance is read before any Awake has run, and marks it
            // persistent; it stays null when none is in the scene.
            if (_instance == null)
            {
                _instance = FindObjectOfType<PurchaseController>();
                //Tell unity not to destroy this object when loading a new scene!
                if (_instance && _instance.gameObject)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }

            return _instance;
        }
    }

    /*
     * This makes sure that we don't have more than one PurchaseController
     * running when we load a new scene
     */
    void Awake()
    {
        Debug.Log("Awake called !" + name);

        // The first instance to wake keeps itself; any later one, for example from reloading its
        // scene, destroys its own game object.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (_instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        RequestBillingProducts();
    }

    public void BuyProduct(int num)
    {
        // num indexes the products configured in NPSettings, not PurchaseId.
        NPBinding.Billing.BuyProduct(NPSettings.Billing.Products[num]);
    }

    public void RestoreProduct()
    {
        NPBinding.Billing.RestorePurchases();
    }

    public void RequestBillingProducts()
    {
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }

    void OnEnable()
    {
        // Handlers are removed in OnDisable, so a destroyed duplicate leaves none behind.
        Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    void OnDisable()
    {
        Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    #region Callback Functions

    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error.GetPrintableString()));

        // Check if user has purchases to be restored
        if (_transactions != null)
        {
            Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));

            // Enumerate each purchase and show the information
            foreach (BillingTransaction _eachTransaction in _transactions)
            {
                //Check which product is restored....
                Debug.Log("Product Identifier = " + _eachTransaction.ProductIdentifier);
                if (_eachTransaction.ProductIdentifier == PurchaseId[0])
                {
                    Debug.Log("Test Purchased Successfully !");
                    ConsoliAds.Instance.HideBanner();
                    ConsoliAds.Instance.hideAds = true;
                    Preferences.Instance.RemoveAds = 1;
                }
                else if (_eachTransaction.ProductIdentifier == PurchaseId[1])
                {
                }
            }
        }
    }

    void OnDidFinishTransaction(BillingTransaction _transaction)
    {
        // Acts only on a non-null transaction that is both verified and purchased; failed or
        // unverified ones are ignored.
        if (_transaction != null && _transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS && _transaction.TransactionState == eBillingTransactionState.PURCHASED)
        {
            //For OneTime Purchase....
            if (_transaction.ProductIdentifier == PurchaseId[0])
            {
                Debug.Log("Test Purchased Successfully !");
                ConsoliAds.Instance.HideBanner();
                ConsoliAds.Instance.hideAds = true;
                Preferences.Instance.RemoveAds = 1;
            }

            else if (_transaction.ProductIdentifier == PurchaseId[1])
            {
            }
        }
    }

    void OnDidFinishProductsRequest(BillingProduct[] _regProductsList, string _error)
    {
        if (_error == null)
        {
        }
        else
        {
        }
    }

    #endregion
}
