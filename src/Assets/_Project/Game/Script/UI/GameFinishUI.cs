/*
 * Runs the end-of-match screen, which holds a mini-game result panel, a normal result panel with a
 * star rating and a cash count-up, a championship round panel and a revive prompt. GetFinishUI
 * instantiates the prefab and parents it. Awake then finds every child by name in InitiateData and
 * wires clicks and pressed-sprite swaps in RegisterButtonMethod. Callers set the result with
 * NormalResultSet, NormalGoldValueChange and StarCountShow before NormalPanelShow, because
 * _NormalPanelShow and the star coroutine read isWin, normalWinCash and starCount. When an ad call
 * is queued in StarAnimationHandler, canClickBtn blocks the retry, home and power-up buttons until
 * the star animation has run that handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameFinishUI : MonoBehaviour
{
	#region MiniGameFinish Object Declear
	private GameObject miniObj ;
	private UILabel mini_MoneyCount_Label ;
	[SerializeField]private UISprite miniRetryBack ;
	[SerializeField]private UISprite miniRetryFoward ;
	[SerializeField]private UISprite miniHomeBack ;
	[SerializeField]private UISprite miniHomeFoward ;
	#endregion

	#region NormalGameFinish Object Declear
	private GameObject normalObj ;
	private GameObject tipObj ;
	private UISprite result_Sprite ;
	private UILabel cashValue_Label ;

	/// <summary>
	/// Both arrays have three entries, one per star slot 0..2, filled from Star_1..Star_3 in
	/// InitiateData.
	/// </summary>
	private GameObject[] lightingObj ;
	private GameObject[] star_Get ;
	/// <summary>
	/// Three condition rows. Row i shows as finished when i is less than starCount.
	/// </summary>
	_GameFinishCondition[] conditions ;

	private GameObject powerfulBtn ;
	private CountChange countChange ;
	[SerializeField]private UISprite normalRetryBack ;
	[SerializeField]private UISprite normalRetryFoward ;
	[SerializeField]private UISprite normalHomeBack ;
	[SerializeField]private UISprite normalHomeFoward ;
	[SerializeField]private UISprite normalPowerfulBack ;
	[SerializeField]private UISprite normalPowerfulFoward ;

	private Transform cashParent ;

	/// <summary>
	/// Number of stars earned, from 0 to 3. Zero skips the star coroutine entirely.
	/// </summary>
	private int starCount ;
	private int normalWinCash ;
	private bool isWin ;

	public event Void_NoneHandler E_NextButtonMethod ;
	public event Void_BoolHandler E_ChampionshipRevive ;
	public event Void_NoneHandler E_RetryEvent ;

	/// <summary>
	/// Runs once the stars have finished showing, after which canClickBtn is set back to true. Only
	/// the ad branches assign it.
	/// </summary>
	private Void_NoneHandler StarAnimationHandler ;
	#endregion

	#region Championship Object Declear
	private GameObject nextButtonObj ;
	private GameObject championShipPanel ;
	private UISprite smallNextBack ;
	private UISprite smallNextFoward ;
	private UILabel smallRoundLabel ;
	#endregion

	private GameObject RetryButtonObj ;
	private GameObject HomeButtonObj ;

	[SerializeField]private UISprite reviveBtnSprite ;
	[SerializeField]private UISprite reviveSprite ;
	[SerializeField]private UISprite reviveGem ;
	[SerializeField]private UISprite reviveValue ;
	private GameObject reviveParent ;
	[SerializeField]private UISprite reviveNoBack ;
	[SerializeField]private UISprite reviveNoFoward ;
	/// <summary>
	/// Set by RevieButtonShow. On a championship loss it decides whether the revive prompt appears
	/// before the lose panel, and it is passed to E_ChampionshipRevive.
	/// </summary>
	private bool canRevive = true ;
	/// <summary>
	/// Gates the retry, home and power-up clicks and their pressed visuals. It is false while an ad
	/// handler is waiting for the stars to finish.
	/// </summary>
	private bool canClickBtn = true ;
	/// <summary>
	/// Shared dimmed background that every show method fades in.
	/// </summary>
	private TweenAlpha backTween ;
	
	/// <summary>
	/// Hiding deactivates the whole object, so the normal and championship panels are hidden too.
	/// While shown, the back key acts like the home button.
	/// </summary>
	public void MiniPanelShow(bool isShow)
	{
		if(isShow)
		{	
			backTween.gameObject.active = true ;
			backTween.PlayForward();
			gameObject.active = true ;
			miniObj.SetActiveRecursively(isShow);
			miniObj.GetComponent<TweenAlpha>().PlayForward();
			Platform.ShowFullScreenSmall();
				
			BackListener.PushBackMethod(
				delegate {
					HomeButtonMethod(null);
				}
				);
		
		}
		else
			gameObject.SetActiveRecursively(false);
	}
	
	public void MiniChangeFinishCount(int moneyCount)
	{
		mini_MoneyCount_Label.text = moneyCount.ToString();
	}
	
	/// <summary>
	/// Labels the three rows for the current mode, with row order matching star order. A mode not
	/// listed keeps the previous text.
	/// </summary>
	public void ConditionDescriptionSet(GameMode gamemode)
	{
		switch(gamemode)
		{
			case GameMode.AttackOnce :
				conditions[0].ConditionSet("win by more than 20s");
				conditions[1].ConditionSet("win by less than 20s");
				conditions[2].ConditionSet("win by less than 10s");
				break ;
			case GameMode.Time :
				conditions[0].ConditionSet("one point ahead");
				conditions[1].ConditionSet("two points ahead");
				conditions[2].ConditionSet("four points ahead");
				break ;
			case GameMode.Regular :
				conditions[0].ConditionSet("win by 3-2");
				conditions[1].ConditionSet("win by 3-1");
				conditions[2].ConditionSet("win by 3-0");
			break ; 
			case GameMode.ChampionShip :
				conditions[0].ConditionSet("win the match");
				conditions[1].ConditionSet("rival's total points less than 4");
				conditions[2].ConditionSet("rival's total points less than 6");
				break ;
		}
	}
	
	/// <summary>
	/// Used when a championship loss goes straight to results, either from NormalPanelShow with no
	/// revive left or from the revive prompt's "no" button. With an ad ready it resets adsCounter
	/// and queues the ad to run after the stars.
	/// </summary>
	private void ChamPionshipLoseShow(GameObject button)
	{
		if (!Platform.IsAdsFree() && Platform.IsFullScreenSmallReady())
		{
			GameData.adsCounter = 0;
			Platform.onFullSCreenExitClosed=null ;
			StarAnimationHandler= Platform.ShowFullScreenSmall ;
			_NormalPanelShow(true) ;
		}
		else
		   _NormalPanelShow(true) ; 
		// Must come after _NormalPanelShow, which places the buttons for a loss. This call then
		// hides retry and moves home to x -100 and the power-up button to x 100.
		ChampionLoseButtonPosSet();
	}
	
	/// <summary>
	/// When the rating flag is unset the panel shows at once. Otherwise the feature view is shown
	/// first. A championship win queues an ad if one is ready. A championship loss shows the revive
	/// prompt when allowed and the lose panel when not. Other modes alternate on adsCounter when an
	/// ad is ready: a value of 0 shows the panel with no ad queued and raises it to 1, and any
	/// other value queues the small-ads call.
	/// </summary>
	public void NormalPanelShow(bool isShow)	
	{
		if(isShow)
		{
			if (!PlayerPrefsManager.hasRate)
				_NormalPanelShow(true) ; 
			else
			{
				Platform.ShowFeatureView();
				if(GameData.gameMode == GameMode.ChampionShip )
				{
					if(isWin)
					{
						if(!Platform.IsAdsFree() && Platform.IsFullScreenSmallReady())
						{
							GameData.adsCounter = 0 ;
							// With starCount above zero the coroutine reads StarAnimationHandler
							// only after its first yield, so assigning it after this call still
							// takes effect.
							_NormalPanelShow(true) ; 
							Platform.onFullSCreenExitClosed=null ;
							StarAnimationHandler=Platform.ShowFullScreenSmall ;
							canClickBtn = false ;
					
						}
						else
						_NormalPanelShow(true) ;
					}
					else
					if(canRevive)
					{
						// Back key on the revive prompt acts as "no", calling ReviveBtnNoMethod
						// with null so it leaves the back stack alone.
						gameObject.active = true ;
						reviveParent.SetActiveRecursively(true);
						TweenAlpha tween = reviveParent.GetComponent<TweenAlpha>();
						tween.ResetToBeginning();
						tween.PlayForward();
						BackListener.PushBackMethod(
							delegate {
								ReviveBtnNoMethod(null);
							}
						);
					}
					else
					{
						canClickBtn = true ;
						ChamPionshipLoseShow(null);
					}
				}
				else if(!Platform.IsAdsFree() && Platform.IsFullScreenSmallReady())
				{	
					if(GameData.adsCounter==0)
					{
						canClickBtn = true ;
						_NormalPanelShow(true) ; 
						GameData.adsCounter++ ;
					}
					else{
						canClickBtn = false ;
						Platform.onFullSCreenExitClosed = null ;
						StarAnimationHandler = delegate{
								
							Platform.MySmallAdsCountShow ();
						};
						_NormalPanelShow(true) ; 
					}
				}
				else
				{	
					canClickBtn = true ;
					_NormalPanelShow(true) ; 
				}
			}
		}
		else
		{
			canClickBtn = true ;
			_NormalPanelShow(false) ; 
		}
	}
	
	/// <summary>
	/// Keeps the label's height and sets x to 40. When the transform is unrotated, up is (0,1,0),
	/// so (-60,25,5) becomes (40,25,0).
	/// </summary>
	public void SetCashLabelToMid()
	{
		cashParent.localPosition =cashParent.up*cashParent.localPosition.y+Vector3.right*40f ;
	}
	
	/// <summary>
	/// Adds normalWinCash to Gold again and counts the label from the single amount up to double,
	/// e.g. 50 gives +50 gold and a count from 50 to 100.
	/// </summary>
	public void DoubleReward()
	{
		PlayerPrefsManager.Gold+=normalWinCash ;
		countChange.SetTargetValue(normalWinCash,normalWinCash*2);
	}
	
	/// <summary>
	/// The base back method is cleared here and restored by the star animation, so the back key
	/// does nothing until the stars finish.
	/// </summary>
	public void _NormalPanelShow(bool isShow)
	{
		if(isShow)
		{
			BackListener.ChangeBaseBack(null);
			gameObject.active = true;
			normalObj.SetActiveRecursively(true);
			ConditionDescriptionSet(GameData.gameMode);
			StarAnimationShow();
			backTween.gameObject.active = true;
			backTween.PlayForward();
			
			TweenAlpha tween = normalObj.GetComponent<TweenAlpha>();
			tween.ResetToBeginning();
			tween.PlayForward();
			
			// A win hides the tips and the power-up button and counts cash up from 0. The label is
			// centred when no video-double button will appear beside it.
			if(isWin)
			{
				
				tipObj.active = false ;
				powerfulBtn.SetActiveRecursively(false);
				countChange.SetTargetValue(0,normalWinCash);
				if(!VideoDouble_Button.CanShowDoubleBtn)
				{
					SetCashLabelToMid();
				}
			}
			else
			{
				tipObj.active = true ;
				cashValue_Label.transform.parent.gameObject.SetActiveRecursively(false);
				HomeButtonObj.transform.localPosition =Vector3.down*180f ;
				RetryButtonObj.transform.localPosition =-Vector3.right*150f+Vector3.down*180f ;
			}
		}	
		else
		{
			gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Must run before the panel is shown. A win gives the home button the continue sprite, and a
	/// loss gives it the home sprite.
	/// </summary>
	public void NormalResultSet(bool isWin)
	{
		this.isWin = isWin ;
		if(isWin)
		{
			result_Sprite.spriteName="you-win";
			HomeButtonSpriteChange(false);
		}
		else
		{
			result_Sprite.spriteName="you-lose";
			HomeButtonSpriteChange(true);
		}
	}
	
	public void NormalGoldValueChange(int GoldCount)
	{
		normalWinCash=GoldCount;
	}
	
	/// <summary>
	/// With no stars it hides all six star objects, then runs the queued handler and sets the back
	/// key at once. Otherwise the coroutine does this once it has finished.
	/// </summary>
	void StarAnimationShow()
	{
		if(starCount ==0)
		{
			for(int i = 0 ; i < 3 ; i++)
			{
				lightingObj[i].SetActiveRecursively(false);
				star_Get[i].SetActiveRecursively(false);
			}
			if(StarAnimationHandler!=null)
			{
				StarAnimationHandler();
				
				canClickBtn = true ;	
			}
			
			BackListener.ChangeBaseBack
			(
				delegate{
				HomeButtonMethod(null);	
				 }
			);
		}
		else
			StartCoroutine(IE_starAnimationShow(starCount));
	}
	
	/// <summary>
	/// Durations and peak scale come from star 0's tweens and are used for all three stars. After
	/// 0.7 s each earned star is activated, held for the scale time, then shrunk from the peak to 1
	/// alongside its position tween, followed by a sound. With starCount 2, stars 0 and 1 play and
	/// star 2 stays hidden, taking about 0.7 + 2 × (scale + move) seconds.
	/// </summary>
	IEnumerator IE_starAnimationShow(int starCount)
	{
		float animationScaleTime = star_Get[0].GetComponent<TweenScale>().duration;
		float animationMoveTime = star_Get[0].GetComponent<TweenPosition>().duration;
		float maxSize = star_Get[0].GetComponent<TweenScale>().to.x; 
		WaitForSeconds animationScaleWait = new WaitForSeconds(animationScaleTime);
		WaitForSeconds animationMoveWait = new WaitForSeconds(animationMoveTime);
		for(int i = 0 ; i < 3 ; i++)
		{
			lightingObj[i].SetActiveRecursively(false);
			star_Get[i].SetActiveRecursively(false);
		}
			yield return new WaitForSeconds(0.7f);

		for(int i = 0 ; i < 3 ; i++)
		{
			if( i + 1 <=starCount)
			{
				star_Get[i].SetActiveRecursively(true);
				yield return animationScaleWait;
				
				// from, to and duration are overwritten on the star's own TweenScale, so the
				// component keeps these values afterwards.
				TweenScale tween = star_Get[i].GetComponent<TweenScale>();
				tween.from = Vector3.one*maxSize;
				tween.to = Vector3.one*1f;
				tween.duration = animationMoveTime;
				tween.ResetToBeginning();
				tween.PlayForward();
				star_Get[i].GetComponent<TweenPosition>().PlayForward();
				yield return animationMoveWait ;
				
				MonoSingleton<AudioManager>.Instance.PlaySoundEffect("GainStar");
				
			}
		}
		
		// Lighting appears only once every earned star has landed.
		for(int i = 0 ; i < 3 ; i++)
		{
			if( i + 1 <=starCount)
			{
				lightingObj[i].SetActiveRecursively(true);
			}
		}
		if(StarAnimationHandler!=null)
			{
				StarAnimationHandler();
				canClickBtn = true ;
			}
			
		BackListener.ChangeBaseBack
		(
			delegate{
			HomeButtonMethod(null);	
			}
		);	
	}
	
	/// <summary>
	/// Also stores starCount for StarAnimationShow, so call it before the panel is shown. For
	/// example, 2 marks rows 0 and 1 finished and row 2 unfinished.
	/// </summary>
	public void StarCountShow(int StarCount)
	{
		starCount = StarCount;
		for(int i =0;i<conditions.Length;i++)
		{
			if(i<starCount)
				conditions[i].IsFinishSet(true);
			else
				conditions[i].IsFinishSet(false);
		}
		
	}
	
	/// <summary>
	/// One condition row. The constructor finds its children by fixed names, and a missing child
	/// makes GetComponent throw NullReferenceException.
	/// </summary>
	private class _GameFinishCondition
	{
		UISprite backGroundSprite;
		UILabel conditionLabel;
		UISprite starSprite;
		UISprite markSprite ;
		/// <summary>
		/// Components are cast to float before dividing by 255, because integer division would give
		/// 0 for every channel below 255.
		/// </summary>
		Color winColor = new Color((float)179/255,(float)232/255,(float)255/255);
		Color loseColor = new Color((float)244/255,(float)64/255,(float)64/255);
		public _GameFinishCondition(Transform target)
		{
			backGroundSprite = target.GetComponent<UISprite>();
			conditionLabel = target.Find("Condition_Label").GetComponent<UILabel>();
			starSprite = target.Find("Star_Sprite").GetComponent<UISprite>();
			markSprite = target.Find("MarkParent").Find("Mark_Sprite").GetComponent<UISprite>();
		}
		
		public void ConditionSet(string conditionStr)
		{
			conditionLabel.text = conditionStr;
		}
		
		public void IsFinishSet(bool isFinish)
		{
			if(isFinish)
			{
				backGroundSprite.spriteName = "finish_background3";
				starSprite.spriteName = "new_3";
				markSprite.spriteName = "new_1" ;
				conditionLabel.color = winColor;
			}
			else
			{
				backGroundSprite.spriteName = "finish_background3_1";
				starSprite.spriteName = "new_4";
				markSprite.spriteName = "new_2" ;
				conditionLabel.color = loseColor;
			}
			// Resizes the mark to the new sprite's native size, since the two mark sprites can
			// differ.
			markSprite.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// The home button's press handler checks whether this sprite name contains "home" to pick the
	/// pressed variant, so this choice also sets the pressed look.
	/// </summary>
	private void HomeButtonSpriteChange(bool isHome)
	{
		UISprite homeSprite = HomeButtonObj.transform.Find("Sprite").GetComponent<UISprite>();
		if(isHome)
		{
			homeSprite.spriteName = "home";
		}
		else
		{
			homeSprite.spriteName = "continue";
		}
		homeSprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// Shows the round as e.g. "Round: 2 / 3". The back key calls NextButtonMethod with null.
	/// </summary>
	public void ChampionShipPanelShow(bool isShow,int round)
	{
		if(isShow)
		{
			Platform.ShowFeatureView ();
			gameObject.active = true;
			championShipPanel.GetComponent<TweenAlpha>().PlayForward();
			backTween.gameObject.active = true;
			backTween.PlayForward();
			championShipPanel.SetActiveRecursively(true);
			smallRoundLabel.text = "Round: " + round + " / 3";
			BackListener.PushBackMethod(
			delegate {
				NextButtonMethod(null);
			}
			);
		}
		else
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Hides retry and, on a loss, centres home at x 0 while keeping its y.
	/// </summary>
	public void HomeButtonShow(bool isWin)
	{
		
		RetryButtonObj.SetActiveRecursively(false);
		HomeButtonObj.SetActiveRecursively(true);
		if(!isWin)
		{
			Vector3 pos = HomeButtonObj.transform.localPosition;
			pos.x = 0f ; 
			HomeButtonObj.transform.localPosition = pos ;
		}
	}
	
	private void ChampionLoseButtonPosSet()
	{
		RetryButtonObj.SetActiveRecursively(false);
		HomeButtonObj.SetActiveRecursively(true);
		Vector3 pos = HomeButtonObj.transform.localPosition;
		pos.x=-100f ;
		HomeButtonObj.transform.localPosition = pos ;
		Vector3 pos1 = powerfulBtn.transform.localPosition;
		pos1.x=100f ;
		powerfulBtn.transform.localPosition = pos1 ;
		
	}
	
	/// <summary>
	/// Also resets the revive sprites to their released look and re-enables the collider for the
	/// next prompt.
	/// </summary>
	public void RevieButtonShow(bool isShow)
	{
		canRevive = isShow;
		if(isShow)
		{
			reviveBtnSprite.gameObject.SetActiveRecursively(true);
			
			reviveBtnSprite.spriteName = "Down_button1";
			reviveBtnSprite.collider.enabled = true;
			reviveSprite.spriteName = "revive_1" ;
			reviveGem.spriteName = "gems__1" ;
			reviveValue.spriteName = "10_1";
			reviveValue.MakePixelPerfect();
		}
		else
			reviveBtnSprite.gameObject.SetActiveRecursively(false);
	}
	
	void ReviveBtnMethod(GameObject button)
	{
 		E_ChampionshipRevive(canRevive);
	}	
	
	#region UnityMsg
	/// <summary>
	/// InitiateData must run first, because the button wiring uses the objects it finds.
	/// </summary>
	void Awake()
	{
		InitiateData();
		RegisterButtonMethod();
		
	}

	void RetryButtonMethod(GameObject button)
	{
		if(canClickBtn)
		{
			Platform.HideFeatureView();
			E_RetryEvent();
		}
 	}
	
	void HomeButtonMethod(GameObject button)
	{
		if(canClickBtn)
		{
			// The two named scenes return to the main menu, and every other scene returns to the
			// game menu.
			if(Application.loadedLevelName == SceneName.HitBubblesGame||Application.loadedLevelName == SceneName.ReactionGame)
			{
				Singleton<SceneManager>.Instance.LoadScene(SceneName.MainMenuScene);
			}
			else
			{	
				Singleton<SceneManager>.Instance.LoadScene(SceneName.GameMenuScene);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Only a real click (non-null button) pops the back stack here. A back-key call passes null.
	/// </summary>
	void NextButtonMethod(GameObject button)
	{
		Platform.HideFeatureView();
		E_NextButtonMethod();
		if(button!=null)
			BackListener.RemoveTopMethod();
	}
	
	void PowerFulButtonMethod(GameObject button)
	{
		if(canClickBtn)
		{
			// Sets the static guide flag before loading the equipment scene, which the menu reads
			// from there.
			GameMenuUI.isPowerfulGuide = true ;	
			Singleton<SceneManager>.Instance.LoadScene(SceneName.EquipmentScene);
		}
	}
	
	/// <summary>
	/// Deactivates the copy, then resets scale and position after parenting so it sits at the
	/// parent's origin at unit scale.
	/// </summary>
	public static GameFinishUI GetFinishUI(Transform UIParent)
	{
		GameObject obj = Instantiate(ResourcesManager.LoadPrefab("GameFinish_Panel")) as GameObject ;
		obj.SetActiveRecursively(false);
		Transform objTransform = obj.transform;
		objTransform.parent = UIParent ;
		objTransform.localScale =Vector3.one ;
		objTransform.localPosition = Vector3.zero ;
		GameFinishUI finishUI = obj.GetComponent<GameFinishUI>() ;
		return finishUI ;
	}
	
	/// <summary>
	/// Every lookup is by child name, so renaming a prefab child breaks this. Star children are
	/// numbered 1..3 while condition rows are numbered 0..2.
	/// </summary>
	private void InitiateData()
	{
		#region MiniGameFinish Object Initial
		miniObj = transform.Find("MiniGameFinish_Sprite").gameObject;
		mini_MoneyCount_Label = miniObj.transform.Find("MoneyCount_Label").GetComponent<UILabel>();
		#endregion
		
		#region NormalGameFinish Object Initial
		normalObj = transform.Find("NormalGameFinish_Sprite").gameObject;
		Transform normalTransform = normalObj.transform ;
		result_Sprite = normalTransform.Find("Result_Sprite").GetComponent<UISprite>();
		cashParent = normalTransform.Find("Cash_Parent");
		cashValue_Label = cashParent.Find("Value_Label").GetComponent<UILabel>();

		lightingObj = new GameObject[3];
		star_Get = new GameObject[3];
		Transform star_Parent = normalTransform.Find("Star_Parent");
		for(int i = 0 ; i < 3 ; i ++)
		{
			Transform temp = star_Parent.Find("Star_"+(i+1));
			lightingObj[i] = temp.Find("Lighting_Sprite").gameObject;
			star_Get[i] = temp.Find("Star_Get").gameObject;
		}

		#endregion
		
		#region Championship Object Initial
		championShipPanel = transform.Find("ChampionShip_Sprite").gameObject ;
		nextButtonObj = championShipPanel.transform.Find("Next_Button").gameObject ;

		#endregion

		RetryButtonObj = normalTransform.Find("Retry_Button").gameObject ;
		HomeButtonObj = normalTransform.Find("Home_Button").gameObject;

		conditions = new _GameFinishCondition[3];
		for(int i =0;i<conditions.Length;i++)
		{
			conditions[i] = new _GameFinishCondition(normalTransform.Find("Condition_BackGround").Find("StarCondition_"+i.ToString()));
		}
		backTween = transform.Find("BackGround").GetComponent<TweenAlpha>();
		
		tipObj = normalTransform.Find("Tips").gameObject ;
		
		powerfulBtn = normalTransform.Find("Powerful_Button").gameObject;
		
		smallNextBack = championShipPanel.transform.Find("Next_Button").GetComponent<UISprite>();
		smallNextFoward = smallNextBack.transform.Find("Sprite").GetComponent<UISprite>();
		smallRoundLabel = championShipPanel.transform.Find("Round_Label").GetComponent<UILabel>();
		reviveParent = transform.Find("Revive").gameObject ;
		
		
		countChange = cashValue_Label.GetComponent<CountChange>();
	}
	
	/// <summary>
	/// Shows the lose panel, then hides the prompt. Only a real click pops the back method pushed
	/// when the prompt opened.
	/// </summary>
	void ReviveBtnNoMethod(GameObject button)
	{
		ChamPionshipLoseShow(button);
		reviveParent.gameObject.SetActiveRecursively(false);
		if(button!=null)
			BackListener.RemoveTopMethod();
	}
	
	/// <summary>
	/// Each button gets a click handler and a press handler that swaps between released (…1) and
	/// pressed (…2) sprites. The press swaps on the normal retry, home and power-up buttons are
	/// skipped while canClickBtn is false, while the mini, next and revive buttons always swap.
	/// </summary>
	void RegisterButtonMethod()
	{
		Transform miniTrans = miniObj.transform;
		//Retry_Button
		UIEventListener.Get (miniTrans.Find ("Retry_Button").gameObject, true).onClick += RetryButtonMethod;
		UIEventListener.Get(miniRetryBack.gameObject,true).onPress += (button,isPressed)=>{
			if(isPressed)
			{
				miniRetryBack.spriteName="Down_button2" ;
				miniRetryFoward.spriteName="retry2";
			}
			else
			{
				miniRetryBack.spriteName="Down_button1" ;
				miniRetryFoward.spriteName="retry";
			}
		};
		//Home_Button
		UIEventListener.Get(miniTrans.Find ("Home_Button").gameObject, true).onClick += HomeButtonMethod;
		UIEventListener.Get(miniHomeBack.gameObject,true).onPress+=(gameobject,isPressed)=>{
			if(isPressed)
			{
				miniHomeBack.spriteName ="Down_button2" ;
				miniHomeFoward.spriteName="home2";
			}
			else
			{
				miniHomeBack.spriteName ="Down_button1" ;
				miniHomeFoward.spriteName="home";
			}
		};
		
		//Retry_Button
		UIEventListener.Get(RetryButtonObj, true).onClick += RetryButtonMethod;
		UIEventListener.Get(RetryButtonObj, true).onPress+=(button,isPressed)=>{
			if(canClickBtn)
			{
				if(isPressed)
				{
					normalRetryBack.spriteName="Down_button2" ;
					normalRetryFoward.spriteName="retry2";
				}
				else
				{
					normalRetryBack.spriteName="Down_button1" ;
					normalRetryFoward.spriteName="retry";
				}
			}
		};
		//Home_Button
		UIEventListener.Get(HomeButtonObj, true).onClick += HomeButtonMethod;
		UIEventListener.Get(HomeButtonObj, true).onPress +=(gameobject,isPressed)=>{
			if(canClickBtn)
			{
				if(isPressed)
				{
					normalHomeBack.spriteName ="Down_button2" ;
					if(normalHomeFoward.spriteName.Contains("home"))
						normalHomeFoward.spriteName = "home2" ;
					else
						normalHomeFoward.spriteName = "continue2";
				}
				else
				{
					normalHomeBack.spriteName ="Down_button1" ;
					if(normalHomeFoward.spriteName.Contains("home"))
						normalHomeFoward.spriteName = "home" ;
					else
						normalHomeFoward.spriteName = "continue";
				}
			}
		};
		
		//ChampionShip
		
		//Next_Button
		UIEventListener.Get(nextButtonObj, true).onClick += NextButtonMethod;
		UIEventListener.Get(nextButtonObj, true).onPress+=(button,isPressed)=>{
			if(isPressed)
			{
				smallNextBack.spriteName = "Down_button2" ;
				smallNextFoward.spriteName = "continue2" ;
			}
			else
			{
				smallNextBack.spriteName = "Down_button1" ;
				smallNextFoward.spriteName = "continue" ;
			}
		};

		UIEventListener.Get(powerfulBtn, true).onClick += PowerFulButtonMethod;
		UIEventListener.Get(powerfulBtn,true).onPress+=(button,isPressed)=>{
			if(canClickBtn)
			{
				if(isPressed)
				{
					normalPowerfulBack.spriteName = "button4" ;
					normalPowerfulFoward.spriteName = "power-up3" ;
				}
				else
				{
					normalPowerfulBack.spriteName = "button3" ;
					normalPowerfulFoward.spriteName = "power-up3" ;
				}
			}
		};
		
		UIEventListener.Get(reviveBtnSprite.gameObject,true).onClick+=ReviveBtnMethod;
		UIEventListener.Get(reviveBtnSprite.gameObject,true).onPress+=(gameobject,isPressed)=>{
			if(isPressed)
			{
				reviveBtnSprite.spriteName="Down_button2" ;
				reviveGem.spriteName = "gems__2";
				reviveSprite.spriteName = "revive_2";
				// Keeps the text before the first underscore and swaps the suffix, e.g. "10_1"
				// becomes "10_2".
				reviveValue.spriteName = reviveValue.spriteName.Split ('_')[0] + "_2";
			}
			else
			{
				reviveBtnSprite.spriteName="Down_button1" ;
				reviveGem.spriteName = "gems__1";
				reviveSprite.spriteName = "revive_1";
				reviveValue.spriteName = reviveValue.spriteName.Split ('_')[0]+"_1";
			}
		};
		
		UIEventListener.Get(reviveNoBack.gameObject, true).onClick += ReviveBtnNoMethod;
		UIEventListener.Get(reviveNoBack.gameObject,true).onPress+=(button,isPressed)=>{
			if(isPressed)
			{
				reviveNoBack.spriteName = "Down_button2";
				reviveNoFoward.spriteName = "no2";
			}
			else
			{
				reviveNoBack.spriteName = "Down_button1" ;
				reviveNoFoward.spriteName = "no1";
			}
		};
		
	}
}
