/*
 * Drives the equipment screen's widgets. InitiateData must run first, since it finds every label,
 * sprite, button and tween by hierarchy path and caches them in fields that all other methods
 * write to. The remaining methods are setters a controller calls to show money, the suit name,
 * speed stats, a level-limit note, the equip and upgrade buttons, an eight-star level row and an
 * upgrade pop-up. A star upgrade is a three-step tween chain (TweenAlphaSet, TweenAlphaBackPlayer,
 * UpgradeFinish), linked through onFinished callbacks and the shared tempLightSpriteIndex, and it
 * ends by raising E_StarAnimationFinish.
 */
using UnityEngine;

public class EquipmentView : MVC_View {

    /// <summary>
    /// Raised by UpgradeFinish at the end of the light tween chain that TweenAlphaSet starts.
    /// </summary>
    public event Void_NoneHandler E_StarAnimationFinish;


    //moneyUI
    private CountChange cashChange;
    private UILabel diamondLabel;
    private UILabel goldLabel;

    //right
    private UILabel suitNameLabel;
    private UILabel AttackSpeed_Label;
    private UILabel MoveSpeed_Label;
    private UILabel LevelLimitLabel;
    private GameObject LevelLimitObj;

    //left
    private UISprite equipBtnSprite;
    private UISprite equipTextSprite;
    private GameObject UpgradeBtn;
    private Vector3 EquipNormalPos;
               
    private GameObject StarLevelParent;

    /// <summary>
    /// Indices 0–7 match hierarchy objects Star_1 to Star_8, and the light tween at the same index
    /// belongs to that star's Light_Sprite child.
    /// </summary>
    private UISprite[] starSprites = new UISprite[8];
    private TweenAlpha[] light_SpriteTween = new TweenAlpha[8];
    /// <summary>
    /// Star index of the animation in progress, shared by the three tween-chain methods. A new
    /// TweenAlphaSet call before the chain ends moves the later steps to the new index.
    /// </summary>
    private int tempLightSpriteIndex;


	//Upgrade Pop
	private GameObject UpgradePop_Obj;
		//上半部分
     	private UILabel AttackValuePop_Label;
     	private UILabel MoveValuePop_Label;
			//下半部分
		private UILabel  UpgradeMoneyCost_Label;



    /// <summary>
    /// The money labels and the upgrade pop-up are found under the passed UI root, while the suit
    /// panel and buttons are found under this view's own transform. A missing path fails when the
    /// null result is dereferenced.
    /// </summary>
    public void InitiateData(Transform UIRoot)
    {

        //moneyUI
        Transform upUI_Parent = UIRoot.Find("UpUI_Parent");
        Transform dataSprite = upUI_Parent.Find("Data_Sprite");
        diamondLabel = dataSprite.Find("Diamond_Sprite").Find("Diamond_Label").GetComponent<UILabel>();
        goldLabel = dataSprite.Find("Gold_Sprite").Find("Gold_Label").GetComponent<UILabel>();

        //Right
        Transform right = this.transform.Find("EquipmentBackBord_Sprite");
        Transform upperParent = right.Find("UpperParent");
        suitNameLabel = upperParent.Find("SuitName_Label").GetComponent<UILabel>();
        Transform propertyParent = upperParent.Find("Property_Parent");
        AttackSpeed_Label = propertyParent.Find("AttackSpeed_Sprite").Find("Value_Label").GetComponent<UILabel>();
        MoveSpeed_Label = propertyParent.Find("MoveSpeed_Sprite").Find("Value_Label").GetComponent<UILabel>();
        LevelLimitObj = upperParent.Find("LevelLimit_Sprite").gameObject;
        LevelLimitLabel = LevelLimitObj.transform.Find("LevelLimit_Label").GetComponent<UILabel>();

        //Left
        equipBtnSprite = right.Find("Equip_Button").GetComponent<UISprite>();
        equipTextSprite =  equipBtnSprite.transform.Find("Sprite").GetComponent<UISprite>();
        UpgradeBtn = right.Find("Upgrade_Button").gameObject;

        //right Bak
        Transform starLevelParent = upperParent.Find("StarLevel_Parent");
        StarLevelParent = starLevelParent.gameObject;

        // Star_1…Star_8 map to indices 0…7, so this bound must match the eight-element arrays.
        for (int i = 0; i < 8;i++)
        {
            starSprites[i] = starLevelParent.Find("Star_" + (i+1)).GetComponent<UISprite>();
            light_SpriteTween[i] = starSprites[i].transform.Find("Light_Sprite").GetComponent<TweenAlpha>();
        }

		 Transform upgradePopParent = UIRoot.Find("Panel_1").Find("Upgrade_PopUp");
		 UpgradePop_Obj = upgradePopParent.gameObject;
		 AttackValuePop_Label = upgradePopParent.Find("AttackSpeedBackDrop").Find("Value_Label").GetComponent<UILabel>();
		 MoveValuePop_Label = upgradePopParent.Find("MoveSpeedBackDrop").Find("Value_Label").GetComponent<UILabel>();
		 UpgradeMoneyCost_Label = upgradePopParent.Find("Cost_Sprite").Find("CostCount_Label").GetComponent<UILabel>();
	

        // Captured once so SetEquipBtnPos can restore the layout position after centring.
        EquipNormalPos = equipBtnSprite.transform.localPosition;

        // The gold counter component sits on the same object as the gold label.
        cashChange = goldLabel.GetComponent<CountChange>();

    }

