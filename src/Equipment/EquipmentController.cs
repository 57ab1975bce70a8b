/*
 * Runs an equipment screen where the player browses suits, buys them with diamonds, equips them,
 * upgrades their level with gold and previews their skills. Start wires the view, model, buttons
 * and a shop manager, then shows the equipped suit. ChangeSuitShow rebuilds the whole panel from
 * the suit's CSV row and its saved ownership and level. Several handlers first check the
 * curButtonState flags. An open upgrade popup narrows those flags until cancel, confirm or a shop
 * cancel restores them. A guided first upgrade moves buttons onto a guide panel and walks an arrow
 * from upgrade to confirm to back.
 */
using UnityEngine;
using System;
using Equip;
using System.Collections.Generic;

public class EquipmentController : MVC_Controller {

	#region Structure
	/// <summary>
	/// Bit flags combined with | and tested with &amp;. The default suit|upgradeAndEquip (3) allows
	/// suit switching and upgrade or equip, while upgradePop alone (4) blocks both.
	/// </summary>
	private enum ButtonState{none = 0, suit = 1, upgradeAndEquip = 2, upgradePop = 4};
	/// <summary>
	/// Chooses which guide arrow SetArrowState leaves active; none hides every arrow.
	/// </summary>
	private enum arrow{upgrade, upgradeConfirm,back,none};

	/// <summary>
	/// Values start at 1, matching the suit IDs 1 to 5 that the switches in this class use.
	/// </summary>
	public enum	 suitEnum{white = 1,black,red, spider,blue};
	private ButtonState curButtonState = ButtonState.suit | ButtonState.upgradeAndEquip;
	private const int ButtonMax = 3;
	#endregion 
	/// <summary>
	/// Cleared during the guided upgrade and set again once the back arrow is shown.
	/// </summary>
	private bool canClickBackButton = true;
	private bool canClickBuyButton = true;
	private SkillUI skillUI;
	//equimentBoatds的Transform
	private Transform equipmentBoardTrans;
	//剛開始的equipmentBoards的位子
	private Vector3 equipmentBoardOrignPos;
	//商店管理
	private ShopManager shopManager;

	[SerializeField]
	private UIPanel guide_Panel;
	/// <summary>
	/// Set only by GuideControll. While true, upgrade cancel is ignored, the shop buttons do
	/// nothing and the sale popup is skipped.
	/// </summary>
	private bool isGuideUpgrade = false;
	
	/// <summary>
	/// Both click flags are driven together by shopManager.E_SetButtonState. This one gates suit
	/// switching, and the next one gates upgrade confirm.
	/// </summary>
	private bool canClickEquipBtn = true;
	private bool canClickUpgradeAndCancelBtn = true;

	//導引元件
	private GameObject equipButtonObj;
	private GameObject upgradeButtonObj;
	private GameObject upgradeConfirmButton;
	private GameObject backButton;
	/// <summary>
	/// A single slot: moving a second object onto the guide panel overwrites it, so a restore uses
	/// the parent of the most recently moved object.
	/// </summary>
	private Transform targetParent;
	private GameObject StarLevel;
	private GameObject guidePanel;
	private GameObject arrowParent;
	private GameObject upgradeArrow;
	private GameObject upgradeConfirmArrow;
	private GameObject backArrow;
	/// <summary>
	/// Captured in InitiateData and restored by ChangePanelPosition(false).
	/// </summary>
	private Vector3 upperOrignPos;
	private Vector3 skillOrignPos;
	private Transform upperTrans;
	private Transform skillTrans;

	[SerializeField]
	private UISprite upgradeBack;
	[SerializeField]
	private UISprite upgradeFoward;

	[SerializeField]
	private UISprite buyback;
	[SerializeField]
	private UISprite buyFoward;
	//商品Sprites
	private UISprite combinedBtnSprite;
	private UISprite suitMiniIcon;
	private UILabel LevelLabel;
	private UISprite starSprite;
	[SerializeField]
	private UISprite[] suitBtnSprites;
	
	//鏡頭控3D制器
	[SerializeField]
	private EquipmentCameraController equipCamera;
	/// <summary>
	/// The to positions of these tweens are computed at runtime by InitiateTweenPositionData.
	/// </summary>
	private TweenPosition equipBoardTween;
	private TweenPosition leftEquipBtnTween;
	[SerializeField]
	private TweenPosition playerTween;
	
	/// <summary>
	/// Kept so that SkillShowAnimationFinish can remove itself from equipBoardTween.onFinished
	/// after it runs.
	/// </summary>
	private EventDelegate finishDelegate;
	
	[SerializeField]
	private SkillShowModel skillShowModel;
	private EquipControllUI equipControllUI;
	
	/// <summary>
	/// Cached by SkillShow for use when the board tween finishes.
	/// </summary>
	private string skill_1;
	private string skill_2;
	private string skill_3;
	
	private EquipmentModel model;
	private EquipmentView view;
	[SerializeField]
	private Transform RenderTransfrom;
	
	//檢視裝備模式
	[SerializeField]
	private DisplayControll displayControll;
	
