/*
 * Bridges the Unity game to a native Android activity and handles in-app purchases. One persistent
 * Platform object is found or created by Instance, and its Awake looks up the UnityPlayer current
 * activity unless the build is a debug build. Every static wrapper then forwards a call by method
 * name to that activity, or returns a fixed fallback when it is null. Purchases enter through
 * OnPurchaseSuccess, which runs the registered listeners, among them m_PurchaseCallBack, which
 * credits diamonds, gold or sale bundles from the three parallel SKU tables. Pausing or quitting
 * the application re-arms the native notification alarm.
 */
using UnityEngine;  
using System.Collections;  
using System;  
using System.IO;

public delegate void OnPurcasePackageSuccess(string skuId);  
public delegate void OnFullSCreenExitClosedListener();  

public class Platform : MonoBehaviour {
	/// <summary>
	/// Multicast purchase listeners, each receiving the raw SKU id; Init adds m_PurchaseCallBack
	/// here and RegisterOnPurchaseListener adds any others.
	/// </summary>
	private OnPurcasePackageSuccess onPurcasePackageSuccess; 
	public static OnFullSCreenExitClosedListener onFullSCreenExitClosed; 

	private static Platform _instance;  
	//Android
	public static AndroidJavaClass jc;
	/// <summary>
	/// Stays null in debug builds and until Init runs; each static wrapper checks it first, so
	/// while it is null they all do nothing or return their fallback.
	/// </summary>
	public static AndroidJavaObject currentActivity;

	/// <summary>
	/// coinSkus, coinCount and adsFree are parallel: index i gives a SKU, its reward amount and
	/// whether buying it turns ads off. Indices 0-5 credit diamonds, 6-11 gold, and 12-13 are sale
	/// bundles; for example "gold_999" is index 8, worth 30000, with ads-free true.
	/// </summary>
	public static string[] coinSkus = new string[]{"coin_199",  "coin_499","coin_999",  "coin_1999",  "coin_4999",  "coin_9999",
		"gold_199",  "gold_499","gold_999",  "gold_1999",  "gold_4999",  "gold_9999",
		"sale_499",  "sale_999"};
	public static int[] coinCount = new int[]{50, 130, 300, 650, 1700, 3500, 
		5000, 13000, 30000, 65000, 170000, 350000, 
		15000, 30000};
	public static bool[] adsFree = new bool[]{false, true, true, true, true, true, 
		false, true, true, true, true, true, 
		false, false};

	public void RegisterOnPurchaseListener(OnPurcasePackageSuccess listener){
		onPurcasePackageSuccess += listener;
	}
	/// <summary>
	/// An instance method that adds to a static delegate, so the listeners outlive any one Platform
	/// object.
	/// </summary>
	public void RegisterFullScreenExitClosedListener(OnFullSCreenExitClosedListener action){  
		onFullSCreenExitClosed += action;  
	}  

	/// <summary>
	/// A null id returns before any listener runs. Listeners run first and the SKU table is
	/// searched afterwards, so an id missing from the table still reaches the listeners but never
	/// sets ads-free.
	/// </summary>
	public void OnPurchaseSuccess(string skuId){
		Debug.Log ("on purchase success: "+skuId);
		if (skuId == null)
			return;
		if (onPurcasePackageSuccess != null) {
			onPurcasePackageSuccess (skuId);
		}
		for(int i = 0; i < coinSkus.Length; ++i) {  
			if(skuId.Equals(coinSkus[i])) {  
				if (adsFree [i]) {
					SetAdsFree ();
				}
				break;
			}  
		} 
	}  

	/// <summary>
	/// Only raises the exit-closed listeners; it sends no hide call to the activity itself.
	/// </summary>
	public void HideFullScreenSmallFromAndroid(){
		if (onFullSCreenExitClosed != null) 
			onFullSCreenExitClosed ();
	}
	/// <summary>  
	/// Gets the instance.  
	/// </summary>  
	/// <value>The instance.</value>  
	public static Platform Instance  
	{  
		// An existing Platform in the scene is reused; otherwise a new persistent GameObject named
		// "Platform" is built and initialised at once.
		get  
		{  
			if (_instance == null)  
			{  
				_instance = FindObjectOfType(typeof(Platform)) as Platform;  
				
				if (_instance == null)  
				{  
					_instance = new GameObject("Platform").AddComponent<Platform>();  
					_instance.Awake();
					DontDestroyOnLoad(_instance.gameObject);  
				}  
			}  
			return _instance;  
		}			
	}