    public void UpdateData()
    {
        diamondLabel.text = PlayerPrefsManager.Diamond.ToString();
        goldLabel.text = PlayerPrefsManager.Gold.ToString();
    }
    /// <summary>
    /// Passes start and end values to the gold label's CountChange component instead of writing the
    /// text directly, as UpdateData does.
    /// </summary>
    public void UpdateDataDynamic(int current,int target)
    {
        cashChange.SetTargetValue(current, target);
    }

    public void ChangeSuitName(string name)
    {
        suitNameLabel.text = name;
    }

    public void AttackSpeedChange(float attackSpeed)
    {
        // Scales the fraction by 100, so 0.25 is shown as "25".
        AttackSpeed_Label.text = (attackSpeed * 100).ToString();
    }
    public void MoveSpeedChange(float moveSpeed)
    {
        MoveSpeed_Label.text = (moveSpeed * 100).ToString();
    }

    /// <summary>
    /// Only previousSuitName appears in the text. Hiding the note deactivates the whole object
    /// tree.
    /// </summary>
    public void SetLevelLimitShow(bool isShowed,string previousSuitName = "",string curSuitName = "")
    {
        if(isShowed)
        {
            LevelLimitObj.SetActiveRecursively(true);
			LevelLimitLabel.text = "You have to own "+ previousSuitName +" first ";
        }
        else
        {
             LevelLimitObj.SetActiveRecursively(false);
        }
    }

    public void UpgradeBtnStateSet(bool isButtonShow)
    {

        // Shows or hides the upgrade button together with all its children.
        UpgradeBtn.SetActiveRecursively(isButtonShow);
        if(isButtonShow)
        {
            if(isButtonShow == true)
            {
                UpgradeBtn.SetActiveRecursively(true);
            }
            else
            {
                UpgradeBtn.SetActiveRecursively(false);
            }
        }

    }

    public void SetEquipBtnPos(bool isMid)
    {
        if (isMid)
        {
            // Keeps only the stored y and zeroes x and z, so the button is centred horizontally at
            // its usual height. For example, a stored (120, -40, 0) becomes (0, -40, 0).
            equipBtnSprite.transform.localPosition = EquipNormalPos.y * Vector3.up;
        }
        else
        {
            equipBtnSprite.transform.localPosition = EquipNormalPos;
        }
    }