	//CSV裝備模式管理
	private Dictionary<int,CSV_Equipment> equipDic;
	private UISprite diamondSprite;
	private GameObject orObj;
	private SaleUI saleUI;
	private GameObject gemObj;
	private UILabel gemValue;
	private GameObject buyButton;

	//設定增加ShopManger
	private void SetShopManager()
	{
		// view must already be set here, because view.UpdateData is read when it is subscribed.
		shopManager = ShopManager.GetShopManager(transform);
		
		shopManager.E_SetButtonState += delegate(bool canClick) {
			canClickUpgradeAndCancelBtn = canClick;
			canClickEquipBtn = canClick;				
		};
		
		shopManager.E_UpdateMoneyData += view.UpdateData;


		// RegisterAllOfButtons adds a second E_Cancel handler that resets curButtonState.
		shopManager.E_Cancel += () => 
		{
			displayControll.modelShow(model.curSuitID);
		};
	}
	
	//改變equipBoard的Panel到正常的
	private void ChangeNormalPanel(GameObject button)
	{
		// This overload matches the UIEventListener click signature and always shows the board.
		ChangeNormalPanel(true);	
	}
	
	//直接宣告改變equipBoard到正常的狀態
	private void ChangeNormalPanel(bool isShow)
	{
		if(!isShow)
		{
			// When hidden, the board is moved to x = 5000 instead of being deactivated; the
			// upgrade popup, skip panel and shop are closed as well.
			equipmentBoardTrans.localPosition 	= Vector3.right * 5000f;	
			view.UpgradePopShow(false);
			shopManager.SetSkipPanel(false, false, false);
			shopManager.CloseShop(null);
		}
		else
		{
			equipmentBoardTrans.localPosition   = equipmentBoardOrignPos;
			displayControll.modelShow(model.curSuitID);	
		}
	}
	
	
	
	//Skill得到事件
	private void SkillGetEvent(int ID)
	{
		// Passing null selects the GameObject overload, which restores the board.
		ChangeNormalPanel(null);
		ChangeSuitShow(ID);
		model.curSuitID = ID;
	}

	//初始化遊戲介面資料
	private void InitiateInterfaceData()
	{	
		equipmentBoardTrans = transform.Find("EquipmentBackBord_Sprite");
		
		// Saved so that ChangeNormalPanel(true) can return the board here.
		equipmentBoardOrignPos = equipmentBoardTrans.localPosition;
	}

	/// <summary>
	/// The last step of the guided upgrade, attached to the star light's fade in
	/// UpgradePopConfirmMethod. It raises the back button above the guide panel, points the arrow
	/// at it and allows back again.
	/// </summary>
	private void StarFinishEvent()
	{
		SetDepthShow(backButton,false);
		SetArrowState(arrow.back);
		canClickBackButton = true;
	}

	private void SetArrowState(arrow _arrow)
	{
		// Every arrow is deactivated recursively and then only the parent is reactivated, so at
		// most the one arrow chosen below ends up active.
		arrowParent.SetActiveRecursively(false);
		arrowParent.active = true;

		switch (_arrow)
		{
			case arrow.upgrade:
			upgradeArrow.active = true;
			break;
			case arrow.upgradeConfirm:
			upgradeConfirmArrow.active = true;
			break;
			case arrow.back:
			backArrow.active = true;
			break;
			case arrow.none:
			break;
		}
	}

	//開始做導引
	private void GuideControll()
	{
		// Runs only while the saved guide state is Guide. The state becomes upgradeAndEquip alone,
		// so suit buttons are ignored, and back and skill buttons are blocked.
		if(PlayerPrefsManager.EquipLevelUpGuideState == GuideState.Guide)
		{
			curButtonState = ButtonState.upgradeAndEquip;
			isGuideUpgrade = true;
			canClickBackButton = false;
		
			guidePanel.SetActiveRecursively(true);
		
			SetDepthShow(upgradeButtonObj,false);
			SetArrowState(arrow.upgrade);
			
			skillUI.canClickBtn = false;
		}				
		
	}

	private void skillRigesterEvent()
	{
		SetDepthShow(backButton,false);
		SetArrowState(arrow.back);
		canClickBackButton = true;
	}

	//設定添加子物件到GuideClipping
	private void SetDepthShow(GameObject target, bool isback)
	{
		// When isback is false, the code records the current parent and moves the target and all
		// its children to the guide panel's layer and parent. When it is true, they go back to the
		// recorded parent and its layer.
		target.SetActiveRecursively(true);
		
		if(!isback)
		{
			targetParent = target.transform.parent;
			M_SetLayer(target, guidePanel.layer);

			target.transform.parent = guidePanel.transform;
		}
		else
		{
			M_SetLayer(target, targetParent.gameObject.layer);
			target.transform.parent = targetParent;
		}
		
		// Toggling the object off and on makes its disable and enable handlers run again under the
		// new parent.
		target.SetActiveRecursively(false);
		target.SetActiveRecursively(true);
	}

