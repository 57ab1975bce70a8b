/*
 * Runs a revive button that plays a rewarded Unity Ads video and revives the player in the fight
 * view when the video succeeds. Start removes the object when ads cannot be shown. Otherwise it
 * caches the sprites and collider, hooks the click and press handlers and the ads-ready callback,
 * and sets the button from current readiness. Until an ad is ready, the collider is off and the
 * pressed-look sprites stand in as the disabled look.
 */
using UnityEngine;

public class ReviveVideo_Button : MonoBehaviour {
	private UISprite buttonSprite;
    private UISprite VideoSprite;
    private UISprite freeSprite;
    private UISprite reviveSprite;
    private BoxCollider btnCollider;

    private void Start()
    {
        if (!Platform.CanShowUnityAds())
        {
            // Destroy takes effect at the end of the frame, so InitData and UpdateButtonState
            // still run on this call.
            Destroy(gameObject);
        }
        InitData();
        UpdateButtonState(Platform.IsUnityAdsReady());

    }

    private void InitData()
    {
        buttonSprite = gameObject.GetComponent<UISprite>();
        VideoSprite = transform.Find("Video_Sprite").GetComponent<UISprite>();
        freeSprite = transform.Find("Free_Sprite").GetComponent<UISprite>();
        reviveSprite = transform.Find("Revive_Sprite").GetComponent<UISprite>();
        btnCollider = gameObject.GetComponent<BoxCollider>();

        UIEventListener.Get(gameObject).onClick += OnVideoBtnClicked;
        UIEventListener.Get(gameObject).onPress += OnVideoBtnPressed;

        Platform.OnUnityAdsReadyCallBack += OnUnityAdsReady;
    }

    /// <summary>
    /// Fired by Platform once an ad becomes available; this switches the button to its enabled
    /// look.
    /// </summary>
    private void OnUnityAdsReady()
    {
        UpdateButtonState(true);
    }

    void UpdateButtonState(bool isReady)
    {
        if (isReady)
        {
            btnCollider.enabled = true;
            ChangeBtnSprite(false);
        }
        else
        {
            btnCollider.enabled = false;
            ChangeBtnSprite(true);
        }
    }

    private void ChangeBtnSprite(bool isPressed)
    {
        if (isPressed)
        {
            buttonSprite.spriteName = "Down_button2";
            VideoSprite.spriteName = "video2";
            freeSprite.spriteName = "free2";
            reviveSprite.spriteName = "revive_2";
        }
        else
        {
            buttonSprite.spriteName = "Down_button1";
            VideoSprite.spriteName = "video";
            freeSprite.spriteName = "free";
            reviveSprite.spriteName = "revive_1";
        }
    }

    private void OnVideoBtnClicked(GameObject button)
    {
        if (Platform.IsUnityAdsReady())
        {
            // Assigned rather than added, so only this handler receives the next success callback.
            Platform.OnUnityAdsSuccessCallBack = OnUnityAdsSuccess;
            Platform.PlayUnityAds();
        }
    }

    private void OnVideoBtnPressed(GameObject button, bool isPressed)
    {

        // Press visuals change only while an ad is ready, so the disabled look is not overwritten.
        if (Platform.IsUnityAdsReady())
        {
            ChangeBtnSprite(isPressed);
        }
    }

    private void OnUnityAdsSuccess()
    {
        Singleton<MVC_MainController>.Instance.GetView<FightView>("FightUI").RevivePlayer();
    }

    private void OnDestroy()
    {
        // Clears the whole ready callback, including any handlers other than this one.
        Platform.OnUnityAdsReadyCallBack = null;
    }
}