	void Awake()  
	{  
		// The first Platform to wake becomes the instance and survives scene loads. A later one is
		// destroyed and returns before Init, so the activity lookup and billing setup run only for
		// the kept instance.
		if (_instance == null)  
		{  
			_instance = this;  
			DontDestroyOnLoad(gameObject);  
		}  
		else{  
			if (_instance != this){  
				Debug.LogWarning("There is already an instance created (" + _instance.name + "). Destroying new one.");  
				Destroy(gameObject);  
				return;				
			}  
		} 
		Debug.Log ("Platform Awake========");
		// Init must run before CreateBilling, which needs currentActivity to be set.
		Init ();
		CreateBilling ();

	}

	void Init(){
		Debug.Log ("**************Platform Unity Init:"+UnityEngine.Debug.isDebugBuild);
		// Debug builds skip the native bridge and also return before m_PurchaseCallBack is
		// subscribed, so a purchase there credits nothing through this class.
		if (Debug.isDebugBuild) {
			currentActivity = null;
			return;
		} 
		// The activity is static, so it is fetched once and reused by any later instance.
		if (currentActivity == null) {
			jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		}
		Debug.Log ("**************Platform Unity InitX:"+currentActivity);
		onPurcasePackageSuccess += m_PurchaseCallBack;
	}

	public void CreateBilling(){
		if (currentActivity != null) {
			// Sends all SKUs as one '#'-joined string, "coin_199#coin_499#...#sale_999" with 14
			// entries, in the same order as the table indices.
			currentActivity.Call ("internalCreateBilling",string.Join("#",coinSkus));
		}
	}


	public static void Billing(string skuid){
		if (currentActivity != null) {
			currentActivity.Call ("internalBilling", skuid);
		}
	}
	public static void ShowFeatureView(){
		if (currentActivity != null) {
			currentActivity.Call ("internalShowFeatureView");
		}
	}
	public static void HideFeatureView(){
		if (currentActivity != null) {
			currentActivity.Call ("internalHideFeatureView");
		}
	}
	public static bool IsFullScreenSmallReady()
	{
		if (currentActivity != null) {
			return currentActivity.Call<bool>("internalIsFulScreenSmallReady");
		}
		return false;
	}


	public static bool IsFullScreenSmallShowing(){
		if (currentActivity != null) {
			return currentActivity.Call<bool>("internalIsFullScreenSmallShowing");
		}
		return false;
	}

	/// <summary>
	/// The MyFlurry call runs only when the activity exists, just before the native show call.
	/// </summary>
	public static void ShowFullScreenExitSmall()
	{
		if (currentActivity != null) {
			MyFlurry.MiniAds ();
			currentActivity.Call ("internalShowFullScreenExitSmall");
		}
	}
	public static void ShowFullScreenSmall()
	{
		if (currentActivity != null) {
			MyFlurry.BigAds ();
			currentActivity.Call ("internalShowFullScreenSmall");
		}
	}

	public static void HideFullScreenSmall()
	{
		if (currentActivity != null) {
			currentActivity.Call ("internalHideFullScreenSmall");
		}
	}

	public static bool IsAdsFree()
	{ 
		if (currentActivity != null) {
			return currentActivity.Call<bool>("internalIsAdsFree");
		} 
		return false; 
	}


	public static void SetAdsFree()
	{
		Debug.Log ("Platform SetAdsFree >_<"+currentActivity);
		if (currentActivity != null) {
			currentActivity.Call ("setAdsFree",true);
		}
	}

	/// <summary>
	/// -1 is the fallback when there is no activity; GetServerTime, GetBonusCount and
	/// GetBonusAlreadyGot use the same fallback.
	/// </summary>
	public static long GetTimeLeft()
	{
		if (currentActivity != null) {
			return currentActivity.Call<long>("internalGetTimeLeft");
		}
		return -1; 
	}

	public static void HideFakeLoading()
	{
		if (currentActivity != null) {
			currentActivity.Call ("internalHideFakeLoading");
		}  
	}

	public static  long GetServerTime()
	{
		if (currentActivity != null) {
			return currentActivity.Call<long>("internalGetServerTime");
		}
		return -1;
	}

	public static void ShowMoreGames()
	{
		if (currentActivity != null) {
			currentActivity.Call ("internalMoreGames");
		}
	}

	public static void Rating()
	{
		if (currentActivity != null) {
			currentActivity.Call ("internalRating");
		}
	}
	/// <summary>
	/// Unlike the other boolean queries, this one falls back to true, so without the activity the
	/// network counts as available.
	/// </summary>
	public static bool CheckNetworkAccess()
	{
		if (currentActivity != null) {
			return currentActivity.Call<bool>("CheckNetworkAccess");
		}
		return true; 
	}