	private void M_SetLayer(GameObject target ,int layer)
	{
		// This overload returns only active objects and includes the target itself, which is why
		// SetDepthShow activates the target first.
		foreach (Transform obj in target.GetComponentsInChildren<Transform>())
		{
			obj.gameObject.layer = layer; 
		}
	}

	//change the Panel's position
	public void ChangePanelPosition(bool isMid)
	{
		// ChangeSuitShow uses the mid layout for suits 1 to 3, which puts the upper part at y =
		// -20 and the skill panel 30 units below its origin. Suits 4 and 5 use the saved origins.
		if(isMid)
		{
			upperTrans.localPosition = Vector3.up * -20f;
			skillTrans.localPosition = skillOrignPos - Vector3.up * 30f;
		}
		else
		{
			upperTrans.localPosition = upperOrignPos;
			skillTrans.localPosition = skillOrignPos;
		}
	}
	
	//更新合體button的狀態
	public void UpdateCombinedBtnState(int suitID)
	{
		// The button shows only when this suit is unowned and the previous suit is owned. It
		// displays the previous suit's level out of 8 and can be clicked only at 8. For example,
		// with suit 3 unowned and suit 2 at level 5, it shows a red 5/8 and is disabled. Suit 1
		// never shows it.
		if(suitID == 1)
		{
			combinedBtnSprite.gameObject.SetActiveRecursively(false);
		}
		else
		{
			if(PlayerPrefsManager.GetHaveSuit(suitID))
			{
				combinedBtnSprite.gameObject.SetActiveRecursively(false);
			}
			else
			{
				if(!PlayerPrefsManager.GetHaveSuit(suitID - 1))
				{
					combinedBtnSprite.gameObject.SetActiveRecursively(false);
				}
				else
				{
					combinedBtnSprite.gameObject.SetActiveRecursively(true);
					MiniIconSet(suitID);
					int suitLevel = PlayerPrefsManager.GetSuitLevel(suitID - 1);
					LevelLabelSet(suitLevel);
					BtnStateSet(suitLevel == 8);
				}

			}
		}
	}
	
	//設定合體Button的資料
	private void GetBtnMethod(GameObject button)
	{	
		// Grants the current suit at no cost and then equips it through EquipButtonMethod, which
		// applies its own state check.
		int suitID = model.curSuitID;
		
		PlayerPrefsManager.SetHaveSuit(suitID,true);
		EquipButtonMethod(null);
	}

	
	//設定小圖miniIcon
	private void MiniIconSet(int suitID)
	{
		// Only IDs 2 to 5 have a sprite; any other ID leaves the icon unchanged.
		switch (suitID)
		{
			case 2:
				suitMiniIcon.spriteName = "equip_icon_1_3";
			break;
			case 3:
				suitMiniIcon.spriteName = "equip_icon_2_3";
			break;	
			case 4:
				suitMiniIcon.spriteName = "equip_icon_3_3";
			break;
			case 5:
				suitMiniIcon.spriteName = "equip_icon_4_3";
			break;
		}

	}

	//設定Button的作用狀態
	private void BtnStateSet(bool canClick)
	{
		if(canClick)
		{
			combinedBtnSprite.spriteName = "button";
			// Turning the collider off stops the button from receiving clicks.
			combinedBtnSprite.collider.enabled = true;
			starSprite.spriteName = "star_3";
		}
			
		else
		{
			combinedBtnSprite.spriteName = "button_5";
			combinedBtnSprite.collider.enabled = false;
			starSprite.spriteName = "star_3";
		}
	}

	//設定LevelLabel
	private void LevelLabelSet(int num)
	{
		if(num == 8)
		{
			// NGUI color tags show green 8/8 at the maximum. Any other level shows in red, for
			// example 5 gives "[ff0000]5[-]/[000000]8[-]".
			LevelLabel.text = "[00ff00]8[-]/[000000]8[-]";
		}
		else
		{
			LevelLabel.text = "[ff0000]" + num + "[-]/[000000]8[-]";
		}
	}
	
	//設定按鈕方法
	private void SetSuitBtnSprite(int suitID)
	{
		// Index i holds suit ID i+1. The selected suit gets the plain sprite and the others get
		// the "_2" variant; for suit 2, index 1 becomes "equip_icon_2" and index 0 becomes
		// "equip_icon_1_2".
		for (int i = 0; i < suitBtnSprites.Length; i++) 
		{
			if(suitID - 1 == i)
			{
				suitBtnSprites[i].spriteName = "equip_icon_" + (i + 1);
			}
			else
			{
				suitBtnSprites[i].spriteName = "equip_icon_" + (i + 1) + "_2";
			}
		}
	}
	
	//設定SuitButton的方法
	public void SuitButtonMethod(GameObject button)
	{
		if((curButtonState & ButtonState.suit) != 0)
			if(canClickEquipBtn)
			{
				// The ID is the second underscore-separated part of the button name, so a name
				// like "Suit_3" gives 3. A name with no underscore or a non-numeric part throws.
				int suitID = int.Parse(button.name.Split('_')[1]);
				
				// Clicking the suit already shown does nothing.
				if(model.curSuitID != suitID)
				{
					model.curSuitID = suitID;
					ChangeSuitShow(suitID);
				}
			}

	}

