/*
 * Runs the city and level selection menu. Start wires up the model and view, collects scene
 * references in InitiateData, then runs the rating popup, the forced tutorial and InitiateUI, and
 * finally registers button and shop handlers. ChangeCity is the central redraw: it sets
 * GameData.CurCityID, the music and the background, chest and star state, level buttons, the
 * selection ring and the arrow buttons. Three flags gate input: isFightOpen, canClickLevelAndChest
 * and isForceGuideNow. PlayerPrefsManager holds the saved stars, chests, gold and tutorial
 * progress, and GameData carries the chosen city, level and mode to later scenes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Most reference fields stay null until InitiateData has run inside Start. Any handler or method
/// that touches UI nodes therefore depends on Start having completed first.
/// </summary>
public class GameMenuController : MVC_Controller
{
    #region normal application
    /// <summary>
    /// 動態改變一應UI顯示控制
    /// </summary>
    public struct levelBtn
    {
        /// <summary>
        /// RegularSpriteName : 戰鬥模式的按鈕圖
        /// attackOnceSpriteName : 一次性挑戰的按鈕圖
        /// timeSpriteName : 限時挑戰的按鈕圖
        /// championshipSpriteName : 冠軍賽的按鈕圖
        /// </summary>
        const string RegularSpriteName = "map_3";
        const string attackOnceSpriteName = "map_6";
        const string timeSpriteName = "map_7";
        const string championshipSpriteName = "map_8";

        /// <summary>
        /// 目前按鈕指定的level
        /// </summary>
        int level;
        /// <summary>
        /// 整個按鈕的gameObject
        /// </summary>
        public GameObject ButtonObj;
        /// <summary>
        /// 按鈕的 sprite
        /// </summary>
        UISprite buttonSprite;
        /// <summary>
        /// 按鈕的 Collider
        /// </summary>
        Collider collider;
        /// <summary>
        /// 整個按鈕的 Transform
        /// </summary>
        Transform buttonTrans;
        /// <summary>
        /// Fade used by the unlock animation: IconChange plays it forward, IconChangeFinish runs on
        /// each completion, and SetButtonState rewinds it if a fade is still running.
        /// </summary>
        TweenAlpha tweenAlpha;
        /// <summary>
        /// 關卡代號圖
        /// </summary>
        UISprite citySprite;
        /// <summary>
        /// 城市代號
        /// </summary>
        UISprite levelSprite;
        /// <summary>
        /// 星星的數量
        /// </summary>
        UISprite[] stars_Sprites;
        /// <summary>
        /// 改變為目標圖片所使用的string
        /// </summary>
        string targetSpriteName;
        /// <summary>
        /// 初始化這一個按鈕
        /// </summary>
        /// <param name="button"></param>
        public levelBtn(Transform button)
        {                       
            // The button must carry a UISprite, TweenAlpha and Collider, plus children
            // Star_1..Star_3 and Level_Sprite/City and Level_Sprite/LevelValue, or the lookups
            // below fail with a null reference.
            buttonTrans = button;
            buttonSprite = button.GetComponent<UISprite>();
            collider = button.collider;

            ButtonObj = button.gameObject;
            tweenAlpha = button.GetComponent<TweenAlpha>();

            // The level number is the text after the first underscore in the object name, so
            // "Level_4" gives 4; a name without an underscore or with a non-numeric part throws
            // here.
            level = int.Parse(ButtonObj.name.Split('_')[1]);
            stars_Sprites = new UISprite[3];


            // Star sprites are indexed 0..2 from children named Star_1..Star_3, so ChangeStarCount
            // fills them left to right in that order.
            for (int i = 0; i < stars_Sprites.Length; i++)
            {
                stars_Sprites[i] = button.Find("Star_" + (i + 1)).GetComponent<UISprite>();
            }
            //根據level設定目標圖片名
            if (level == 2)
            {
                // Same mapping as LevelToGameMode: level 2 is Time, 4 is AttackOnce, 6 is
                // ChampionShip, and every other level number, including out-of-range ones, uses
                // the regular art.
                targetSpriteName = timeSpriteName;
            }
            else if (level == 4)
            {
                targetSpriteName = attackOnceSpriteName;
            }
            else if (level == 6)
            {
                targetSpriteName = championshipSpriteName;
            }
            else
            {
                targetSpriteName = RegularSpriteName;
            }

            Transform levelTrans = button.Find("Level_Sprite");
            citySprite = levelTrans.Find("City").GetComponent<UISprite>();
            levelSprite = levelTrans.Find("LevelValue").GetComponent<UISprite>();

            // onFinished fires after both the forward and the reverse fade, so IconChangeFinish
            // runs twice per unlock animation and has to tell the two passes apart.
            tweenAlpha.onFinished.Add(new EventDelegate(IconChangeFinish));
        }

        /// <summary>
        /// 改變星星的數量
        /// </summary>
        /// <param name="starCount"></param>
        public void ChangeStarCount(int starCount)
        {
            //沒有星星的話全部不顯示
            if (starCount == 0)
            {
                // Only a count of exactly zero hides the stars; any other value, including a
                // negative one or one above three, leaves all three star objects visible.
                for (int i = 0; i < stars_Sprites.Length; i++)
                {
                    stars_Sprites[i].gameObject.SetActiveRecursively(false);
                }
            }
            //有星星數量的話將會從左開始添滿星星
            else
            {
                // Example: starCount 2 gives "Star_1", "Star_1", "Star_2"; starCount 3 or more
                // fills all three with "Star_1".
                for (int i = 0; i < stars_Sprites.Length; i++)
                {
                    stars_Sprites[i].gameObject.SetActiveRecursively(true);
                    if (i < starCount)
                    {
                        stars_Sprites[i].spriteName = "Star_1";
                    }
                    else
                    {
                        stars_Sprites[i].spriteName = "Star_2";
                    }
                    // Resizes the star to the native size of its newly assigned sprite, since the
                    // two star sprites need not share dimensions.
                    stars_Sprites[i].MakePixelPerfect();
                }
            }
        }

        /// <summary>
        /// 改變關卡代號圖
        /// </summary>
        /// <param name="City"></param>
        /// <param name="Level"></param>
        public void SetLevelSprites(int City, int Level)
        {
            // Only the city sprite moves; the level-number sprite keeps its layout position for
            // every city.
            Transform trans = citySprite.transform;

            //如果是Brazil(8)的話，stage要往下調配合底圖
            if (City == 8)
            {
                // Keeps the current x, sets y to -1 and z to 0, so the city-8 offset is rebuilt
                // from x every time rather than accumulated.
                trans.localPosition = Vector3.right * trans.localPosition.x + Vector3.up * -1f;
            }
            else
            {
                // Resets y and z to 0 so the downward offset from city 8 does not stay on the
                // button after switching to another city.
                trans.localPosition = Vector3.right * trans.localPosition.x;
            }
            // Sprite names come straight from the numbers, e.g. City 3, Level 5 gives "level_3"
            // and "level_5"; the atlas needs an entry for every city and level shown.
            citySprite.spriteName = "level_" + City;
            levelSprite.spriteName = "level_" + Level;

            citySprite.MakePixelPerfect();
            levelSprite.MakePixelPerfect();
        }

        /// <summary>
        /// 設定按鈕的狀態
        /// </summary>
        /// <param name="canPress"></param>
        public void SetButtonState(bool canPress)
        {
            //還沒變色完動畫結束的話，先強制恢復 伴隨會直接播放變色動畫
            if (tweenAlpha.enabled)
            {
                // Stops a fade mid-way and forces the colour back to opaque white, so a half-faded
                // alpha is not left on a button being redrawn for a new city.
                tweenAlpha.enabled = false;
                tweenAlpha.ResetToBeginning();
                buttonSprite.color = Color.white;
            }

            //可按的狀態
            if(canPress)
            {
                //開啟Collider
                collider.enabled = true;
                // Unlocked art is the plain target name; the locked branch below appends "_2",
                // e.g. level 4 uses "map_6" unlocked and "map_6_2" locked.
                buttonSprite.spriteName = targetSpriteName;
                //對齊像素
                buttonSprite.MakePixelPerfect();
            }
            //不可按的狀態
            else
            {
                //關掉Collider
                collider.enabled = false;
                // The locked branch does not call MakePixelPerfect, so the sprite keeps whatever
                // size it last had.
                buttonSprite.spriteName = targetSpriteName + "_2";
            }          
        }

        /// <summary>
        /// 移動指示光環到此按鈕上
        /// </summary>
        public void SelectThisButton(GameObject selectTorus)
        {
            // Copies the local position, which lines the ring up only because InitiateData finds
            // the ring under the same LevelButton_Parent as the buttons.
            selectTorus.transform.localPosition = buttonTrans.localPosition;
            selectTorus.SetActiveRecursively(true);
        }

        /// <summary>
        /// 將顏色改變成目前狀態可按的按鈕
        /// </summary>
        public void IconChange()
        {
            // Starts the unlock sequence: the button fades, IconChangeFinish swaps in the unlocked
            // art, fades back in and enables the collider. UpdateButtonsState calls this right
            // after SetButtonState(false).
            tweenAlpha.PlayForward();
        }

        private void IconChangeFinish()
        {
            // On the first completion the sprite still shows locked art, so it is swapped and the
            // fade reversed; on the second completion the names already match and nothing
            // restarts, ending the sequence.
            if (buttonSprite.spriteName != targetSpriteName)
            {
                buttonSprite.spriteName = targetSpriteName;
                tweenAlpha.PlayReverse();
                collider.enabled = true;
            }
        }
    }
    /// <summary>
    /// 選擇位置的按鈕
    /// </summary>
    public levelBtn[] levelButtons = new levelBtn[6];
    /// <summary>
    /// 指示選擇位置的光環
    /// Parent後會有6個
    /// </summary>
    GameObject selectTorus;
    /// <summary>
    /// 目前遊戲所有星星的總數量
    /// </summary>
    UILabel starValueLabel;
    /// <summary>
    /// 寶箱的受獎狀態，
    /// Lock : 未開啟
    /// canGet : 可以取得
    /// Getted : 已經取得
    /// </summary>
    enum ChestState
    {
        /// <summary>
        /// Lock shows closed art without animation, and a tap shows the reward text. CanGet plays
        /// the position tween, and a tap grants the gold. Getted ignores taps.
        /// </summary>
        Lock,
        CanGet,
        Getted,
    }

    /// <summary>
    /// 箭頭的狀態
    /// none : 都不顯示
    /// equipmentArrow : 顯示裝備箭頭
    /// chestArrow : 顯示寶箱箭頭
    /// </summary>

    enum arrowState
    {
        /// <summary>
        /// SetArrowState turns both arrows off before enabling one, so at most one tutorial arrow
        /// is visible at a time.
        /// </summary>
        none,
        equipmentArrow,
        chestArrow
    }

    /// <summary>
    /// 3個寶箱的三種狀態
    /// </summary>
    ChestState[] chestStates = new ChestState[3];
    /// <summary>
    /// 寶箱的圖
    /// </summary>
    UISprite[] chestSprites;
    /// <summary>
    /// 寶箱用的動畫 <負責位置>
    /// </summary>
    TweenPosition[] chestPostions;
    /// <summary>
    /// 寶箱用的動畫 <負責點擊後講解的文字>
    /// </summary>
    TweenAlpha[] chestDescriptionTweens;
    /// <summary>
    /// 寶箱中裝有獎勵數值的文字
    /// </summary>
    UILabel[] chestValueLabels;
    /// <summary>
    /// 獎勵跳窗
    /// </summary>
    RewardPopUp rewardPopUp;

    /// <summary>
    /// 裝備箭頭
    /// </summary>
    GameObject equipmentArrow;
    /// <summary>
    /// 寶箱箭頭
    /// </summary>
    GameObject chestArrow;

    /// <summary>
    /// 前往裝備室的按鈕圖
    /// </summary>
    UISprite equipmentButtonSprite;
    /// <summary>
    /// 前往裝備室，按鈕上的武器圖
    /// </summary>
    UISprite equipmentSprite;

    /// <summary>
    /// 關卡資訊
    /// </summary>
    InfomationUI infomationUI;

    /// <summary>
    /// 新聞資訊
    /// </summary>
    Transform newsTrans;

    /// <summary>
    /// 商店秘書
    /// </summary>
    public ShopManager shopManager;
    /// <summary>
    /// 控制開窗時的關閉攝影機的攝影機遮罩用
    /// </summary>
    Transform cur_uiCamera;
    /// <summary>
    /// 主界面的回上一頁按鈕
    /// </summary>
    GameObject backButtonMain;

    /// <summary>
    /// 會員跳窗
    /// </summary>
    ClubUI clubUI;

    /// <summary>
    /// 小遊戲
    /// </summary>
    GameObject miniGameParentObj;

    #endregion

    /// <summary>
    /// 強制教學所會出現的東西的 GameObject
    /// </summary>
    Transform guidePanelTrans;

    /// <summary>
    /// 記錄目前箭頭所在狀態
    /// </summary>
    arrowState curArrowState;

    #region 強制教學跳到這步時，會使用到的東西
    /// <summary>
    /// 強制教學 前往裝備室的按鈕
    /// </summary>
    [SerializeField]GameObject guideEquipButton;
    /// <summary>
    /// 強制教學 前往裝備室的按鈕的模塊
    /// </summary>
    [SerializeField]UISprite guideEquipBack;
    /// <summary>
    /// 強制教學 前往裝備室的按鈕上顯示的武器
    /// </summary>
    [SerializeField]UISprite guideEquipFoward;
    #endregion

    #region 強制教學設計用參數
    /// <summary>
    /// Saved when SetObjDepth moves an object onto the guide panel and read when it is moved back;
    /// one pair only, so each move must be undone before another object is moved.
    /// </summary>
    int lastLayer;
    Transform lastTrans;
    #endregion

    /// <summary>
    /// Both are assigned in UseMVC from the registrations on MVC_MainController.
    /// </summary>
    GameMenuView view;
    public GameMenuModel model;
    /// <summary>
    /// 新聞
    /// </summary>
    NewsController news;

    /// <summary>
    /// "<<"轉換城市按鈕 物件
    /// </summary>
    GameObject leftButton;
    /// <summary>
    /// ">>"轉換城市按鈕 物件
    /// </summary>
    GameObject rightButton;

    /// <summary>
    /// 新聞顯示面板
    /// </summary>
    GameObject newsObj;
    /// <summary>
    /// 首頁顯示
    /// </summary>
    GameObject avatarObj;
    /// <summary>
    /// 所有關於改變城市的選單
    /// </summary>
    Transform cityChangeMenu;

    /// <summary>
    /// 上一頁
    /// </summary>
    GameObject backObj;
    /// <summary>
    /// 資訊
    /// </summary>
    GameObject infoObj;
    /// <summary>
    /// 正常的相機
    /// </summary>
    [SerializeField]Camera _m_Camera;
    /// <summary>
    /// 至裝備室按鈕上的驚嘆號
    /// </summary>
    GameObject equipBtnReminder;

    /// <summary>
    /// Equipment rows keyed by suit id; UpdateEquipmentReminderState reads the upgrade cost for the
    /// current suit level from it.
    /// </summary>
    Dictionary<int, CSV_Equipment> equipDic;

    /// <summary>
    /// Cleared while the rating popup is up; ChangeCity then skips the level buttons until
    /// LevelControll(true) restores the flag and redraws the city.
    /// </summary>
    private bool isFightOpen = true;
    /// <summary>
    /// Cleared while the level info window is open or a tutorial step blocks input; chest, level
    /// and city-arrow handlers all return early while it is false.
    /// </summary>
    bool canClickLevelAndChest = true;

    /// <summary>
    /// 強制教學目前是否開啟
    /// </summary>
    bool isForceGuideNow = true;

    /// <summary>
    /// 取得等級與星星的數據，計算出所有關卡的星星數量，並且回傳目前城市的星星總數
    /// </summary>
    /// <param name="city"></param>
    /// <returns></returns>
    int CityStarChange(int city)
    {
        // Adds the saved star counts of levels 1 to 6 of one city, e.g. 3+3+2+0+1+0 gives 9 and
        // the label reads "9/18", and returns that sum.
        int starSum = 0;

        for (int i = 1; i < 7; i++)
        {
            starSum += PlayerPrefsManager.GetLevelStarCountState(city, i);
        }
        starValueLabel.text = starSum.ToString() + "/18";

        return starSum;
    }

    /// <summary>
    /// 取得寶箱的各種狀態，套用到按鈕上
    /// </summary>
    /// <param name="city"></param>
    void SetChestAndStarState(int city)
    {
        // For each chest, Getted is checked first, so an already-claimed chest never returns to
        // CanGet. The big chest unlocks only when the returned sum equals exactly 18.
        int stars = CityStarChange(city);

        //大寶箱狀態判別
        if(PlayerPrefsManager.GetChesterState(city,2))
        {
            chestStates[2] = ChestState.Getted;
        }
        else if(stars == 18)
        {
            chestStates[2] = ChestState.CanGet;
        }
        else
        {
            chestStates[2] = ChestState.Lock;
        }

        //寶箱1狀態判別
        if(PlayerPrefsManager.GetChesterState(city, 0))
        {
            chestStates[0] = ChestState.Getted;
        }
        else if(PlayerPrefsManager.GetAllLevelState(city, 3) == LevelState.Challenged && PlayerPrefsManager.GetLevelStarCountState(city, 3) != 0)
        {
            // Chest 0 opens once level 3 is Challenged with at least one star; chest 1 below uses
            // the same rule for level 6.
            chestStates[0] = ChestState.CanGet;
        }
        else
        {
            chestStates[0] = ChestState.Lock;
        }

        //寶箱2狀態判別
        if (PlayerPrefsManager.GetChesterState(city, 1))
        {
            chestStates[1] = ChestState.Getted;
        }
        else if (PlayerPrefsManager.GetAllLevelState(city, 6) == LevelState.Challenged && PlayerPrefsManager.GetLevelStarCountState(city, 6) != 0)
        {
            chestStates[1] = ChestState.CanGet;
        }
        else
        {
            chestStates[1] = ChestState.Lock;
        }

        // The small chests stay visible and swap art when claimed, while the big chest uses its
        // own method because it is hidden once claimed.
        SetChestState(chestSprites[0], chestPostions[0], chestStates[0]);
        SetChestState(chestSprites[1], chestPostions[1], chestStates[1]);
        SetBigChestState(chestSprites[2], chestPostions[2], chestStates[2]);
    }

    /// <summary>
    /// 因為大寶箱的要求跟小寶箱不同，所有獨立改寫
    /// </summary>
    /// <param name="chestSprite"></param>
    /// <param name="chestTween"></param>
    /// <param name="state"></param>
    void SetBigChestState(UISprite chestSprite, TweenPosition chestTween, ChestState state)
    {
        switch (state) 
        {
            case ChestState.Lock:
                // Lock and CanGet reactivate the big chest object, since a Getted state from
                // another city may have hidden it.
                chestSprite.gameObject.active = true;
                chestSprite.spriteName = "Potential4";   
                chestSprite.MakePixelPerfect();
                // Rewinding before disabling puts the chest back at its start position, so a
                // CanGet animation from the previously shown city does not keep running.
                chestTween.ResetToBeginning();
                chestTween.enabled = false;
                break;
            case ChestState.CanGet:
                chestSprite.gameObject.active = true;
                chestSprite.spriteName = "Potential4";
                chestSprite.MakePixelPerfect();
                chestTween.PlayForward();
                break;
            case ChestState.Getted:
                chestSprite.gameObject.SetActiveRecursively(false);
                chestTween.ResetToBeginning();
                chestTween.enabled = false;
                break;
            default:
                break;
        } 
    }

    /// <summary>
    /// 設定寶箱的狀態，套用到按鈕上
    /// </summary>
    /// <param name="chestSprite"></param>
    /// <param name="chestTween"></param>
    /// <param name="state"></param>
    void SetChestState(UISprite chestSprite, TweenPosition chestTween, ChestState state)
    {
        switch (state)
        {
            case ChestState.Lock:
                // Lock and CanGet share the closed art and differ only in whether the position
                // tween plays; Getted shows "Potential2" instead.
                chestSprite.spriteName = "Potential1";
                chestSprite.MakePixelPerfect();
                chestTween.ResetToBeginning();
                chestTween.enabled = false;
                break;
            case ChestState.CanGet:
                chestSprite.spriteName = "Potential1";
                chestSprite.MakePixelPerfect();
                chestTween.PlayForward();
                break;
            case ChestState.Getted:
                chestSprite.spriteName = "Potential2";
                chestSprite.MakePixelPerfect();
                chestTween.ResetToBeginning();
                chestTween.enabled = false;
                break;
            default:
                break;
        }  
    }

    /// <summary>
    /// 寶箱說明解釋文字的動畫控制
    /// </summary>
    /// <param name="tweenAlpha"></param>
    /// <returns></returns>
    IEnumerator ChestAnimationControll(TweenAlpha tweenAlpha)
    {
        // Fades the description in, holds until 1.5 s after the fade-in started, fades out over
        // the tween duration and then hides it. Callers check active first, so repeated taps
        // during this time start nothing new.
        tweenAlpha.gameObject.SetActiveRecursively(true);
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
        yield return new WaitForSeconds(1.5f);
        tweenAlpha.PlayReverse();
        yield return new WaitForSeconds(tweenAlpha.duration);
        tweenAlpha.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// 寶箱按鈕的功能
    /// </summary>
    /// <param name="button"></param>
    void ChestBtnMethod_0(GameObject button)
    {
        // Tapping chest 0 during the chest tutorial finishes that tutorial and then falls through
        // to the normal state switch. The same tap can therefore also claim the chest.
        if (!canClickLevelAndChest) return;
        //如果為強制教學點擊第一個寶箱的話
        if (PlayerPrefsManager.ChestGuideState == GuideState.Guide)
        {
            // Setting Done first means this branch runs once, so the onFinished handler added
            // below is registered only a single time.
            PlayerPrefsManager.ChestGuideState = GuideState.Done;

            SetArrowState(arrowState.none);

            // Moves chest 0 back to its saved parent and layer, undoing the SetObjDepth(...,
            // false) call made in ForceGuideControll.
            SetObjDepth(chestSprites[0].gameObject, true);
            chestSprites[0].gameObject.active = false;
            chestSprites[0].gameObject.active = true;

            // Hides every child of the guide panel, then reactivates only the panel and its
            // background, so only the background fade plays and its completion hides it.
            TweenAlpha tween = guidePanelTrans.Find("BackGround_Sprite").GetComponent<TweenAlpha>();
            guidePanelTrans.gameObject.SetActiveRecursively(false);
            guidePanelTrans.gameObject.active = true;
            tween.gameObject.active = true;

            tween.onFinished.Add(new EventDelegate(() =>
            {
                tween.gameObject.SetActiveRecursively(false);
            }));
            tween.PlayForward();

            // Restores normal input before the state switch, so the level buttons, chests and
            // arrows respond again once the tutorial ends.
            canClickLevelAndChest = true;
            isForceGuideNow = false;
        }

        switch (chestStates[0])
        {
            case ChestState.Lock:
                // Reloads the reward amount for the current city each time, because the label is
                // shared across cities.
                chestValueLabels[0].text = CSVManager.Instance.CSV_CityDic[GameData.CurCityID].ChestReward[0].ToString();
                if (!chestDescriptionTweens[0].gameObject.active)
                {
                    StartCoroutine(ChestAnimationControll(chestDescriptionTweens[0]));
                }
                break;
            case ChestState.CanGet:
                int rewardGold = (int)CSVManager.Instance.CSV_CityDic[GameData.CurCityID].ChestReward[0];
                // The view animates from the old gold value to the new one, so it must be called
                // before Gold is incremented.
                view.UpdateDataDynamic(PlayerPrefsManager.Gold, PlayerPrefsManager.Gold + rewardGold);
                PlayerPrefsManager.Gold += rewardGold;
                // Saving the chest as claimed and then recomputing states turns this chest into
                // Getted, so a second tap lands in the Getted case and grants nothing.
                PlayerPrefsManager.SetChesterState(GameData.CurCityID, 0, true);
                SetChestAndStarState(GameData.CurCityID);
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect("Gold");
                chestValueLabels[0].text = CSVManager.Instance.CSV_CityDic[GameData.CurCityID].ChestReward[0].ToString();
                rewardPopUp.RewardPanelShow(true, rewardGold);
                // One-time event tied to a saved flag; only this first chest reports it.
                if (!PlayerPrefsManager.Flurry_HasGetChestReward)
                {
                    MyFlurry.ChestReward();
                    PlayerPrefsManager.Flurry_HasGetChestReward = true;
                }

                //重新檢查至裝備室的按鈕是否要開啟提醒
                UpdateEquipmentReminderState();
                // The gold just added may now cover an equipment upgrade, so the reminder mark is
                // rechecked.
                break;
            case ChestState.Getted:
                break;
            default:
                break;
        } 
    }


    /// <summary>
    /// Same flow as ChestBtnMethod_0 for the level-6 chest, but with no tutorial branch and no
    /// one-time event.
    /// </summary>
    void ChestBtnMethod_1(GameObject button)
    {
        if (!canClickLevelAndChest) return;
        switch (chestStates[1])
        {
            case ChestState.Lock:
                chestValueLabels[1].text = CSVManager.Instance.CSV_CityDic[GameData.CurCityID].ChestReward[1].ToString();
                if (!chestDescriptionTweens[1].gameObject.active)
                {
                    StartCoroutine(ChestAnimationControll(chestDescriptionTweens[1]));
                }
                break;
            case ChestState.CanGet:
                int rewardGold = (int)CSVManager.Instance.CSV_CityDic[GameData.CurCityID].ChestReward[1];
                view.UpdateDataDynamic(PlayerPrefsManager.Gold, PlayerPrefsManager.Gold + rewardGold);
                PlayerPrefsManager.Gold += rewardGold;
                PlayerPrefsManager.SetChesterState(GameData.CurCityID, 1, true);
                SetChestAndStarState(GameData.CurCityID);
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect("Gold");
                chestValueLabels[1].text = CSVManager.Instance.CSV_CityDic[GameData.CurCityID].ChestReward[1].ToString();
                rewardPopUp.RewardPanelShow(true, rewardGold);

                //重新檢查至裝備室的按鈕是否要開啟提醒
                UpdateEquipmentReminderState();
                break;
            case ChestState.Getted:
                break;
            default:
                break;
        } 
    }

    /// <summary>
    /// Big chest handler; claiming it makes SetBigChestState hide the chest, since the recomputed
    /// state becomes Getted.
    /// </summary>
    void ChestBtnMethod_2(GameObject button)
    {
        if (!canClickLevelAndChest) return;
        switch (chestStates[2])
        {
            case ChestState.Lock:
                chestValueLabels[2].text = CSVManager.Instance.CSV_CityDic[GameData.CurCityID].ChestReward[2].ToString();
                if (!chestDescriptionTweens[2].gameObject.active)
                {
                    StartCoroutine(ChestAnimationControll(chestDescriptionTweens[2]));
                }
                break;
            case ChestState.CanGet:
                int rewardGold = (int)CSVManager.Instance.CSV_CityDic[GameData.CurCityID].ChestReward[2];
                view.UpdateDataDynamic(PlayerPrefsManager.Gold, PlayerPrefsManager.Gold + rewardGold);
                PlayerPrefsManager.Gold += rewardGold;
                PlayerPrefsManager.SetChesterState(GameData.CurCityID, 2, true);
                SetChestAndStarState(GameData.CurCityID);
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect("Gold");
                chestValueLabels[2].text = CSVManager.Instance.CSV_CityDic[GameData.CurCityID].ChestReward[2].ToString();
                rewardPopUp.RewardPanelShow(true, rewardGold);

                //重新檢查至裝備室的按鈕是否要開啟提醒
                UpdateEquipmentReminderState();
                break;
            case ChestState.Getted:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 開啟或關閉關卡資訊視窗
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="City"></param>
    /// <param name="Level"></param>
    void LevelInfoShow(bool isShow, int City = 1, int Level = 1)
    {
        // City and Level only matter when opening. Closing ignores them and only re-enables
        // clicks, and the window itself is closed elsewhere.
        if (isShow)
        {
            Platform.HideFeatureView();
            infomationUI.InformationShow(true, City, Level);
            canClickLevelAndChest = false;
        }
        else
        {
            Platform.ShowFeatureView();
            canClickLevelAndChest = true;
        }
    }

    #region Shop Event register

    /// <summary>
    /// 註冊 ShopManager.Event
    /// </summary>
    void RegisterShopManagerEvent()
    {
        // After a purchase, the header values are refreshed and the equipment reminder is
        // rechecked against the new gold.
        shopManager.E_UpdateMoneyData += () =>
        {
            view.UpdateUpperData();

            //重新檢查至裝備室的按鈕是否要開啟提醒
            UpdateEquipmentReminderState();
        };
        // On cancel, the feature view comes back only when the player has not bought ad removal.
        shopManager.E_Cancel += () =>
        {
            if (!Platform.IsAdsFree())
            {
                Platform.ShowFeatureView();
            }    
        };       
    }

    /// <summary>
    /// 註冊所有的 Event
    /// </summary>
    void RegisterAllOfEvent()
    {
        RegisterShopManagerEvent();
    }
    #endregion

    /// <summary>
    /// 回上一頁
    /// </summary>
    /// <param name="button"></param>
    private void NormalBackMethod(GameObject button)
    {
        // Ignored during a forced tutorial. Start also routes the hardware back key here through
        // BackListener.ChangeBaseBack.
        if (isForceGuideNow) return;
        Platform.HideFeatureView();
        Singleton<SceneManager>.Instance.LoadScene(SceneName.MainMenuScene);
    }

    /// <summary>
    /// 指揮開關關卡按鈕的開啟與否
    /// </summary>
    /// <param name="isShow"></param>
    public void LevelControll(bool isShow)
    {
        // Acts only on a false-to-true change. It reopens the city of the last selected level
        // (SelectCity) with isUpdate true, so the ID is not stepped.
        if(isShow && !isFightOpen)
        {
            isFightOpen = true;
            //重新開啟並初始化目前城市狀態
            ChangeCity(GameData.SelectCity, false, true);
        }
    }

    /// <summary>
    /// 改變目前的箭頭狀態
    /// </summary>
    /// <param name="state"></param>
    void SetArrowState(arrowState state)
    {
        equipmentArrow.active = false;
        chestArrow.active = false;

        switch (state)
        {
            case arrowState.none:
                break;
            case arrowState.equipmentArrow:
                equipmentArrow.active = true;
                break;
            case arrowState.chestArrow:
                chestArrow.active = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 強制教學按鈕控制
    /// </summary>
    void ForceGuideControll()
    {
        // The equipment tutorial is checked first, so when both tutorials are pending the chest
        // one waits.
        if (PlayerPrefsManager.EquipLevelUpGuideState == GuideState.Guide)
        {
            isForceGuideNow = true;
            // ShowRatePanel runs earlier in Start and may have cleared isFightOpen; this sets it
            // again so the levels are drawn during the equipment tutorial.
            isFightOpen = true;

            guidePanelTrans.gameObject.SetActiveRecursively(true);
            guidePanelTrans.Find("Chest_Reminder").gameObject.SetActiveRecursively(false);
            SetArrowState(arrowState.equipmentArrow);

            canClickLevelAndChest = false;

            // The guide panel carries its own copy of the equipment button; it uses the same
            // handler, and its press handler swaps art like the real one.
            UIEventListener.Get(guideEquipButton, true).onClick += EquipmentBtnMethod;

            UIEventListener.Get(guideEquipButton, true).onPress += (button, isPressed) =>
            {
                if (isPressed)
                {
                    guideEquipBack.spriteName = "Down_button2";
                    guideEquipFoward.spriteName = "Equipment2";
                }
                else
                {
                    guideEquipBack.spriteName = "Down_button1";
                    guideEquipFoward.spriteName = "Equipment";
                }
            };

            // Hides the real button's weapon icon; Update also keeps the real equipment button
            // hidden while this tutorial is pending.
            equipmentSprite.gameObject.SetActiveRecursively(false);
        }
        else if (PlayerPrefsManager.ChestGuideState == GuideState.Guide)
        {
            isForceGuideNow = true;

            // Normal chest clicks are blocked here; during this tutorial, Update's raycast is the
            // only path to ChestBtnMethod_0.
            canClickLevelAndChest = false;

            // Shows the guide panel without the guide equipment button and moves chest 0 onto the
            // panel's parent and layer. ChestBtnMethod_0 moves it back.
            guidePanelTrans.gameObject.SetActiveRecursively(true);
            guideEquipButton.SetActiveRecursively(false);
            SetObjDepth(chestSprites[0].gameObject, false);


            SetArrowState(arrowState.chestArrow);
        }
        else
        {
            isForceGuideNow = false;
        }
    }

    /// <summary>
    /// Order matters here. InitiateData must run before view.InitiateData, because it creates news.
    /// ShowRatePanel may clear isFightOpen before ForceGuideControll sets it again. InitiateUI then
    /// draws the city only if isFightOpen is still true.
    /// </summary>
    protected override void Start()
    {
        //更改目前back後動作
        BackListener.ChangeBaseBack(()=>
        {
            NormalBackMethod(null);
        });

        // Starting track; ChangeCity switches it to the current city's track during InitiateUI.
        MonoSingleton<AudioManager>.Instance.SetBgm("BGM_America");

        base.Start();
        model.InitiateData();
        InitiateData();

        view.InitiateData(transform, news, this);

        ShowRatePanel();

        ForceGuideControll();

        //一進遊戲時執行的事件
        InitiateUI();

        LevelControll(isFightOpen);

        RegisterAllOfButton();

        RegisterAllOfEvent();

        // Before rating, the feature view is shown later by RateCloseButtonMethod instead.
        if (PlayerPrefsManager.hasRate)
        {
            Platform.ShowFeatureView();
        }

        UpdateEquipmentReminderState();
    }

    void Update()
    {      
        // Runs every frame so the view can advance its own animations.
        view.ViewUpdate();

        // During the chest tutorial, a tap is raycast through _m_Camera. Only a hit on the object
        // named exactly "Chest_0" re-enables clicks and claims the chest.
        if(PlayerPrefsManager.ChestGuideState == GuideState.Guide && isForceGuideNow && Input.GetMouseButtonDown(0))
        {
            RaycastHit hit = new RaycastHit();

            // _m_Camera is a serialized field and must be assigned in the scene, or this line
            // fails on the first tutorial tap.
            Ray collisionRay = _m_Camera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(collisionRay.origin, collisionRay.direction, out hit))
            {

                if (hit.collider.gameObject.name.Equals("Chest_0"))
                {
                    canClickLevelAndChest = true;
                    ChestBtnMethod_0(null);
                }
            }
        }
        else if(PlayerPrefsManager.EquipLevelUpGuideState == GuideState.Guide && equipmentButtonSprite.gameObject.active)
        {
            // Keeps hiding the real equipment button if something reactivates it during the
            // equipment tutorial, e.g. SetAnchorObjShow(true) when the rating popup closes.
            equipmentButtonSprite.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// 更新至裝備室按鈕的紅色警示標誌的顯示狀況
    /// </summary>
    public void UpdateEquipmentReminderState()
    {
        // Finds the highest owned suit by checking 5 down to 1, e.g. owning suits 1 to 3 gives 3.
        // When none are owned it stays 1.
        int haveSuitId = 1;

        for (int i = 5; i > 0; i--)
        {
            if (PlayerPrefsManager.GetHaveSuit(i))
            {
                haveSuitId = i;
                break;
            }
        }

        int curSuitLv = PlayerPrefsManager.GetSuitLevel(haveSuitId);

        //如果是最後一件的話
        if (haveSuitId == 5 && curSuitLv == 8)
        {
            equipBtnReminder.active = false;
            return;
        }

        //如果金錢大於強化費用的話就顯示警示訊號不然就關掉
        if (PlayerPrefsManager.Gold >= equipDic[haveSuitId].UpgradeValue[curSuitLv])
        {
            // Shown when gold covers the cost stored at index curSuitLv of that suit's
            // UpgradeValue, e.g. suit 3 at level 2 compares against UpgradeValue[2].
            equipBtnReminder.active = true;
        }
        else
        {
            equipBtnReminder.active = false;
        }
    }

    /// <summary>
    /// 改變物件的排序
    /// </summary>
    /// <param name="target">目標物件</param>
    /// <param name="isBack">true則為還原，false則為改變排序</param>
    void SetObjDepth(GameObject target, bool isBack)
    {
        // Only the root object's layer is saved, and on restore every child gets that one layer.
        // Assigning Transform.parent keeps the object's world position.
        if (!isBack)
        {
            lastLayer = target.layer;
            lastTrans = target.transform.parent;

            target.transform.parent = guidePanelTrans;
            int newLayer = guidePanelTrans.gameObject.layer;

            Transform[] allOfChild = target.GetComponentsInChildren<Transform>();
            foreach (Transform item in allOfChild)
            {
                item.gameObject.layer = newLayer;
            }
        }
        else
        {
            target.transform.parent = lastTrans;

            Transform[] allOfChild = target.GetComponentsInChildren<Transform>();
            foreach (Transform item in allOfChild)
            {
                item.gameObject.layer = lastLayer;
            }
        }
    }

    /// <summary>
    /// 控制回上一層，指揮遊戲資訊和裝備至裝備室物件的隱藏與顯示
    /// </summary>
    /// <param name="isShow"></param>
    void SetAnchorObjShow(bool isShow)
    {
        // The rating popup uses this to hide and restore the back button, the header and the
        // equipment button together.
        backObj.SetActiveRecursively(isShow);
        infoObj.SetActiveRecursively(isShow);
        equipmentButtonSprite.gameObject.SetActiveRecursively(isShow);
    }

    protected override void InitiateName()
    {
        // Name this controller is known by through _name.
        _name = "GameMenu";
    }

    protected override void UseMVC()
    {
        // Registers this object as the controller and keeps the model and view instances used by
        // the rest of the class.
        Singleton<MVC_MainController>.Instance.RegisterController<GameMenuController>(this.gameObject);
        model = Singleton<MVC_MainController>.Instance.RegisterModel<GameMenuModel>();
        view = Singleton<MVC_MainController>.Instance.RegisterView<GameMenuView>(this.gameObject);
    }

    /// <summary>
    /// 一選進入遊戲時會先做的初始化動作
    /// </summary>
    void InitiateUI()
    {
        // The header shows the model's gold and diamonds before the first city is drawn.
        view.ChangeGold(model.CurGold);
        view.ChangeDiamond(model.CurDiamond);

        //設定Level，主要判斷進入遊戲時，第一個要顯示的城市的關卡
        for (int i = 1; i < 7; i++)
        {
            // Picks the last open level before the first locked one. For example, if level 4 is
            // the first locked level, Level becomes 3; if level 1 is locked, Level becomes 1.
            if (PlayerPrefsManager.GetAllLevelState(GameData.CurCityID, i) == LevelState.Lock)
            {
                if (i == 1)
                {
                    GameData.Level = 1;
                }
                else
                {
                    GameData.Level = i - 1;
                }
                break;
            }

            if (i == 6)
            {
                // Reached only when levels 1 to 6 are all open; if only level 6 is locked, the
                // break above leaves Level at 5.
                GameData.Level = 6;
            }
        }

        if (isFightOpen)
        {
            //重新開啟並初始化目前城市狀態
            ChangeCity(GameData.CurCityID, true, true);            
        }

        // Refreshes the saved total across all cities, so the value is current from the moment the
        // menu opens.
        CalculateStarSumCount();

        //如果尚未聯網跳Rate遊戲訪窗則不開啟新聞，或是支付成功有去除廣告的話也是
        //新聞欄位會直接關掉
        if (Platform.IsAdsFree() || !Platform.CheckNetworkAccess())
        {
            // Without network or after ad removal, the city menu is moved down 10 units and the
            // news panel's parent up 100 units.
            cityChangeMenu.localPosition = Vector3.down * 10f;
            newsTrans.parent.localPosition = Vector3.up * 100f;
        }
    }

    /// <summary>
    /// 計算目前所有星星總數
    /// 主要在社群發布上會用到
    /// </summary>
    public static void CalculateStarSumCount()
    {
        // Covers cities 1 to 9 and levels 1 to 6, i.e. 54 saved entries. It is static so other
        // code can refresh the total without this menu.
        int starSum = 0;
        for (int i = 1; i < 10; i++)
		{
			for (int j = 1; j < 7; j++)
			{
                starSum += PlayerPrefsManager.GetLevelStarCountState(i, j);
			}
		} 

        PlayerPrefsManager.StarCountValue = starSum;
    }

    /// <summary>
    /// 初始化評分跳窗，並設定相關計數
    /// </summary>
    void ShowRatePanel()
    {
        // Shown only until the player has rated or closed it once; hasRate is saved by
        // RateCloseButtonMethod.
        if (!PlayerPrefsManager.hasRate)
        {
            isFightOpen = false;
            SetAnchorObjShow(false);

            // Moves the UI camera node 5000 units down while the popup is up;
            // RateCloseButtonMethod returns it to zero.
            cur_uiCamera.localPosition = Vector3.down * 5000f;
            Transform ratePanel = this.transform.Find("RateBackGround_Sprite");

            UIEventListener.Get(ratePanel.Find("Close_Button").gameObject, true).onClick += RateCloseButtonMethod;
            UIEventListener.Get(ratePanel.Find("Rate_Button").gameObject, true).onClick += RateButtonMethod;
            
            // The back key calls the close method with null, so only taps on the popup buttons pop
            // this entry with RemoveTopMethod.
            BackListener.PushBackMethod(() =>
            {
                RateCloseButtonMethod(null);
            });
        }
    }

    /// <summary>
    /// 評分關閉按鈕方法
    /// </summary>
    /// <param name="button"></param>
    private void RateCloseButtonMethod(GameObject button)
    {
        // Reverses ShowRatePanel. LevelControll(true) runs while isFightOpen is still false, so it
        // restores the flag and draws the selected city.
        PlayerPrefsManager.hasRate = true;
        cur_uiCamera.localPosition = Vector3.zero;
        SetAnchorObjShow(true);
        UpdateEquipmentReminderState();
        LevelControll(true);
        Platform.ShowFeatureView();

        

        if(button != null)
        {
            BackListener.RemoveTopMethod();
        }
    }

    /// <summary>
    /// 評分按鈕方法
    /// </summary>
    /// <param name="button"></param>
    private void RateButtonMethod(GameObject button)
    {
        // Without network, only a notice is shown; the popup closes either way and is not shown
        // again.
        if (Platform.CheckNetworkAccess())
        {
            Platform.Rating();
            MyFlurry.Rate();
            
        }
        else
        {
            Platform.ToastNetCantUse();
        }
        
        RateCloseButtonMethod(button);
    }

    /// <summary>
    /// 前往裝備室按鈕方法
    /// </summary>
    /// <param name="button"></param>
    private void EquipmentBtnMethod(GameObject button)
    {
        // Ignored during the chest tutorial. During the equipment tutorial, or on the first normal
        // visit, an analytics event is sent before the scene loads.
        if(PlayerPrefsManager.ChestGuideState == GuideState.Guide)
        {
            return;
        }
        else if (PlayerPrefsManager.EquipLevelUpGuideState == GuideState.Guide)
        {
            //如果是強制教學
            MyFlurry.UpgradeGuideEnter();
        }
        else if (!PlayerPrefsManager.Flurry_FirstEquipment)
        {
            //如果是第一次點
            PlayerPrefsManager.Flurry_FirstEquipment = true;
            MyFlurry.Equipment();
        }
        Singleton<SceneManager>.Instance.LoadScene(SceneName.EquipmentScene);
        Platform.HideFeatureView();
    }

    /// <summary>
    /// 註冊所有的按鈕Listener
    /// </summary>
    void RegisterAllOfButton()
    {
        #region Left Button
        // Steps one city left. ChangeCity hides this arrow on city 1, which is what keeps the ID
        // from going below 1.
        UIEventListener.Get(leftButton).onClick += (button) =>
        {
            if (!isForceGuideNow && canClickLevelAndChest)
            {
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect("PageTurning");

                ChangeCity(GameData.CurCityID, true);
            }
        };
        #endregion

        #region Right Button
        // Steps one city right; ChangeCity hides this arrow on city 9.
        UIEventListener.Get(rightButton).onClick += (button) =>
        {
            if (!isForceGuideNow && canClickLevelAndChest)
            {
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect("PageTurning");

                ChangeCity(GameData.CurCityID, false);
            }
        };
        #endregion

        #region LevelButton
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // All six buttons share one handler, which reads the level from the button's object
            // name.
            UIEventListener.Get(levelButtons[i].ButtonObj, true).onClick += LevelBtnMethods;
        }
        #endregion

        #region Equipment Button       
        UIEventListener.Get(equipmentButtonSprite.gameObject, true).onClick += EquipmentBtnMethod;
        // Press art swaps are skipped during the chest tutorial, matching EquipmentBtnMethod,
        // which ignores clicks then.
        UIEventListener.Get(equipmentButtonSprite.gameObject, true).onPress += (button, isPressed) =>
        {
            if (PlayerPrefsManager.ChestGuideState == GuideState.Guide)
            {
                return;
            }

            if (isPressed)
            {
                equipmentButtonSprite.spriteName = "Down_button2";
                equipmentSprite.spriteName = "Equipment2";
            }
            else
            {
                equipmentButtonSprite.spriteName = "Down_button1";
                equipmentSprite.spriteName = "Equipment";
            }
        };

        #endregion

        #region Back Button
        // This is the same object InitiateData stored as backObj; it is looked up again here for
        // the listener.
        backButtonMain = transform.Find("UpperUI").Find("Back_Button").gameObject;
        UIEventListener.Get(backButtonMain, true).onClick += NormalBackMethod;
        #endregion

        #region ShopButton
        Transform trans = transform.Find("UpperUI").Find("DataShow");
        // The gem button opens the shop with false and the cash button with true; both do nothing
        // during a forced tutorial.
        UIEventListener.Get(trans.Find("GemToShop_Button").gameObject, true).onClick += (button) =>
        {
            if(isForceGuideNow)
            {
                return;
            }
            shopManager.ShowShopType(false);
        };
        UIEventListener.Get(trans.Find("CashToShop_Button").gameObject, true).onClick += (button) =>
        {
            if (isForceGuideNow)
            {
                return;
            }
            shopManager.ShowShopType(true);
        };
        #endregion

        #region 寶箱
        // Each chest is its own click target; its index selects which entry of chestStates and
        // ChestReward is used.
        UIEventListener.Get(chestSprites[0].gameObject, true).onClick += ChestBtnMethod_0;
        UIEventListener.Get(chestSprites[1].gameObject, true).onClick += ChestBtnMethod_1;
        UIEventListener.Get(chestSprites[2].gameObject, true).onClick += ChestBtnMethod_2;
        #endregion
    }

    /// <summary>
    /// 按下關卡按鈕跳出關卡資訊
    /// </summary>
    /// <param name="button"></param>
    public void LevelBtnMethods(GameObject button)
    {
        // Example: tapping "Level_4" on city 2 stores Level 4, SelectCity 2 and mode AttackOnce,
        // then moves the ring and opens the info window, which blocks further clicks.
        if (canClickLevelAndChest)
        {
            //如果是第一次點
            if(!PlayerPrefsManager.Flurry_FirstLevelClick)
            {
                PlayerPrefsManager.Flurry_FirstLevelClick = true;
                MyFlurry.LevelClick();
            }
            int level = int.Parse(button.name.Split('_')[1]);
            int cityID = GameData.CurCityID;
            GameData.Level = level;
            GameData.SelectCity = cityID;
            GameData.gameMode = LevelToGameMode(level);
            SelectTorusShow(level);
            LevelInfoShow(true, cityID, level);
        }
    }

    /// <summary>
    /// 將關卡數轉換成遊戲模式1~4
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    GameMode LevelToGameMode(int level)
    {
        // Levels 2, 4 and 6 get special modes; level 1 and every other value fall to Regular.
        GameMode mode;
        switch (level)
        {
            case 2:
                mode = GameMode.Time;
                break;
            case 4:
                mode = GameMode.AttackOnce;
                break;
            case 6:
                mode = GameMode.ChampionShip;
                break;
            case 1:
            default:
                mode = GameMode.Regular;
                break;
        }

        return mode;
    }
    /// <summary>
    /// 顯示選擇的按鈕為哪一個
    /// </summary>
    /// <param name="level"></param>
    void SelectTorusShow(int level)
    {
        // Any level outside 1 to 6 hides the ring; ChangeCity passes 7 on purpose to hide it on
        // other cities.
        if (level > 6 || level < 1)
        {
            selectTorus.SetActiveRecursively(false);
        }
        else
        {
            levelButtons[level - 1].SelectThisButton(selectTorus);
        }
    }

    /// <summary>
    /// 城市改變所有需要動態改變的東西
    /// </summary>
    /// <param name="cityID"></param>
    /// <param name="isLeft"></param>
    /// <param name="isUpdate"></param>
    void ChangeCity(int cityID, bool isLeft, bool isUpdate = false)
    {
        // Example: on city 3, left gives 2 and right gives 4; with isUpdate the given ID is
        // redrawn unchanged. No range check is made here.
        int newCityID = cityID;
        if (!isUpdate)
        {
            if (isLeft)
            {
                newCityID -= 1;
            }
            else
            {
                newCityID += 1;
            }
        }

        GameData.CurCityID = newCityID;
        // The city name comes from the CityName enum value with the same number and is used to
        // build the music name.
        GameData.curCityName = ((CityName)newCityID).ToString();

        //美洲的部分播美洲的BGM
        if(newCityID > 7)
        {
            if (!(MonoSingleton<AudioManager>.Instance.curBgm.name.Equals("BGM_" + CityName.America)))
            {
                MonoSingleton<AudioManager>.Instance.SetBgm("BGM_" + CityName.America);
            }
        }
        else if (!(MonoSingleton<AudioManager>.Instance.curBgm.name.Equals("BGM_" + GameData.curCityName)))
        {
            MonoSingleton<AudioManager>.Instance.SetBgm("BGM_" + GameData.curCityName);
        }
        
        //更換背景圖
        view.BackGroundShow((CityName)newCityID);

        view.ChangeCity(newCityID);

        // Sets the view's news flag on every city change.
        view.showNews = true;

        SetChestAndStarState(newCityID);

        //如果是關卡可以選擇狀態
        if (isFightOpen)
        {
            // Level buttons are refreshed only when levels are open. The info window is closed on
            // each switch unless a tutorial is running.
            UpdateButtonsState(newCityID);

            if (!isForceGuideNow)
            {
                LevelInfoShow(false);
            }           
        }

        //如果是目前城市則顯示按鈕
        if (isFightOpen && GameData.CurCityID == GameData.SelectCity)
        {
            // The ring appears only on the city where a level was last chosen, marking
            // GameData.Level.
            SelectTorusShow(GameData.Level);
        }
        else
        {
            SelectTorusShow(7);
        }

        // Arrow visibility gives the 1 to 9 range: city 1 hides left and city 9 hides right.
        switch (newCityID)
        {
            case 1://到第一個，不可再往左
                leftButton.SetActiveRecursively(false);
                rightButton.SetActiveRecursively(true);               
                break;
            case 9://到第九個，不可再往右
                leftButton.SetActiveRecursively(true);
                rightButton.SetActiveRecursively(false);              
                break;
            default://剩下都能往左右
                leftButton.SetActiveRecursively(true);
                rightButton.SetActiveRecursively(true);             
                break;
        }
    }

    /// <summary>
    /// 檢查玩家的關卡狀態，並且設定參數
    /// </summary>
    void UpdateButtonsState(int cityID)
    {
        //and change button state
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Sprites and state read GameData.CurCityID, while stars use the cityID argument;
            // ChangeCity sets CurCityID to that same value first, so they agree.
            levelButtons[i].SetLevelSprites(GameData.CurCityID, i+1);

            LevelState gameLevelData = PlayerPrefsManager.GetAllLevelState(GameData.CurCityID, i+1);

            switch (gameLevelData)
            {
                case LevelState.Lock:
                    levelButtons[i].SetButtonState(false);
                    break;
                case LevelState.Challenged:
                    levelButtons[i].SetButtonState(true);
                    break;
                // A newly unlocked level is saved as Challenged right away, then shown locked and
                // animated open; the next visit shows it open with no animation.
                case LevelState.AnimationShow:
                    levelButtons[i].SetButtonState(false);
                    PlayerPrefsManager.SetAllLevelState(LevelState.Challenged, GameData.CurCityID, i+1);
                    levelButtons[i].IconChange();
                    break;
                default:
                    break;
            }

            levelButtons[i].ChangeStarCount(PlayerPrefsManager.GetLevelStarCountState(cityID, i + 1));
        }
    }

    /// <summary>
    /// 初始化需要初始化的東西
    /// </summary>
    void InitiateData()
    {
        // The menu opens on model.MaxCityID, and SelectCity starts equal to it, so the ring shows
        // on the first city drawn.
        GameData.CurCityID = model.MaxCityID;

        GameData.SelectCity = GameData.CurCityID;

        //初始化換城市的按鈕
        cityChangeMenu = transform.Find("CityChangeMenu");

        // Created here because view.InitiateData in Start receives this instance.
        news = new NewsController();

        GameData.curCityName = ((CityName)GameData.CurCityID).ToString();

        leftButton = cityChangeMenu.Find("Left_Button").gameObject;
        rightButton = cityChangeMenu.Find("Right_Button").gameObject;

        Transform levelBtns = cityChangeMenu.Find("LevelButton_Parent");
        selectTorus = levelBtns.Find("ButtonSelected_Sprite").gameObject;

        //按鈕初始化
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Buttons are looked up as "Level_1" to "Level_6", which matches the name parsing in
            // the levelBtn constructor and in LevelBtnMethods.
            levelButtons[i] = new levelBtn(levelBtns.Find("Level_" + (i + 1)));
        }

        shopManager = ShopManager.GetShopManager(transform);
        cur_uiCamera = transform.Find("Camera");
        equipmentButtonSprite = transform.Find("Equip_Parent").Find("Equipment_Button").GetComponent<UISprite>();

        guidePanelTrans = transform.Find("Guide_Panel");


        Transform dataTrans = transform.Find("UpperUI");
        backObj = dataTrans.Find("Back_Button").gameObject;

        infoObj = dataTrans.Find("DataShow").gameObject;

        equipmentSprite = equipmentButtonSprite.transform.Find("Equipment_Sprite").GetComponent<UISprite>();

        infomationUI = transform.Find("Information_Sprite").GetComponent<InfomationUI>();

        newsTrans = transform.Find("News_Panel").Find("NewsBackGround_Sprite");

        // Closing the info window through its own button re-enables level and chest clicks.
        infomationUI.Event_CloseButton += () =>
        {
            LevelInfoShow(false);
        };

        starValueLabel = cityChangeMenu.Find("StarCountSum_Sprite").Find("StarCountSum_Label").GetComponent<UILabel>();

        chestSprites = new UISprite[3];
        chestPostions = new TweenPosition[3];
        chestDescriptionTweens = new TweenAlpha[3];
        chestValueLabels = new UILabel[3];

        for (int i = 0; i < chestSprites.Length; i++)
        {
            // Chests are named "Chest_0" to "Chest_2"; Update's tutorial raycast matches the first
            // one by that exact name.
            chestSprites[i] = cityChangeMenu.transform.Find("Chest_" + i).GetComponent<UISprite>();
            chestPostions[i] = chestSprites[i].GetComponent<TweenPosition>();
            chestDescriptionTweens[i] = chestSprites[i].transform.Find("Description_Sprite").GetComponent<TweenAlpha>();
            chestValueLabels[i] = chestDescriptionTweens[i].transform.Find("Diamond_Label").GetComponent<UILabel>();
        }

        equipmentArrow = guidePanelTrans.Find("Equipment_Arrow").gameObject;
        chestArrow = guidePanelTrans.Find("Chest_Arrow").gameObject;

        rewardPopUp = transform.Find("RewardPopUp").GetComponent<RewardPopUp>();

        equipBtnReminder = equipmentButtonSprite.transform.Find("Reminder").gameObject;
        // The table is kept so UpdateEquipmentReminderState can look up upgrade costs without
        // going through CSVManager each time.
        equipDic = CSVManager.Instance.CSV_EquipmentDic;
    }
}
