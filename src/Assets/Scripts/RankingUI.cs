/*
 * Shows a nine-row ranking ladder around the player's stored rank, with a countdown that controls
 * when the player may challenge another row. Awake caches the clock, label and scroll view, builds
 * the nine ranks, creates one RankingInfo per row and hooks the back button. SetRankingInfo reads
 * curRanking, so CalculateCurRankingArray must run before it. Every frame, CountDownUpdateMethod
 * compares the saved last-challenge time with the clock; once chanllengeTime hours have passed, it
 * sets PlayerPrefsManager.canChallengeRanking and enables every row's button. Pressing a row's
 * challenge button clears that flag, stamps the current time and loads the fight scene at that
 * row's rank.
 */
using System;
using UnityEngine;

public class RankingUI:MonoBehaviour {
	
	#region private member
	
	private GameObject ClockObj;
	private UILabel countDownLabel;
	
	private RankingInfo[] rankingInfos;
	/// <summary>
	/// Cooldown length in hours. The displayed hour is this value minus the whole hours elapsed
	/// since the last challenge.
	/// </summary>
	private int chanllengeTime = 4;
	/// <summary>
	/// The nine ranks shown, top to bottom. Each index pairs with the row object Info_Sprite_ of
	/// the same index.
	/// </summary>
	private int[] curRanking;
	private UIScrollView rankingScrollView;
	
	#endregion
	
	#region public member
	
	/// <summary>
	/// Raised by RankingUIShow(false) without a null check, so a handler must be attached before
	/// the panel is first hidden.
	/// </summary>
	public event Void_NoneHandler E_RankingClose;
	
	#endregion
	
	#region Mono
	
	private void Awake() {
		InitiateData();
		CalculateCurRankingArray();
		SetRankingInfo();
		RegisterAllOfButtonMethod();
	}
	
	private void Update() {
		CountDownUpdateMethod();
	}
	
	#endregion
	
	#region public method
	/// <summary>
	/// The clock is visible only while a challenge is locked, that is, while canChallengeRanking is
	/// false.
	/// </summary>
	public void SetClockShow() { //开始计时
		if(PlayerPrefsManager.canChallengeRanking == true) {
			ClockObj.SetActiveRecursively(false);
		} else {
			ClockObj.SetActiveRecursively(true);
		}
	}
	
	//显示隐藏UI
	public void RankingUIShow(bool isShow) {

		// The flag may have changed while the panel was hidden, so the clock and buttons are
		// refreshed on each show, and the list is scrolled back to its start.
		if(isShow == true) {
			gameObject.SetActiveRecursively(true);
			SetClockShow();
			UpdateButtonState();		//更新按钮状态
			rankingScrollView.ResetPosition();
		} else {
			gameObject.SetActiveRecursively(false);
			E_RankingClose();
		}
	}
	#endregion
	
