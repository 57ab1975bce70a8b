/*
 * Offers to double the end-of-game reward in exchange for watching a Unity ad. Start removes the
 * button unless CanShowDoubleBtn holds. A click installs OnUnityAdsSuccess as the ad callback and
 * plays the ad. On success the reward is doubled on the GameFinishUI, the use count rises and the
 * button hides itself.
 */
using UnityEngine;

public class VideoDouble_Button : MonoBehaviour
{
    UISprite buttonSprite;
    UISprite VideoSprite;
    UISprite doubleSprite;
    public static bool CanShowDoubleBtn
    {
        get
        {
            // Allows six doubles in total: counts 0 to 5 pass, and the success that raises the
            // count to 6 is the last one.
            return Platform.CanShowUnityAds() && Platform.IsUnityAdsReady()&&PlayerPrefsManager.DoubleBonusCount<6;
        }
    }
    void Start()
    {

        if (!CanShowDoubleBtn)
        {
            // Destroy takes effect at the end of the frame, so InitData below still runs.
            Destroy(gameObject);
        }

        InitData();
    }
    void InitData()
    {

        buttonSprite = gameObject.GetComponent<UISprite>();
        VideoSprite = transform.Find("Video_Sprite").GetComponent<UISprite>();
        doubleSprite = transform.Find("Double_Sprite").GetComponent<UISprite>();

        UIEventListener.Get(gameObject).onClick += OnVideoBtnClicked;
        UIEventListener.Get(gameObject).onPress += OnVideoBtnPressed;
    }


    void ChangeBtnSprite(bool isPressed)
    {
        if (isPressed)
        {

            buttonSprite.spriteName = "video_button2";
            VideoSprite.spriteName = "video2";
            doubleSprite.spriteName = "Double2";
        }
        else
        {
            buttonSprite.spriteName = "video_button";
            VideoSprite.spriteName = "video";
            doubleSprite.spriteName = "Double";
        }
    }

    void OnVideoBtnClicked(GameObject button)
    {

        if (Platform.IsUnityAdsReady())
        {
            // Assignment replaces any earlier success handler, so only this button reacts to this
            // ad.
            Platform.OnUnityAdsSuccessCallBack = OnUnityAdsSuccess;
            Platform.PlayUnityAds();
        }

    }


    void OnVideoBtnPressed(GameObject button, bool isPressed)
    {
       
        if (Platform.IsUnityAdsReady())
        {
            ChangeBtnSprite(isPressed);
        }

    }
    void OnUnityAdsSuccess()
    {
        Debug.Log("DoubleSuccess");
        // Relies on GameFinishUI sitting three levels above this button in the hierarchy.
        GameFinishUI finishUI = transform.parent.parent.parent.GetComponent<GameFinishUI>();
        finishUI.DoubleReward();
        
        PlayerPrefsManager.DoubleBonusCount ++;

        finishUI.SetCashLabelToMid();

        // Deactivating the button and its children prevents a second double on the same screen.
        gameObject.SetActiveRecursively(false);
    }


}
