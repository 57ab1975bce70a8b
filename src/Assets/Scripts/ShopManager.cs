/*
 * Controls the shop UI: a prompt offering to open the shop when the player is short of cash or
 * gems, and a shop panel with cash and gem views whose buttons start billing. GetShopManager
 * reuses an existing "Shop_Parent(Clone)" or instantiates the prefab under a given parent.
 * SetSkipPanel opens the prompt; Yes leads to ShowShopType, and No closes while restoring the
 * listeners. Opening the prompt or shop pushes a back handler, and closing notifies listeners
 * through E_SetButtonState, E_UpdateMoneyData and E_Cancel.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
	
	#region private member
	private UISprite CashButtonSprite;
	private UISprite GemButtonSprite;

	private UITexture backGroundTexture;
	private UILabel gemLabel;
	private UILabel cashLabel;
	
	/// <summary>
	/// CountChange components on the two labels animate value changes toward a target.
	/// </summary>
	private CountChange cashCount;
	private CountChange gemCount;
	
	
	private GameObject ShopBackGround;
	private GameObject SkipShopBackGround;
	private UILabel skipDescription;
	
	private GameObject DiamondView;
	private GameObject GoldView;
	
	private GameObject OthersPanelObj;
	private GameObject specialCamera;

	public RewardPopUp rewardPopUp;
	
	#endregion
	
	#region public member
    /// <summary>
    /// Set while the shop view is open, so repeated ShowShopType calls push only one back handler;
    /// CloseShop clears it.
    /// </summary>
    private bool isShopShowing;
    public bool IsShopShowing { get { return isShopShowing; } }
	public event Void_BoolHandler E_SetButtonState;

    public event Void_NoneHandler E_UpdateMoneyData;
	
    public event Void_NoneHandler E_Cancel;
	#endregion
	
	#region Mono
	private void Awake() {
		InitiateData();
		RegisterAllOfButtons();
	}
	#endregion
	
	#region public method
	
	/// <summary>
	/// Currency last chosen by SetShopType. Yes opens the matching view with it.
	/// </summary>
	private bool isGold = true;
	private string diamondStr = "You need more gems,do you want to go to the shop?";
	private string goldStr = "You need more cash,do you want to go to the shop?";
	
    public static ShopManager GetShopManager(Transform UIParent)
    {
        
        // GameObject.Find sees only active objects, so the root is kept active to let later calls
        // reuse this one instance.
        GameObject go = GameObject.Find("Shop_Parent(Clone)");
        if(!go)
        {
            go =  MonoBehaviour.Instantiate(ResourcesManager.LoadPrefab("Shop_Parent")) as GameObject;
            go.transform.parent = UIParent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // Hides every child, then reactivates only the root, so the shop starts invisible but
            // stays findable.
            go.SetActiveRecursively(false);
            go.active = true;
        }
        return go.GetComponent<ShopManager>();

    }

	//显示组件
	public void SetSkipPanel(bool isOpened, bool isGold = true, bool isJumped = true) {
        // Opening sets the message for the chosen currency, shows the prompt and its camera, asks
        // listeners to disable their buttons, and pushes a back handler that acts as No.
        if (isOpened)
        {
            SetShopType(isGold);
            SkipShopBackGround.SetActiveRecursively(true);

            OthersPanelObj.active = true;
            specialCamera.active = true;

            if (E_SetButtonState != null) E_SetButtonState(false);

            BackListener.PushBackMethod(() => { SkipNoBtnMethod(null); });
        }
        else
        {
			SkipShopBackGround.SetActiveRecursively(false);
			//背景图显示状态取决于是否是跳转过来的.
			if(isJumped == true) { 
                ShopBackGround.SetActiveRecursively(true);
                ShowShopType(isGold);
			} else {
				gameObject.SetActiveRecursively(false);
				gameObject.active = true;
                if (E_SetButtonState != null) E_SetButtonState(true);
                if (E_UpdateMoneyData != null) E_UpdateMoneyData();
			}
		}
    }
	
	private void SetShopType(bool isGold) {
		this.isGold = isGold;
		if(isGold == true) {
			skipDescription.text = goldStr;
		} else {
			skipDescription.text = diamondStr;
		}
	}
	
	//点击销商店,显示商店修改对应金钱数量,
	public void CloseShop(GameObject button) {
        // Same pattern as GetShopManager: the children are hidden while the root stays active for
        // later lookup.
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;

        isShopShowing = false;
        if (E_SetButtonState != null) E_SetButtonState(true);
        if (E_UpdateMoneyData != null) E_UpdateMoneyData();
        if (E_Cancel != null) E_Cancel();
        if (button != null)
        {
            BackListener.RemoveTopMethod();
        }
	}
	
	//设置显示类型
	public void ShowShopType(bool isGold) {
        Platform.HideFeatureView();
		backGroundTexture.gameObject.active = true;
		ShopBackGround.SetActiveRecursively(true);
		
		// Exactly one of the two views is visible, chosen by isGold.
		GoldView.SetActiveRecursively(isGold);
		DiamondView.SetActiveRecursively(!isGold);
		
		OthersPanelObj.active = true;
        specialCamera.active = true;

		BackGroundTextureSet();
		UpdateCashAndGem();
		ButtonSpriteSet(isGold);
		
		CashButtonSprite.transform.parent.Find("Close_Button").GetComponent<UISprite>().UpdateAnchors();
		CashButtonSprite.transform.parent.Find("Close_Button").GetComponent<UISprite>().ResetAnchors();

        // Tab buttons call this method again while the shop is open; the flag prevents stacking
        // duplicate close handlers.
        if (!isShopShowing)
            BackListener.PushBackMethod(() => { CloseShop(null); });
        isShopShowing = true;
        
	}
	
	//更新商店背景图
	public void BackGroundTextureSet() {
        backGroundTexture.mainTexture = ResourcesManager.LoadTexture(GameData.curCityName);
	}
	
	//钱.钻数量变化
	public void UpdateCashAndGem() {
        gemLabel.text = PlayerPrefsManager.Diamond.ToString();
        cashLabel.text = PlayerPrefsManager.Gold.ToString();
	}
	
	public void UpdateCashDynamic(int current, int target) {
		// Starts the label animating from current to target.
		cashCount.SetTargetValue(current, target);
	}
	
	public void UpdateDiamondDynamic(int current, int target) {
        gemCount.SetTargetValue(current, target);
	}
	
	//按钮背景设置
	private void ButtonSpriteSet(bool isGold) {
		// The selected tab gets the _7 sprites and the other tab the _8 sprites.
		if(isGold == true) {
			CashButtonSprite.spriteName = "cash_7";
			GemButtonSprite.spriteName = "gems_8";
		} else {
			CashButtonSprite.spriteName = "cash_8";
			GemButtonSprite.spriteName = "gems_7";
		}
	}
	
	//弹框选择跳转
	private void SkipYesBtnMethod(GameObject button) {
		
        // Pops the prompt's No handler before ShowShopType pushes the shop's close handler.
        BackListener.RemoveTopMethod();
        
		SetSkipPanel(false, isGold, true);
	}
	
	//弹框选择取消
	private void SkipNoBtnMethod(GameObject button) {
		// With isJumped false the isGold argument is unused; the shop is hidden and listeners are
		// restored.
		SetSkipPanel(false, false, false);
		if(E_Cancel != null) E_Cancel();

		if(button != null) {
			BackListener.RemoveTopMethod();
		}
	}

	//钻石商店
	private void DiamondPay(int index) {
		if(Platform.CheckNetworkAccess()){
            //0-5下标为钻石数据
		    Platform.Billing(Platform.coinSkus[index]);
		} else {
			Platform.ToastNetCantUse();
		}
	}
	
	//金钱商店
	private void GoldPay(int index) {
		// For example, Gold_1_Button passes index 0 and bills coinSkus[6].
		if(Platform.CheckNetworkAccess()) {
            //6-11下标为金币数据
			Platform.Billing(Platform.coinSkus[index + 6]);
		} else {
			Platform.ToastNetCantUse();
		}
	}
	#endregion
	
	#region private method
	private void RegisterAllOfButtons() {
        
		UIEventListener.Get(SkipShopBackGround.transform.Find("Yes_Button").gameObject).onClick+=SkipYesBtnMethod;
		UIEventListener.Get(SkipShopBackGround.transform.Find("No_Button").gameObject).onClick+=SkipNoBtnMethod;
		
		UIEventListener.Get(ShopBackGround.transform.Find("Close_Button").gameObject).onClick += CloseShop;
        UIEventListener.Get(ShopBackGround.transform.Find("Diamond_Button").gameObject).onClick += (button) => { ShowShopType(false); };
        UIEventListener.Get(ShopBackGround.transform.Find("Gold_Button").gameObject).onClick += (button) => { ShowShopType(true); };

		Transform dataBackGround = ShopBackGround.transform.Find("DataBackGround_Sprite");
        UIEventListener.Get(dataBackGround.Find("CashToShop_Button").gameObject).onClick += (button) => { ShowShopType(true); };
        UIEventListener.Get(dataBackGround.Find("GemToShop_Button").gameObject).onClick += (button) => { ShowShopType(false); };
		
		for(int i = 0; i < 6; i ++) {
			// A for-loop variable is shared by every iteration, so a copy gives each lambda its
			// own index from 0 to 5.
			int index = i;
			UIEventListener.Get(DiamondView.transform.Find("Diamond_" + (i + 1) + "_Button").gameObject).onClick 
				+= (button) => { DiamondPay(index); };
			UIEventListener.Get(GoldView.transform.Find("Gold_" + (i + 1) + "_Button").gameObject).onClick 
				+= (button) => { GoldPay(index); };
				
		}
		
	}
	
	private void InitiateData() {
		
		ShopBackGround = transform.Find("Shop_Panel").Find("BackGround_Parent").gameObject;
		backGroundTexture = transform.Find("Shop_Panel").Find("BackGround_Texture").GetComponent<UITexture>();
		
		SkipShopBackGround = transform.Find("Shop_Panel").Find("Skip_Sprite").gameObject;
		skipDescription = SkipShopBackGround.transform.Find("Description_Label").GetComponent<UILabel>();
		
		DiamondView = ShopBackGround.transform.Find("Diamond_Parent").gameObject;
		GoldView = ShopBackGround.transform.Find("Gold_Parent").gameObject;
		
		CashButtonSprite = ShopBackGround.transform.Find("Gold_Button").GetComponent<UISprite>();
		GemButtonSprite = ShopBackGround.transform.Find("Diamond_Button").GetComponent<UISprite>();
		
		Transform dataBackGround = ShopBackGround.transform.Find("DataBackGround_Sprite");
		
		gemLabel = dataBackGround.Find("Gems_Sprite").Find("Value_Label").GetComponent<UILabel>();
		cashLabel = dataBackGround.Find("Cash_Sprite").Find("Value_Label").GetComponent<UILabel>();
		
		OthersPanelObj = transform.Find("Shop_Panel").gameObject;
		specialCamera = transform.Find("Special_Camera").gameObject;
		
		// The reward popup is taken from a child, so this public field ends up set here whatever
		// was assigned before.
		rewardPopUp = transform.Find("RewardPopUp").GetComponent<RewardPopUp>();
		
		// These components sit on the same objects as the value labels that UpdateCashAndGem
		// writes.
		cashCount = cashLabel.GetComponent<CountChange>();
		gemCount = gemLabel.GetComponent<CountChange>();
	}
	#endregion
}