	#region private method
	//读取计时器状态数据,修改计时,时间到后将数据置为可用
	private void CountDownUpdateMethod() {
		// While a challenge is available there is nothing to count down; ChanllengeButtonMethod
		// sets the flag back to false.
		if(PlayerPrefsManager.canChallengeRanking == true) {
			return;
		} else {
			DateTime now = DateTime.Now;
			// Slots 0 to 4 hold year, day of year, hour, minute and second, in the same layout
			// that ChanllengeButtonMethod and the reset below write.
			int lastChanllegeYear = PlayerPrefsManager.GetLastChanllengeTime(0);
			int lastChanllegeDay = PlayerPrefsManager.GetLastChanllengeTime(1);
			int lastChanllegeHour = PlayerPrefsManager.GetLastChanllengeTime(2);
			int lastChanllegeMinute = PlayerPrefsManager.GetLastChanllengeTime(3);
			int lastChanllegeSecond = PlayerPrefsManager.GetLastChanllengeTime(4);
			
			int gapDay;
			// Whole days elapsed. Across a year change, the last year's length is added (366 when
			// divisible by 4). Example: last day 365 of a 365-day year, now day 2 gives 365 + 2 -
			// 365 = 2.
			if(lastChanllegeYear != now.Year) {
				if(lastChanllegeYear%4==0) {
					gapDay = 366 + now.DayOfYear - lastChanllegeDay;
				} else {
					gapDay = 365 + now.DayOfYear - lastChanllegeDay;
				}
			} else {
				gapDay = now.DayOfYear - lastChanllegeDay;
			}
			
			// Counts hour boundaries crossed only; minutes and seconds are borrowed against it
			// below.
			int gapHour = gapDay * 24 + now.Hour - lastChanllegeHour;
			
			// A negative gap means the stored time lies after now. The stamp is rewritten to the
			// current time and the lock stays on.
			if(gapHour < 0) {
				PlayerPrefsManager.canChallengeRanking = false;
				PlayerPrefsManager.SetLastChanllengeTime(0, DateTime.Now.Year);
				PlayerPrefsManager.SetLastChanllengeTime(1, DateTime.Now.DayOfYear);
				PlayerPrefsManager.SetLastChanllengeTime(2, DateTime.Now.Hour);
				PlayerPrefsManager.SetLastChanllengeTime(3, DateTime.Now.Minute);
				PlayerPrefsManager.SetLastChanllengeTime(4, DateTime.Now.Second);
			} else if(gapHour >= 0) {
				int curCountHour;
				int curCountMin;
				// Remaining time is last-challenge minus now, with borrows. Example: last
				// 10:20:15, now 12:25:40, chanllengeTime 4. gapHour is 2. Seconds 15 - 40 = -25
				// become 35 and borrow a minute. Minutes 20 - 25 - 1 = -6 become 54 and borrow an
				// hour. Hours are 4 - 1 - 2 = 1, so the label shows 01:54:35.
				int secCount = lastChanllegeSecond - now.Second;
				if(secCount < 0) {
					secCount += 60;
					curCountMin = lastChanllegeMinute - now.Minute - 1;
				} else {
					curCountMin = lastChanllegeMinute - now.Minute;
				}
				
				if(curCountMin < 0) {
					curCountMin += 60;
					curCountHour = (chanllengeTime - 1 - gapHour);
				} else {
					curCountHour = (chanllengeTime - gapHour);
				}
				string secStr;
				if(secCount < 10) {
					secStr = "0" + secCount;
				} else {
					secStr = secCount.ToString();
				}
				string minStr;
				if(curCountMin < 10) {
					minStr = "0" + curCountMin;
				} else {
					minStr = curCountMin.ToString();
				}
				string hourStr;
				// A negative hour means the cooldown is over. The code unlocks, hides the clock,
				// enables every row button and returns before the label is written.
				if(curCountHour < 0) {
					PlayerPrefsManager.canChallengeRanking = true;
					SetClockShow();
					for(int i = 0; i < rankingInfos.Length; i ++) {
						rankingInfos[i].SetButtonState(true);
					}
					return;
				}
				// gapHour is non-negative here and chanllengeTime is 4, so the hour is a single
				// digit and one leading zero gives two characters.
				hourStr = "0" + curCountHour;
				countDownLabel.text = hourStr + ":" + minStr + ":" + secStr;
			}
		}
	}
	
	/// <summary>
	/// Picks nine consecutive ranks with the player in the sixth slot, clamped at both ends. Rank
	/// 50 gives 45 to 53, rank 97 gives 91 to 99, and rank 3 gives 1 to 9.
	/// </summary>
	private void CalculateCurRankingArray() {
		int ranking = PlayerPrefsManager.playerRanking;
		if(ranking > 95) {
			curRanking = new int[9]{91, 92, 93, 94, 95, 96, 97, 98, 99};
		} else if(ranking < 7) {
			curRanking = new int[9]{1, 2, 3, 4, 5, 6, 7, 8, 9};
		} else {
			curRanking = new int[9]{ranking - 5, ranking - 4, ranking - 3, ranking - 2, ranking - 1, ranking,
				ranking + 1, ranking + 2, ranking + 3};
		}
	}
	