	/// <summary>
	/// Rebuilds the panel for SuitID but does not set model.curSuitID, so callers set it
	/// themselves. The stat arrays are indexed by the saved level, so they need an entry at every
	/// level that can be reached. A missing ID throws KeyNotFoundException.
	/// </summary>
	private void ChangeSuitShow(int SuitID)
	{


		SetSuitBtnSprite(SuitID);
		displayControll.modelShow(SuitID);
		
		CSV_Equipment csv = equipDic[SuitID];
		int curSuitLevel = PlayerPrefsManager.GetSuitLevel(SuitID);
		
		view.ChangeSuitName(csv.SuitName);
		view.AttackSpeedChange(csv.AttackSpeed[curSuitLevel]);
		view.MoveSpeedChange(csv.MoveSpeed[curSuitLevel]);

		UpdateCombinedBtnState(SuitID);

		//設定位置"
		if(SuitID > 3)
			ChangePanelPosition(false);
		else
			ChangePanelPosition(true);



		//如果有致裝備的話_顯示星星和升級按鈕
		if(PlayerPrefsManager.GetHaveSuit(SuitID))
		{
			view.StarLevelShow(true, PlayerPrefsManager.GetSuitLevel(SuitID));

			if(PlayerPrefsManager.GetSuitLevel(SuitID) < 8)
			{
				//如果是現在裝備的話
				if(model.curSuitID == PlayerPrefsManager.CurEquipSuit)
				{
					//顯示升級按鈕
					view.UpgradeBtnStateSet(true);
					view.SetEquipBtnPos(false);
				}
				else
				{
					//顯示升級按鈕
					view.UpgradeBtnStateSet(true);	
					view.SetEquipBtnPos(false);
				}
			}
			else
			{
				//顯示升級按鈕
				view.UpgradeBtnStateSet(false);	
				view.SetEquipBtnPos(true);
			}
		}
		else
		{		
			//不顯示星星和升級按鈕
			view.StarLevelShow(false, 0);
			view.UpgradeBtnStateSet(false);	
			view.SetEquipBtnPos(true);
		}

		//如果已經購買了
		if(PlayerPrefsManager.GetHaveSuit(SuitID))
		{
			//不必顯示購買解鎖
			view.SetLevelLimitShow(false, string.Empty,string.Empty);
			
			//狀態Equipment
			if(PlayerPrefsManager.CurEquipSuit == SuitID)
			{
				view.EquipBtnStateSet(EquipControllView.EquipBtnState.EQUIP);
			}
			else
			{
				view.EquipBtnStateSet(EquipControllView.EquipBtnState.CHANGE);
			}

			//隱藏購買
			BuyButtonStateControll(false);
		}
		else
		{
			//如果到達限制的解鎖裝備
			int limiteIndex = SuitID - 1;
			
			// Suit 1 gives limiteIndex 0, so when unowned it is always buyable. For other suits,
			// an unowned previous suit shows a lock message naming both suits and hides the buy
			// button.
			if(limiteIndex > 0 && !PlayerPrefsManager.GetHaveSuit(limiteIndex))
			{
				view.SetLevelLimitShow(true, equipDic[limiteIndex].SuitName, equipDic[SuitID].SuitName);

				BuyButtonStateControll(false);
				
			}
			else
			{

				//顯示購買按鈕
				BuyButtonStateControll(true, csv.PriceValue);

				//不必顯示必須解鎖
				view.SetLevelLimitShow(false, string.Empty, string.Empty);
				
			}
			
			view.EquipBtnStateSet(EquipControllView.EquipBtnState.BUY);
		}		
		
		skillUI.ChangeSuit(SuitID);
	}
	
	//初始化Tween位置的數字
	private void InitiateTweenPositionData()
	{
		//計算基準的視窗高度單位/實際的畫面
		float heightRatio = (float)GetComponent<UIRoot>().activeHeight / (float)Screen.height;
	
		//算出實際上面看到的長度
		int actualWidth = (int)(Screen.width * heightRatio);
		
		
		//設定控制EquipBoard
		equipBoardTween.to = equipBoardTween.from - equipBoardTween.from.x * Vector3.right + (actualWidth / 2 + 200) * Vector3.right;
		leftEquipBtnTween.to = leftEquipBtnTween.from - leftEquipBtnTween.from.x * Vector3.right +  (-200 - actualWidth / 2) * Vector3.right;
		// This is the world x of the screen's left edge at RenderTransfrom's depth; the player
		// slides to one unit beyond it.
		float xpos = Camera.main.ViewportToWorldPoint(
			new Vector3(0f,0f, RenderTransfrom.position.z - Camera.main.transform.position.z)).x;
		playerTween.to = playerTween.from - playerTween.from.x * Vector3.right + (xpos - 1f) * Vector3.right;

	}
	
	
	//控制桌子的滑動
	private void SkillTweenControll(bool isShow)
	{
		if(isShow)
		{
			equipBoardTween.PlayForward();
			leftEquipBtnTween.PlayForward();
			playerTween.PlayForward();
		}
		else
		{
			equipBoardTween.PlayReverse();
			leftEquipBtnTween.PlayReverse();
			playerTween.PlayReverse();
		}
	}
	