	public static void FlurryLogEvent(string eventName)
	{
		if (currentActivity != null) {
			currentActivity.Call ("flurryLogEvent", eventName);
		}
	}

	public static void FlurryLogEventMap(string title, string name, string value)
	{ 
		// A null value becomes an empty string, so the native call always gets three strings.
		if (value == null) {
			value = string.Empty;
		}
		if (currentActivity != null) {
			currentActivity.Call ("flurryLogEventMap",title,name,value);
		}
	}

	public static int GetBonusCount()
	{
		if (currentActivity != null) {
			return currentActivity.Call<int>("internalGetBonusCount");
		}
		return -1; 
	}

	public static int GetBonusAlreadyGot()
	{
		if (currentActivity != null) {
			return currentActivity.Call<int>("internalGetBonusAlreadyGet");
		}
		return -1; 
	}

	public static void SetBonusCount()
	{
		if (currentActivity != null) {
			currentActivity.Call ("internalSetBonusCount");
		}
	}

	public static string GetPhoneModel()
	{
		if (currentActivity != null) {
			return currentActivity.Call<string>("getModel");
		}
		return string.Empty;
	}

	public static void ShareImage(string imagePath, string text,int extraData){
		if (currentActivity != null) {
			currentActivity.Call ("shareImage",imagePath,text,extraData);
		}
	}

	public static void ToastLong(string toastString){
		if (currentActivity != null) {
			currentActivity.Call ("showToastLong",toastString);
		}
	}

	public static void ToastShort(string toastString){
		if (currentActivity != null) {
			currentActivity.Call ("showToastShort",toastString);
		}
	}


	public static void ToastNetCantUse(){
		ToastLong("Opps!you need a network environment to get this rewards!");
	}
	/// <summary>
	/// Credits the bought item by its table index. For "coin_499", index 1, it adds 130 diamonds,
	/// passes the shop the old total (Diamond - 130) and the new one for its count-up, then calls
	/// DiamondPay(2). An id that matches no entry changes nothing.
	/// </summary>
	public static void m_PurchaseCallBack(string goods)
	{ 
		for(int i = 0; i < coinSkus.Length; ++i) 	{ 
			if(goods.Equals(coinSkus[i])) {  
				// The shop display updates only if "Shop_Parent(Clone)" is present in the scene;
				// the currency is credited either way.
				if (i < 6) {
					PlayerPrefsManager.Diamond += coinCount [i];
					MonoSingleton<AudioManager>.Instance.PlaySoundEffect ("Gold");
					GameObject shopObj = GameObject.Find ("Shop_Parent(Clone)");
					if (shopObj) {
						ShopManager shopManager = shopObj.GetComponent<ShopManager> ();
						shopManager.UpdateDiamondDynamic (PlayerPrefsManager.Diamond - coinCount [i], PlayerPrefsManager.Diamond);
						shopManager.rewardPopUp.RewardPanelShow (false, coinCount [i]);
					}
					MyFlurry.DiamondPay (i + 1);
					PlayerPrefsManager.PayNews = true;
					break;
				} else if (i < 12) {
					PlayerPrefsManager.Gold += coinCount [i];
					MonoSingleton<AudioManager>.Instance.PlaySoundEffect ("Gold");
					GameObject shopObj = GameObject.Find ("Shop_Parent(Clone)");
					if (shopObj) {
						ShopManager shopManager = shopObj.GetComponent<ShopManager> ();
						shopManager.UpdateCashDynamic (PlayerPrefsManager.Gold - coinCount [i], PlayerPrefsManager.Gold);
						shopManager.rewardPopUp.RewardPanelShow (true, coinCount [i]);
					}
					MyFlurry.CashPay (i - 5);
					PlayerPrefsManager.PayNews = true;
					break;
				} else if (i == 12) {
					PlayerPrefsManager.Gold += coinCount [i];
					PlayerPrefsManager.SetHaveSuit (2, true);
					GameObject saleObj = GameObject.Find ("Sale_Panel");
					if (saleObj) {
						saleObj.GetComponent<SaleUI> ().CloseBtnMethod (null);
					}
					GameObject UIRootObj = GameObject.Find ("UI Root");
					if (UIRootObj) {
						UIRootObj.GetComponent<GameMenuUI> ().InitiateView ();
					}
					break;
				}else if (i == 13) {
					PlayerPrefsManager.Gold += coinCount [i];
					PlayerPrefsManager.SetHaveSuit (3, true);
					GameObject saleObj = GameObject.Find ("Sale_Panel");
					if (saleObj) {
						saleObj.GetComponent<SaleUI> ().CloseBtnMethod (null);
					}
					GameObject UIRootObj = GameObject.Find ("UI Root");
					if (UIRootObj) {
						UIRootObj.GetComponent<GameMenuUI> ().InitiateView ();
					}
					break;
				}
			} 
		}
	}