	/// <summary>
	/// Pushes the stored challenge flag to every row's button.
	/// </summary>
	private void UpdateButtonState() {
		bool isButtonCanTouch = PlayerPrefsManager.canChallengeRanking;
		for(int i = 0; i < rankingInfos.Length; i ++) {
			rankingInfos[i].SetButtonState(isButtonCanTouch);
		}
	}
		
	private void SetRankingInfo() {
		// Row objects are looked up by name, Info_Sprite_0 to Info_Sprite_8, and each takes
		// curRanking at the same index.
		Transform gridParent = transform.Find("Ranking_ScrollView").Find("Ranking_Collider");
		
		rankingInfos = new RankingInfo[9];
		for(int i = 0; i < 9; i ++) {
			rankingInfos[i] = new RankingInfo(gridParent.Find("Info_Sprite_" + i), curRanking[i]);
		}
	}
	
	private void InitiateData() {
		ClockObj = transform.Find("TitleBackGround_Sprite").Find("Clock_Sprite").gameObject;
		countDownLabel = ClockObj.transform.Find("Time_Label").GetComponent<UILabel>();
		rankingScrollView = transform.Find("Ranking_ScrollView").GetComponent<UIScrollView>();
	}
	
	private void RegisterAllOfButtonMethod() {
		UIEventListener.Get(transform.Find("TitleBackGround_Sprite").Find("Back_Button").gameObject).onClick+=delegate(GameObject button) {
			// When a button object is passed, the top BackListener entry is removed before the
			// panel hides.
			if(button != null){
				BackListener.RemoveTopMethod();
			}
			RankingUIShow(false);
		};
	}
	#endregion
	
	#region nested class
	/// <summary>
	/// One ladder row. It binds to its child widgets, draws the rank digits, name, avatar, gem
	/// value and challenge button, and starts a ranking fight when the button is clicked.
	/// </summary>
	private class RankingInfo {
		private UISprite gridBackGroundSprite;
		private UISprite avatarSprite;
		private UILabel gemValueLabel;
		private UILabel nameLabel;
		private UISprite numSprite_1;
		private UISprite numSprite_2;
		private UISprite buttonBackGroundSprite;
		
		private int ranking;
		
		public RankingInfo(Transform targetUI, int ranking) {
			avatarSprite = targetUI.Find("Avatar_Sprite").GetComponent<UISprite>();
			gemValueLabel = targetUI.Find("Gem_Sprite").Find("Gem_Value").GetComponent<UILabel>();
			nameLabel = targetUI.Find("Name_Label").GetComponent<UILabel>();
			numSprite_1 = targetUI.Find("RankingNum_1").GetComponent<UISprite>();
			numSprite_2 = targetUI.Find("RankingNum_2").GetComponent<UISprite>();
			gridBackGroundSprite = targetUI.GetComponent<UISprite>();
			buttonBackGroundSprite = targetUI.Find("Chanllenge_Button").GetComponent<UISprite>();
			UIEventListener.Get(buttonBackGroundSprite.gameObject).onClick += ChanllengeButtonMethod;
			
			// Must be stored before InitiateUI, which reads it.
			this.ranking = ranking;
			
			InitiateUI();
		}
		