	//技能展示
	private void SkillShow(string skill_1, string skill_2, string skill_3)
	{
		this.skill_1 = skill_1;
		this.skill_2 = skill_2;
		this.skill_3 = skill_3;
		
		SkillTweenControll(true);

		// A new delegate is made on every show and removed when the animation finishes, so
		// repeated shows do not stack callbacks.
		finishDelegate = new EventDelegate(SkillShowAnimationFinish);

		equipBoardTween.onFinished.Add(finishDelegate);
		
		//鏡頭的控制
		equipCamera.CameraMoveStart(true);
	}
	
	
	//技能運動展現完成的話
	private void SkillShowAnimationFinish()
	{
		
		skillShowModel.ModelShow(model.curSuitID);
		skillShowModel.ChangeState(skill_1, skill_2, skill_3);
		
		equipBoardTween.RemoveOnFinished(finishDelegate);
		
		equipControllUI.EquiControllPanelShow(true);
		equipControllUI.LightPosChange(4);
		equipControllUI.SkillChange(skill_1, skill_2, skill_3);

	}
	/// <summary>
	/// Subscribed to skillShowModel.E_SkillShowDone. It reverses the slides and camera move and
	/// hides the control panel.
	/// </summary>
	public void SkillShowDone()
	{
		SkillTweenControll(false);
		equipCamera.CameraMoveStart(false);
		equipControllUI.EquiControllPanelShow(false);
	}
	
	//----------------============================--------------------//
	//組建
	protected override void Start ()
	{
		//初始化基礎資料
		base.Start ();
		// The order here matters. InitiateData fetches the objects and the shopManager that
		// RegisterAllOfButtons and GuideControll use, and InitiateController runs last to show the
		// equipped suit.
		view.InitiateData(transform);

		//初始化資料
		InitiateData();

		//初始化視覺
		view.InitiateView();

		//註冊所有按鈕
		RegisterAllOfButtons();
		

		//初始化介面資料
		InitiateInterfaceData();
		
		// After the star animation, a full refresh updates the level-dependent buttons.
		view.E_StarAnimationFinish += () => {
			ChangeSuitShow(model.curSuitID);
		};

		//如果是引導升級的話
		GuideControll();

		//初始化控制器
		InitiateController();
		// The device back key goes through BackBtnMethod, so it respects canClickBackButton.
		BackListener.ChangeBaseBack(delegate {
			BackBtnMethod(null);
		});

		SalePopUpController();

	}
	
	//SalePopUp控制
	private void SalePopUpController()
	{

		//只發生在沒有解鎖完全的情況
		if(PlayerPrefsManager.GetHaveSuit(2) && PlayerPrefsManager.GetHaveSuit(3)) return;
		
		//是否要引導升級的話
		if(!isGuideUpgrade)
		{
			// A saved visit counter: the popup shows at 0, 2 and 4 and is skipped at 1 and 3. From
			// 5 on no case matches and the counter stops, so the popup shows at most three times.
			switch (PlayerPrefsManager.SalePopTimesInEquipmentScene) 
			{
				case 0:
				case 2: 
				case 4:
					saleUI.SalePanelShow();
					PlayerPrefsManager.SalePopTimesInEquipmentScene++;
					break;
				case 1:
				case 3:
					PlayerPrefsManager.SalePopTimesInEquipmentScene++;
					break;
			}		
		}
	}
	