    /// <summary>
    /// CHANGE shows a clickable equip button. EQUIP shows the equipped look with its collider off,
    /// so it ignores taps. BUY hides the button. Any other value leaves it unchanged.
    /// </summary>
    public void EquipBtnStateSet(int state)
    {
        if(state == EquipControllView.EquipBtnState.CHANGE)
        {
            equipBtnSprite.gameObject.SetActiveRecursively(true);
            equipBtnSprite.spriteName = "button";
            equipTextSprite.spriteName = "button_Equip";
            equipBtnSprite.collider.enabled = true;
            // Resizes the text sprite to the native size of its new image.
            equipTextSprite.MakePixelPerfect();
        }
        else if (state == EquipControllView.EquipBtnState.EQUIP)
        {
            equipBtnSprite.gameObject.SetActiveRecursively(true);
            equipBtnSprite.spriteName = "button_2";
            equipTextSprite.spriteName = "button_Equiped2";
            equipBtnSprite.collider.enabled = false;
            equipTextSprite.MakePixelPerfect();
        }
        else if (state == EquipControllView.EquipBtnState.BUY)
        {
            equipBtnSprite.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// With level 3, stars 0–2 get "star_1" and stars 3–7 get "star_2". Level 0 gives all "star_2",
    /// and 8 or more gives all "star_1".
    /// </summary>
    public void StarLevelShow(bool isShow,int level = 0)
    {

        if(isShow)
        {
            StarLevelParent.active = true;
            for(int i = 0 ;i < 8; i++)
            {

                starSprites[i].gameObject.active = true;
                
                if(level > i)
                {
                    starSprites[i].spriteName = "star_1";
                }
                else
                {
                    starSprites[i].spriteName = "star_2";
                }
                starSprites[i].MakePixelPerfect();
                
            }
        }
        else
        {
            StarLevelParent.SetActiveRecursively(false);
        }
    }



    /// <summary>
    /// Starts the upgrade animation for one star. Clearing onFinished first keeps earlier callbacks
    /// from stacking. The light then plays forward, and TweenAlphaBackPlayer takes over when it
    /// finishes.
    /// </summary>
    public void TweenAlphaSet(int index)
    {
        tempLightSpriteIndex = index;
        light_SpriteTween[index].onFinished.Clear();
        light_SpriteTween[index].onFinished.Add(new EventDelegate(TweenAlphaBackPlayer));
        starSprites[index].gameObject.SetActiveRecursively(true);
        light_SpriteTween[index].PlayForward();

    }


    /// <summary>
    /// Swaps the finish callback to UpgradeFinish before reversing, so the next completion ends the
    /// chain instead of re-entering this step.
    /// </summary>
    private void TweenAlphaBackPlayer()
    {
        light_SpriteTween[tempLightSpriteIndex].onFinished.Clear();
        light_SpriteTween[tempLightSpriteIndex].onFinished.Add(new EventDelegate(UpgradeFinish));
        light_SpriteTween[tempLightSpriteIndex].PlayReverse();

    }

    void UpgradeFinish()
    {
        // Hides the light object before notifying listeners.
        light_SpriteTween[tempLightSpriteIndex].gameObject.SetActiveRecursively(false);
        E_StarAnimationFinish();
    }

		
	public void UpgradePopShow(bool isShowed)
	{
		UpgradePop_Obj.SetActiveRecursively(isShowed);
	}


	 public void ChangeAttackValuePopLabel(int curValue,int deltaValue)
	 {
		// Uses NGUI colour markup so the delta shows in green. For example, 10 and 2 give
		// "10[00ff00]+2[-]", displayed as 10+2 with "+2" in green.
		AttackValuePop_Label.text = curValue + "[00ff00]+" + deltaValue + "[-]";
	 }
	
	 public void ChangeMoveValuePopLabel(int curValue,int deltaValue)
	 {
		MoveValuePop_Label.text = curValue + "[00ff00]+" + deltaValue + "[-]";
	 }
	
	 public void UpgradeMoneyCostChange(int moneyCount)
	 {
		UpgradeMoneyCost_Label.text = moneyCount.ToString();
	 }







    /// <summary>
    /// Refreshes the money labels from PlayerPrefsManager, so InitiateData must have run first.
    /// </summary>
    public void InitiateView()
    {
        UpdateData();
    }



    protected override void InitiateName()
    {
        _name = "Equipment";
    }
}