		private void InitiateUI() {
			int curRanking = PlayerPrefsManager.playerRanking;
			SetRankingSprite(ranking);
			
			// The player's own row gets the highlight background, the player's name and icon, and
			// a hidden challenge button. Other rows look up a stored name and icon by rank.
			if(curRanking == ranking) {
				SetIsPlayerBackGround(true);
				SetNameLabel(PlayerPrefsManager.PlayerName);
				avatarSprite.spriteName = PlayerPrefsManager.playerHeadIcon;
				buttonBackGroundSprite.gameObject.SetActiveRecursively(false);
			} else {
				SetIsPlayerBackGround(false);
				SetNameLabel(PlayerPrefsManager.GetRankingName(ranking));
				avatarSprite.spriteName = PlayerPrefsManager.GetRankingHeadIcon(ranking);
			}
			
			avatarSprite.MakePixelPerfect();
			
			int gemValue;
			// Rows above the player (a smaller rank number) show 10 and the rest show 0. For
			// player rank 50, row 45 shows 10 and row 53 shows 0.
			if(curRanking > ranking) {
				gemValue = 10;
			} else {
				gemValue = 0;
			}
			SetGemLabel(gemValue);
			
			SetButtonState(PlayerPrefsManager.canChallengeRanking);
		}
		
		/// <summary>
		/// Sets the ranking sprite[1 - 99].
		/// </summary>
		/// <param name='ranking'>
		/// Ranking.
		/// </param>
		private void SetRankingSprite(int ranking) {
			if(ranking < 10) {
				numSprite_1.spriteName = "shuzi_" + ranking;
				numSprite_1.MakePixelPerfect();
				// A single-digit rank uses only numSprite_1 and hides the second digit.
				numSprite_2.gameObject.SetActiveRecursively(false);
			} else {
				// numSprite_1 takes the ones digit and numSprite_2 the tens digit. For example, 47
				// gives 7 and 4.
				int onesDigit = ranking % 10;
				int tensDigit = ranking % 100 / 10;
				
				numSprite_1.spriteName = "shuzi_" + onesDigit;
				numSprite_2.spriteName = "shuzi_" + tensDigit;
				numSprite_1.MakePixelPerfect();
				numSprite_2.MakePixelPerfect();
			}
		}
		
		private void SetIsPlayerBackGround(bool isPlayer) {
			if(isPlayer == false) {
				gridBackGroundSprite.spriteName = "background_2";
			} else {
				gridBackGroundSprite.spriteName = "background_3";
			}
		}
		
		private void SetNameLabel(string name) {
			nameLabel.text = name;
		}
		
		private void SetGemLabel(int gemValue) {
			gemValueLabel.text = gemValue.ToString();
		}
		
		public void SetButtonState(bool canClickButton) {
			if(canClickButton == true) {
				buttonBackGroundSprite.spriteName = "taskButton_1";
				// The last assignment decides the result: the collider ends enabled when
				// challenges are allowed.
				buttonBackGroundSprite.collider.enabled = false;
				buttonBackGroundSprite.collider.enabled = true;
			} else {
				buttonBackGroundSprite.spriteName = "taskButton_2";
				buttonBackGroundSprite.collider.enabled = true;
				// Here the collider ends disabled, so the greyed button ignores clicks.
				buttonBackGroundSprite.collider.enabled = false;
			}
		}
		
		private void ChanllengeButtonMethod(GameObject button) {
			// Writes the timestamp in the slot layout that CountDownUpdateMethod reads back, then
			// starts the fight with this row's rank as the level.
			PlayerPrefsManager.canChallengeRanking = false;
			PlayerPrefsManager.SetLastChanllengeTime(0, DateTime.Now.Year);
			PlayerPrefsManager.SetLastChanllengeTime(1, DateTime.Now.DayOfYear);
			PlayerPrefsManager.SetLastChanllengeTime(2, DateTime.Now.Hour);
			PlayerPrefsManager.SetLastChanllengeTime(3, DateTime.Now.Minute);
			PlayerPrefsManager.SetLastChanllengeTime(4, DateTime.Now.Second);
			GameData.gameMode = GameMode.Ranking;
			GameData.rankingLevel = ranking;
			Singleton<SceneManager>.Instance.LoadScene(SceneName.FightingScene);
		}
	}
	
	#endregion
}