	//設定遊戲介面
	private void InitiateData()
	{
		// Children are found by name, so a missing child causes a NullReferenceException on the
		// following access.
		equipDic = CSVManager.Instance.CSV_EquipmentDic;
		Transform backBordTrans = transform.Find("EquipmentBackBord_Sprite");
		
		buyButton = backBordTrans.Find("Buy_Button").gameObject;

		
		// Creates shopManager before RegisterAllOfButtons subscribes to its E_Cancel.
		SetShopManager();
		gemObj = backBordTrans.Find("Buy_Button").Find("Gem_Sprite").gameObject;
		gemValue = gemObj.transform.Find("Gem_Label").GetComponent<UILabel>();
		
		equipButtonObj = backBordTrans.Find("Equip_Button").gameObject;
		upgradeButtonObj = backBordTrans.Find("Upgrade_Button").gameObject;

		guidePanel = transform.Find("Guide_Panel").gameObject;
		upperTrans = backBordTrans.Find("UpperParent");
		
		
		//設定guidePanel的物件
		Transform arrowTrans = guidePanel.transform.Find("ArrowsParent");
		arrowParent = arrowTrans.gameObject;
		upgradeArrow = arrowTrans.Find("Upgrade").gameObject;
		upgradeConfirmArrow = arrowTrans.Find("UpgradeConfirm").gameObject;
		upgradeConfirmButton = transform.Find("Panel_1").Find("Upgrade_PopUp").Find("Confirm_Button").gameObject;
		StarLevel = upperTrans.Find("StarLevel_Parent").Find("Star_1").gameObject;
		backArrow = arrowTrans.Find("Back").gameObject;
		backButton = transform.Find("UpUI_Parent").Find("Back_Button").gameObject;
		
		
		skillUI = backBordTrans.Find("SkillBackGround_Panel").GetComponent<SkillUI>();
		diamondSprite = gemObj.GetComponent<UISprite>();
		orObj = backBordTrans.Find("OR_Label").gameObject;
		
		//設定星星合併按鈕
		combinedBtnSprite = backBordTrans.Find("Get_Button").GetComponent<UISprite>();
		suitMiniIcon = combinedBtnSprite.transform.Find("MiniIcon").GetComponent<UISprite>();
		LevelLabel = combinedBtnSprite.transform.Find("Label").GetComponent<UILabel>();
		starSprite = combinedBtnSprite.transform.Find("Star").GetComponent<UISprite>();
		//設定Equipboard的Tween參數
		equipBoardTween = backBordTrans.GetComponent<TweenPosition>();
		leftEquipBtnTween = transform.Find("Button_500").GetComponent<TweenPosition>();
		
		// Needs both tweens assigned just above.
		InitiateTweenPositionData();

		skillUI.E_PlayButton += new SkillUI.SkillHandler(SkillShow);

		skillTrans = skillUI.transform;
		
		// Saved before InitiateController can call ChangePanelPosition.
		upperOrignPos = upperTrans.localPosition;
		skillOrignPos = skillTrans.localPosition;
		
		skillShowModel.E_SkillShowDone += SkillShowDone;

		equipControllUI = transform.Find("PlayerControll").GetComponent<EquipControllUI>();
		saleUI = transform.Find("Sale_Panel").GetComponent<SaleUI>();
	}


	//得到_Name
	protected override void InitiateName()
	{
		_name = "Equipment";
	}

	private void InitiateController()
	{
		ChangeSuitShow(PlayerPrefsManager.CurEquipSuit);
		model.curSuitID = PlayerPrefsManager.CurEquipSuit;
	}
	

	//   ----==============================-------------------//
	
	//返回主選單
	private void BackBtnMethod(GameObject button)
	{
		//切換主選單
		if(canClickBackButton)
			Singleton<SceneManager>.Instance.LoadScene(SceneName.GameMenuScene);
	}
	
	
	//註冊按鈕
	private void RegisterAllOfButtons()
	{
		//BACK BUTTON
		UIEventListener.Get(transform.Find("UpUI_Parent").Find("Back_Button").gameObject).onClick += BackBtnMethod;
		
		//裝備Button
		UIEventListener.Get(equipButtonObj).onClick += EquipButtonMethod;
		
		//升級BUTTON
		UIEventListener.Get(upgradeButtonObj).onClick += UpgradeButtonMethod;
		UIEventListener.Get(upgradeButtonObj).onPress += delegate(GameObject button, bool isPressed) {
			
			// Press visuals change only while the upgradeAndEquip flag is set.
			if((curButtonState & ButtonState.upgradeAndEquip) != 0)
			{
				if(isPressed)
				{
					
					upgradeBack.spriteName = "button_2";
					upgradeFoward.spriteName = "button_Upgrade2";

				}
				else
				{
					upgradeBack.spriteName = "button";
					upgradeFoward.spriteName = "button_Upgrade";
				}
			}			
		};
		
		//升級的取消或者確認
		Transform upgradeConfirmPanelTs = transform.Find("Panel_1").Find("Upgrade_PopUp");
		UIEventListener.Get(upgradeConfirmPanelTs.Find("Cancel_Button").gameObject).onClick += UpgradePopCancelMethod;
		UIEventListener.Get(upgradeConfirmPanelTs.Find("Confirm_Button").gameObject).onClick += UpgradePopConfirmMethod;
		
		//商店按鈕
		Transform shopButtonTs = transform.Find("UpUI_Parent").Find("Data_Sprite");

		UIEventListener.Get( shopButtonTs.Find("GemToShop_Button").gameObject).onClick += delegate(GameObject button) {
			// The false or true argument picks the shop type; the click is ignored during the
			// guided upgrade.
			if(!isGuideUpgrade)
				shopManager.ShowShopType(false);
		};
		
		UIEventListener.Get(shopButtonTs.Find("CashToShop_Button").gameObject).onClick += delegate(GameObject button) {
			if(!isGuideUpgrade)
				shopManager.ShowShopType(true);
		};
		
		//購買功能
		UIEventListener.Get(buyButton).onClick += BuyButtonMethod;
		UIEventListener.Get(buyButton).onPress += delegate(GameObject button, bool isPressed) {
			if((curButtonState & ButtonState.upgradeAndEquip) != 0)
			{
				if(isPressed)
				{
					buyback.spriteName = "button_2";
					buyFoward.spriteName = "button_BUY2";
					diamondSprite.spriteName = "gems__2";
					gemValue.color = Color.white;
				}
				else
				{
					buyback.spriteName = "button";
					buyFoward.spriteName = "button_BUY";
					gemValue.color = Color.black;
					diamondSprite.spriteName = "gems__1";
				}
			}			
		};

		shopManager.E_Cancel += () => {
			curButtonState = ButtonState.suit | ButtonState.upgradeAndEquip;
		};
		
		//SUIT BUTTON
		for (int i = 0; i < suitBtnSprites.Length; i++) 
		{
			// All suit buttons share one handler, which tells them apart by name.
			UIEventListener.Get(suitBtnSprites[i].gameObject).onClick += SuitButtonMethod;
		}	
		
		
		
		//增加星星按鈕
		UIEventListener.Get(combinedBtnSprite.gameObject).onClick += GetBtnMethod;
		// The press visuals here do not depend on curButtonState.
		UIEventListener.Get(combinedBtnSprite.gameObject).onPress += delegate(GameObject button, bool isPressed) {
			if(isPressed)
			{
				combinedBtnSprite.spriteName = "button_149_2";
				starSprite.spriteName = "star_4";
			}
			else
			{
				combinedBtnSprite.spriteName = "button";
				starSprite.spriteName = "star_3";
			}

		};
	}
	
