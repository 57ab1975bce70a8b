/*
 * Drives the reaction game's on-screen feedback. InitiateView must run first to find the labels
 * and sprites under GameUI. After that, the score and fault labels, the attack/defence icon and
 * three short-lived result marks are updated on request. The Miss, Good and Critical marks are
 * shown by coroutines started by name. Each show method restarts its coroutine if the mark is
 * already visible, and each coroutine hides the other two marks and stops their coroutines, so at
 * most one mark is up at a time, for missRemainingTime seconds.
 */
using System.Collections;
using UnityEngine;

public class ReactionView : MVC_View {
	
	protected override void InitiateName() {
		_name = "Reaction";
	}

    /// <summary>
    /// 错误次数UI
    /// </summary>
    UILabel faultTimesLabel;

    /// <summary>
    /// Miss 标志
    /// </summary>
    GameObject missGameObject;

    /// <summary>
    /// Cool 标志
    /// </summary>
    GameObject goodGameObject;

	/// <summary>
	/// 分数UI-交替
	/// </summary>
	UILabel scoreLabel;
	
	/// <summary>
	/// 交替图标
	/// </summary>
	UISprite Icon_Sprite;

    /// <summary>
    /// Miss 显示时间
    /// </summary>
    float missRemainingTime = 0.5f;

    /// <summary>
    /// 暴击文字特效
    /// </summary>
    GameObject CriticalObj;

    /// <summary>
    /// Activates or hides the icon and all its children; the game controller hides it only after
    /// the broken variant has been shown for a delay.
    /// </summary>
    public void IconShowControll(bool isShow) {
        Icon_Sprite.gameObject.SetActiveRecursively(isShow);
    }

    //0-->attack 1-->defence
    public void IconSet(int index) {
        // Indices 0 and 1 pick the attack and defence icons, and 2 and 3 pick the variants the
        // game controller shows when an icon is cleared; any other index keeps the current sprite
        // and only resizes it.
        if (index == 0) {
            Icon_Sprite.spriteName = "game_gongji_2";
        }
        else if (index == 1) {
            Icon_Sprite.spriteName = "game_fangyu_2";
        }
        else if (index == 2) {
            Icon_Sprite.spriteName = "game_gongji_2_1";
        }
        else if (index == 3) {
            Icon_Sprite.spriteName = "game_fangyu_2_1";
        }
        Icon_Sprite.MakePixelPerfect();
    }
	
     /// <summary>
     /// Finds the widgets before writing the starting fault count from GameData, so this must be
     /// called before any other method here.
     /// </summary>
     public void InitiateView(Transform UIRoot) {
		InitiateData(UIRoot);
        SetFaultTimes(GameData.ReactionFaultTimes);
	}

    void InitiateData(Transform UIRoot) {
        Transform gameUI = UIRoot.Find("GameUI");
        scoreLabel = gameUI.Find("Score_Sprite").Find("Label").GetComponent<UILabel>();
        faultTimesLabel = gameUI.Find("Fault_Sprite").Find("Label").GetComponent<UILabel>();
        missGameObject = gameUI.Find("Miss_Sprite").gameObject;
        Icon_Sprite = gameUI.Find("Icon_Sprite").GetComponent<UISprite>();
        goodGameObject = gameUI.Find("Good_Sprite").gameObject;
        CriticalObj = gameUI.Find("Critical_Sprite").gameObject;
    }

    /// <summary>
    /// 反应游戏更新错误次数  MISS字样淡入淡出
    /// </summary>
    public void UpdateFaultTimes(int faultTimes) {
		// Restarting instead of starting a second coroutine keeps a single timer, so the Miss mark
		// stays for the full missRemainingTime after the latest fault.
		if(!missGameObject.active){
			StartCoroutine("missShow", missRemainingTime);
		}
		else{
			StopCoroutine("missShow");
			StartCoroutine("missShow", missRemainingTime);
		}
		SetFaultTimes(faultTimes);
	}

    /// <summary>
    /// 反应游戏更新暴击字样
    /// </summary>
    public void CriticalShow() {
        if (!CriticalObj.active) {
            StartCoroutine("IECritical", missRemainingTime);
        }
        else {
            StopCoroutine("IECritical");
            StartCoroutine("IECritical", missRemainingTime);
        }
    }

    IEnumerator IECritical(float seconds) {
        CriticalObj.SetActiveRecursively(true);
        // Stopping the other marks' coroutines as well ends their pending waits, so only this
        // coroutine's timer is left running.
        if (missGameObject.active) {
            missGameObject.active = false;
            StopCoroutine("missShow");
        }
        if (goodGameObject.active) {
            goodGameObject.active = false;
            StopCoroutine("goodShow");
        }
        yield return new WaitForSeconds(seconds);
        CriticalObj.SetActiveRecursively(false);
    }

    /// <summary>
    /// 反应游戏更新Good字样
    /// </summary>
    public void GoodSpriteShow() {
        if (!goodGameObject.active) {
            StartCoroutine("goodShow", missRemainingTime);
        }
        else {
            StopCoroutine("goodShow");
            StartCoroutine("goodShow", missRemainingTime);
        }
    }

    IEnumerator goodShow(float seconds) {
        goodGameObject.SetActiveRecursively(true);
        if (missGameObject.active) {
            missGameObject.active = false;
            StopCoroutine("missShow");
        }
        if (CriticalObj.active) {
            CriticalObj.active = false;
            StopCoroutine("IECritical");
        }
        yield return new WaitForSeconds(seconds);
        goodGameObject.SetActiveRecursively(false);
    }


	IEnumerator missShow(float seconds) {
	    missGameObject.SetActiveRecursively(true);
        if (goodGameObject.active) {
            goodGameObject.active = false;
            StopCoroutine("goodShow");
        }
        if (CriticalObj.active) {
            CriticalObj.active = false;
            StopCoroutine("IECritical");
        }
	    yield return new WaitForSeconds(seconds);
	    missGameObject.SetActiveRecursively(false);
	}
	
	
	
	/// <summary>
	/// UI界面设置错误的次数，初始化时调用以显示
	/// </summary>
	/// <param name='faultTimes'>
	/// Fault times.
	/// </param>
	public void SetFaultTimes(int faultTimes) {
	    faultTimesLabel.text = faultTimes.ToString();
	}
	
	/// <summary>
	/// 更新得分，根据反应的次数
	/// </summary>
	/// <param name='scoreValue'>
	/// Score value.
	/// </param>
	public void UpdateScore(int scoreValue){
		scoreLabel.text = scoreValue.ToString();
	}
}
