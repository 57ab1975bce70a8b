/*
 * Grants 100 gold for watching a Unity ad in the game menu or equipment scene. Start removes the
 * button when ads cannot be shown. Otherwise it caches its parts, looks up the view for the loaded
 * scene and subscribes to the ads-ready callback, and it starts disabled unless an ad is already
 * ready. Clicks and presses are ignored while either the equipment level-up guide or the chest
 * guide is in its Guide state. After a successful ad, the new total is animated on the scene's
 * view and, if it is open, on the shop.
 */
using UnityEngine;

public class Video_Button : MonoBehaviour
{
    UISprite buttonSprite;
    UISprite VideoSprite;
    UILabel countLabel;
    BoxCollider btnCollider;
    GameMenuView gameMenuView;
    EquipmentView equipmentView;
    ShopManager shop;
    void Start()
    {

        if (!Platform.CanShowUnityAds())
        {
            Destroy(gameObject);
        }


        InitData();

        UpdateButtonState(Platform.IsUnityAdsReady());
    }
    void InitData()
    {

        buttonSprite = gameObject.GetComponent<UISprite>();
        VideoSprite = transform.Find("Video_Sprite").GetComponent<UISprite>();
        countLabel = transform.Find("Count_Label").GetComponent<UILabel>();
        btnCollider = gameObject.GetComponent<BoxCollider>();
        shop = ShopManager.GetShopManager(transform.root);

        // Only one of the two view fields is set, matching the scene; OnUnityAdsSuccess repeats
        // the same check before using it.
        if (Application.loadedLevelName == SceneName.GameMenuScene)
        {
            gameMenuView = Singleton<MVC_MainController>.Instance.GetView<GameMenuView>("GameMenu");
        }
        else if (Application.loadedLevelName == SceneName.EquipmentScene)
        {
            equipmentView = Singleton<MVC_MainController>.Instance.GetView<EquipmentView>("Equipment");
        }



        UIEventListener.Get(gameObject).onClick += OnVideoBtnClicked;
        UIEventListener.Get(gameObject).onPress += OnVideoBtnPressed;


        // The handler is added with +=, but OnDestroy assigns null, which removes every handler on
        // this shared callback, not only this one.
        Platform.OnUnityAdsReadyCallBack += OnUnityAdsReady;

    }


    void OnUnityAdsReady()
    {
        UpdateButtonState(true);
    }

    /// <summary>
    /// While no ad is ready the collider is off, so no click arrives, and the pressed-look sprites
    /// stand in for the unavailable state.
    /// </summary>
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

    void ChangeBtnSprite(bool isPressed)
    {
        if (isPressed)
        {

            buttonSprite.spriteName = "video_button2";
            VideoSprite.spriteName = "video2";
            // The label colour flips with the sprites: white on the pressed look, black on the
            // normal one.
            countLabel.color = Color.white;
        }
        else
        {
            buttonSprite.spriteName = "video_button";
            VideoSprite.spriteName = "video";
            countLabel.color = Color.black;
        }
    }

    void OnVideoBtnClicked(GameObject button)
    {
        if (Platform.IsUnityAdsReady() && PlayerPrefsManager.EquipLevelUpGuideState != GuideState.Guide && PlayerPrefsManager.ChestGuideState != GuideState.Guide)
        {
            // Assignment replaces any earlier success handler before the ad plays.
            Platform.OnUnityAdsSuccessCallBack = OnUnityAdsSuccess;
            Platform.PlayUnityAds();
        }

    }


    void OnVideoBtnPressed(GameObject button, bool isPressed)
    {


        if (Platform.IsUnityAdsReady() && PlayerPrefsManager.EquipLevelUpGuideState != GuideState.Guide && PlayerPrefsManager.ChestGuideState != GuideState.Guide)
        {
            ChangeBtnSprite(isPressed);
        }

    }

    void OnUnityAdsSuccess()
    {


        // The old value is kept so the views can animate from it; for example, 250 gold becomes
        // 350 and both numbers are passed on.
        int oldGold = PlayerPrefsManager.Gold;
        PlayerPrefsManager.Gold += 100;
        if (Application.loadedLevelName == SceneName.GameMenuScene)
        {
            gameMenuView.UpdateDataDynamic(oldGold, PlayerPrefsManager.Gold);
        }
        else if (Application.loadedLevelName == SceneName.EquipmentScene)
        {
            equipmentView.UpdateDataDynamic(oldGold, PlayerPrefsManager.Gold);
        }

        // shop comes from the root transform in InitData.
        if (shop.IsShopShowing)
        {
            shop.UpdateCashDynamic(oldGold, PlayerPrefsManager.Gold);
        }

    }

    void OnDestroy()
    {
        Platform.OnUnityAdsReadyCallBack = null;
    }
}