	protected override void UseMVC()
	{
		// model and view stay null until this runs.
		Singleton<MVC_MainController>.Instance.RegisterController<EquipmentController>(gameObject);
		model = Singleton<MVC_MainController>.Instance.RegisterModel<EquipmentModel>();
		view = Singleton<MVC_MainController>.Instance.RegisterView<EquipmentView>(gameObject);
	}
	
	//購買功能執行BTN
	private void BuyButtonMethod(GameObject button)
	{
		if (canClickBuyButton) 
		{
			// The price comes from the current suit's CSV row. Without enough diamonds the shop
			// skip panel opens; otherwise the suit is granted, equipped and redrawn, and the
			// diamonds are deducted.
			int diamond = equipDic [model.curSuitID].PriceValue;
			if (PlayerPrefsManager.Diamond < diamond) 
			{
				shopManager.SetSkipPanel (true, false,true);
			} 
			else 
			{
				PlayerPrefsManager.SetHaveSuit (model.curSuitID, true);
				EquipButtonMethod (null);
				ChangeSuitShow (model.curSuitID);
				PlayerPrefsManager.Diamond -= diamond;
				view.UpdateData();
			}
		}

	}
	
	//控制Buy Button的資料
	private void BuyButtonStateControll(bool isShow,int value = 0)
	{
		// The buy button, gem icon and "or" label show and hide together; the price text is
		// written only when they are shown.
		if(isShow)
		{
			buyButton.SetActiveRecursively(true);
			gemObj.SetActiveRecursively(true);
			gemValue.text = value.ToString();
			orObj.SetActiveRecursively(true);
		}
		else
		{
			buyButton.SetActiveRecursively(false);
			gemObj.SetActiveRecursively(false);
			orObj.SetActiveRecursively(false);
		}
	}
	
	//被裝備的話增加功能執行BTN
	private void EquipButtonMethod(GameObject button)
	{
		// Saves the equipped suit, redraws the panel and recomputes the player's properties, then
		// sets the skill panel for that suit. IDs outside 1 to 5 leave the skills unchanged.
		if((curButtonState & ButtonState.upgradeAndEquip) != 0)
		{
			PlayerPrefsManager.CurEquipSuit = model.curSuitID;
			ChangeSuitShow(model.curSuitID);

			//更新控制器裡面的資料
			Singleton<PlayerInfo>.Instance.UpdatePlayerProperty();
			
			switch (model.curSuitID) {
				case 1:
					skillUI.ChangeSkill(1,0);
				break;
				case 2:
					skillUI.ChangeSkill(2,2);
				break;
				case 3:
					skillUI.ChangeSkill(3,4);
				break;
				case 4:
					skillUI.ChangeSkill(4,6);
				break;
				case 5:
					skillUI.ChangeSkill(5,9);
				break;
			}
		}
	}
	
	//升級的面板資料更新
	private void UpdateGradePopUpPanelData()
	{
		CSV_Equipment csv = equipDic[model.curSuitID];
		int level = PlayerPrefsManager.GetSuitLevel(model.curSuitID);
		
		// Stored in the model so that UpgradePopConfirmMethod can charge it.
		model.upgradeCostMoney = (int)csv.UpgradeValue[level];
		view.UpgradeMoneyCostChange (model.upgradeCostMoney);
		
		//攻速
		int attackSpeedValue = Convert.ToInt32 (csv.AttackSpeed[level] * 100f);
		int attackSpeedIncreaseValue = Convert.ToInt32 (csv.AttackSpeed[level + 1] * 100f - attackSpeedValue);
		view.ChangeAttackValuePopLabel (attackSpeedValue, attackSpeedIncreaseValue);
		
		//移速
		int moveSpeedValue = Convert.ToInt32 (csv.MoveSpeed[level] * 100f);
		int moveSpeedIncreaseValue = Convert.ToInt32 (csv.MoveSpeed[level + 1] * 100f - moveSpeedValue);
		view.ChangeMoveValuePopLabel (moveSpeedValue, moveSpeedIncreaseValue);
	}