	/// <summary>
	/// Counts calls in GameData.adsCounter and returns true from the second call on, but resets the
	/// counter only when an ad is actually shown. Trace: 0→1 returns false; 1→2 returns true and,
	/// if an ad is ready and ads are not turned off, shows it and resets to 0; otherwise the
	/// counter stays at 2, and the next call makes it 3 and returns true again.
	/// </summary>
	public static bool MySmallAdsCountShow(){
		if (++GameData.adsCounter >= 2) {
			if (IsFullScreenSmallReady () && !IsAdsFree ()) {
				GameData.adsCounter = 0;
				ShowFullScreenSmall ();
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// onStart runs before the frame ends, so whatever it changes on screen can appear in the
	/// capture.
	/// </summary>
	public IEnumerator TakeScreenshot(Action onStart,Action<string> onFinish)
	{
		if (onStart != null)
			onStart ();
		// ReadPixels has to run after rendering has finished, and WaitForEndOfFrame waits for that
		// point.
		yield return new WaitForEndOfFrame();
		ToastLong("Wait a moment, we are taking a photo..");
		// Create a texture the size of the screen, RGB24 format
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );

		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		// Encode texture into PNG
		byte[] screenshot = tex.EncodeToPNG();
		// The texture is freed once the PNG bytes are held.
		Destroy(tex);


		// save image
		string imagePath = Application.persistentDataPath + "/" + System.DateTime.Now.ToFileTime ().ToString() + ".png";
		File.WriteAllBytes (imagePath, screenshot);
		if (onFinish != null)
			onFinish.Invoke (imagePath);
	}

	public static long GetPhoneMemory()
	{
		if (currentActivity != null) {
			return currentActivity.Call<long>("getPhoneMemory");
		}
		// Without the activity, GetPhoneMemory falls back to 400 and GetAPILevel to 20.
		return 400;
	}

	public static int GetAPILevel()   
	{   
		if (currentActivity != null) {
			return currentActivity.Call<int>("getAPILevel");
		}
		return 20;   
	} 
	public static void SetNotificationStatus(bool isNotificationOn){
		if (currentActivity != null) {
			currentActivity.Call ("setNotificationStatus",isNotificationOn);
		}
	}

	public static bool IsNotificationOn(){
		if (currentActivity != null) {
			return currentActivity.Call<bool>("isNotificationOn");
		}
		// Without the activity, notifications count as on.
		return true;
	}

	public static void SetNotificationAlarm(){
		if (currentActivity != null) {
			// Passes true to the native side only when GetBonusCount returns -1.
			currentActivity.Call ("setNotificationAlarm",GetBonusCount()==-1); 
		}
	}

	/// <summary>
	/// _instance is cleared after the object is destroyed, so a later access to Instance builds a
	/// new Platform.
	/// </summary>
	public void OnApplicationQuit() {
		SetNotificationAlarm ();
		Destroy(this.gameObject);
		_instance = null;
	}


	/// <summary>
	/// The alarm is re-armed only when the app is paused, not when it resumes.
	/// </summary>
	public void OnApplicationPause(bool pause) {
		if (pause) {
			SetNotificationAlarm ();
		}
	}

	/// <summary>
	/// OnUnityAdsSuccessCallBack and OnUnityAdsReadyCallBack stay null until a caller assigns them,
	/// and the two handlers invoke them only when they are set.
	/// </summary>
	public static System.Action OnUnityAdsSuccessCallBack = null;
	public void OnUnityAdsSuccess(){
		Debug.Log ("UnitySuccuess");
		if (OnUnityAdsSuccessCallBack != null)
			OnUnityAdsSuccessCallBack ();
	}

	public static System.Action OnUnityAdsReadyCallBack = null;
	public void OnUnityAdsReady(){
		if (OnUnityAdsReadyCallBack != null)
			OnUnityAdsReadyCallBack ();
	}

	public static bool IsUnityAdsReady(){
		if (currentActivity != null) {
			return currentActivity.Call<bool>("UnityAdsIsReady");
		}
		return false; 
	}

	public static bool CanShowUnityAds(){
		if (currentActivity != null) {
			return currentActivity.Call<bool>("CanShowAdsVersion");
		}
		return false; 
	}

	public static void PlayUnityAds(){
		if (currentActivity != null) {
			currentActivity.Call ("playUnityAds");
		}
	}
}  