	//升級的功能執行BTN
	private void UpgradeButtonMethod(GameObject button)
	{
		if((curButtonState & ButtonState.upgradeAndEquip) != 0)
		{
			// At or past the last AttackSpeed index no popup opens, which keeps level + 1 in
			// range.
			if(PlayerPrefsManager.GetSuitLevel(model.curSuitID) >= equipDic[model.curSuitID].AttackSpeed.Length - 1)
				return;

			view.UpgradePopShow(true);
			
			UpdateGradePopUpPanelData();
			
			// Returns the upgrade button to its parent, raises the confirm button and points the
			// arrow at it. The guide is saved as Done here.
			if(isGuideUpgrade)
			{
				SetDepthShow(upgradeButtonObj,true);
				SetArrowState(arrow.upgradeConfirm);
				
				SetDepthShow(upgradeConfirmButton,false);
				PlayerPrefsManager.EquipLevelUpGuideState = GuideState.Done;
			}

			// Only the upgradePop flag remains set, so suit switching, upgrade, equip and the
			// press visuals on upgrade and buy are blocked until cancel or confirm restores the
			// flags.
			curButtonState = ButtonState.upgradePop;
			
			BackListener.PushBackMethod(delegate {
				UpgradePopCancelMethod(null);
			});
		}
	}

	//升級的PopUp的_Cancel
	private void UpgradePopCancelMethod(GameObject button)
	{

		// Ignored during the guided upgrade, so the guide cannot be cancelled.
		if(!isGuideUpgrade)
		{
			view.UpgradePopShow(false);
			displayControll.modelShow(model.curSuitID);
			curButtonState = ButtonState.suit | ButtonState.upgradeAndEquip;
			// A null button means the call came from the pushed back handler, so the stack is left
			// alone here.
			if(button != null)
				BackListener.RemoveTopMethod();
		}

	}
	
	//升級的PopUp的_Confirm
	private void UpgradePopConfirmMethod(GameObject button)
	{

		if(canClickUpgradeAndCancelBtn)
		{
			// With enough gold, the cost is deducted, the header and popup are refreshed and the
			// popup is closed before the level rises.
			if(PlayerPrefsManager.Gold >= model.upgradeCostMoney)
			{
				//成功升星
				PlayerPrefsManager.Gold -= model.upgradeCostMoney;
				
				view.UpdateData();
				
				UpdateGradePopUpPanelData();

				view.UpgradePopShow(false);
				displayControll.modelShow(model.curSuitID);
				
				int level = PlayerPrefsManager.GetSuitLevel(model.curSuitID);
				PlayerPrefsManager.SetSuitLevel(model.curSuitID, level+1);
				
				// Reaching level 8 unlocks the next suit for free; for example, suit 2 going from
				// 7 to 8 grants suit 3. Suit 5 has no next suit.
				if((level + 1 == 8) && model.curSuitID < 5)
				{
					PlayerPrefsManager.SetHaveSuit(model.curSuitID + 1, true);
				}
				
				// Receives the level before the increment.
				view.TweenAlphaSet(level);

				if(!isGuideUpgrade)
				{
					curButtonState = ButtonState.suit | ButtonState.upgradeAndEquip;
					// The first non-guided upgrade is reported once, and the flag is saved.
					if(PlayerPrefsManager.Flurry_FirstInitiatveUpgrade == false)
					{
						MyFlurry.Initiative_upgrade();

						PlayerPrefsManager.Flurry_FirstInitiatveUpgrade = true;
					}
				}
				else
					MyFlurry.UpgradeGuideDone();

				//玩家屬性更新_*多載
				Singleton<PlayerInfo>.Instance.UpdatePlayerProperty();


				// Pops the back handler pushed by UpgradeButtonMethod. The other branch pops it
				// too.
				BackListener.RemoveTopMethod();
			}
			else
			{
				BackListener.RemoveTopMethod();
				// curButtonState stays upgradePop here until a shop cancel resets it through
				// E_Cancel.
				shopManager.SetSkipPanel(true, true, true);
				view.UpgradePopShow(false);
			}
			
			// Ends the guide by hiding the arrows, returning and hiding the confirm button and
			// raising the star. StarFinishEvent runs after the star light's fade finishes.
			if(isGuideUpgrade)
			{
				SetArrowState(arrow.none);
				SetDepthShow(upgradeConfirmButton,true);
				upgradeConfirmButton.SetActiveRecursively(false);
				SetDepthShow(StarLevel,false);
				StarLevel.transform.Find("Light_Sprite").GetComponent<TweenAlpha>().onFinished.Add( new EventDelegate(StarFinishEvent));
				
				PlayerPrefsManager.EquipLevelUpGuideState = GuideState.Done;
			}
		}

	}
}
