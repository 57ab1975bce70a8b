/*
 * Runs a two-step mini-game menu: the player first picks a game (reaction or bubbles), then a
 * difficulty, which sets GameData.MiniGameMode and loads that game's scene. _curInterface records
 * which step is showing, so a single close action either steps back from difficulty to game choice
 * or hides the panel and raises E_closeButton with false. Each step forward pushes a back handler
 * that calls ClubMenuClose. buttonEnabled gates every click path, so setting it false freezes the
 * menu without hiding it.
 */
using UnityEngine;

public class ClubUI : MonoBehaviour {

#region 内部枚举
    private enum curInterface { 
        game,
        level
    }
#endregion

#region 内部属性
    private curInterface _curInterface;
    private GameObject buttonParent;
    private GameObject levelParent;
    /// <summary>
    /// Set by the game buttons and read by LevelButtonMethod to pick a scene; any other value loads
    /// no scene.
    /// </summary>
    private int gameIndex; // 0 反应 1 气泡

    /// <summary>
    /// Press handlers ignore this flag, so the pressed and released sprite swaps still happen while
    /// clicks are blocked.
    /// </summary>
    public bool buttonEnabled = true;
#endregion

#region 事件
    public event Void_BoolHandler E_closeButton;

    [SerializeField]
    private UISprite bubbleBack;

    [SerializeField]
    private UISprite bubbleFoward;

    [SerializeField]
    private UISprite reactionBack;

    [SerializeField]
    private UISprite reactionFoward;

    [SerializeField]
    private UISprite easyBack;

    [SerializeField]
    private UISprite easyFoward;

    [SerializeField]
    private UISprite normalBack;

    [SerializeField]
    private UISprite normalFoward;

    [SerializeField]
    private UISprite hardBack;

    [SerializeField]
    private UISprite hardFoward;
#endregion

#region unity method
    void Awake() { 
        InitiateData();
    }
#endregion

#region 公共方法
    public void ClubMenuShow() {
        // Activating the whole panel turns on both button groups, so the level group is switched
        // off straight after and the menu always opens on game choice.
        _curInterface = curInterface.game;
        gameObject.SetActiveRecursively(true);

        levelParent.SetActiveRecursively(false);
        BackListener.PushBackMethod(new Void_NoneHandler(() => { 
            ClubMenuClose(null);
        }));   
    }

    public void ClubMenuClose(GameObject button) {
        if (buttonEnabled) {
            // On the game step this hides the panel; on the level step it only returns to the game
            // buttons, so leaving from the level step takes two close actions.
            if (_curInterface == curInterface.game) {
                gameObject.SetActiveRecursively(false);
                E_closeButton(false);
            } else {
                _curInterface = curInterface.game;
                levelParent.SetActiveRecursively(false);
                buttonParent.SetActiveRecursively(true);
            }
        }
    }
#endregion 

#region 按键回调
    /// <summary>
    /// Moves to the difficulty step for the bubble game and pushes a second back handler, so back
    /// input first returns to game choice.
    /// </summary>
    private void bubblePlayMethod(GameObject button) {
        if (buttonEnabled) {
            _curInterface = curInterface.level;
            buttonParent.SetActiveRecursively(false);
            levelParent.SetActiveRecursively(true);
            gameIndex = 1;

            BackListener.PushBackMethod(new Void_NoneHandler(() => {
                ClubMenuClose(null);
            }));   
        }
    }

    /// <summary>
    /// Same as bubblePlayMethod, but records the reaction game.
    /// </summary>
    private void reactionPlayMethod(GameObject button) {
        if (buttonEnabled) {
            _curInterface = curInterface.level;
            buttonParent.SetActiveRecursively(false);
            levelParent.SetActiveRecursively(true);
            gameIndex = 0;

            BackListener.PushBackMethod(new Void_NoneHandler(() => {
                ClubMenuClose(null);
            }));   
        }
    }

    /// <summary>
    /// levelIndex 0, 1 and 2 map to Easy, Normal and Hard; any other value leaves the current mode
    /// unchanged but still loads the scene.
    /// </summary>
    private void LevelButtonMethod(int levelIndex) {
        switch (levelIndex) {
            case 0:
                GameData.MiniGameMode = MiniGameMode.Easy;
                break;
            case 1:
                GameData.MiniGameMode = MiniGameMode.Normal;
                break;
            case 2:
                GameData.MiniGameMode = MiniGameMode.Hard;
                break;
        }
        if (gameIndex == 0) {
            Singleton<SceneManager>.Instance.LoadScene(SceneName.ReactionGame);
            MyFlurry.MiniGameReaction();
        } else if (gameIndex == 1) {
            Singleton<SceneManager>.Instance.LoadScene(SceneName.HitBubblesGame);
            MyFlurry.MiniGameBubble();
        }
    }
#endregion

#region 私有方法
    private void InitiateData() {
        buttonParent = transform.Find("GameButtonParent").gameObject;
        levelParent = transform.Find("LevelButtonParent").gameObject;
        UIEventListener.Get(bubbleBack.gameObject).onClick += bubblePlayMethod;
        // Press handlers only swap the back and front sprites between the pressed and released
        // looks.
        UIEventListener.Get(bubbleBack.gameObject).onPress += (GameObject gameObject,bool isPressed)=>{
            if (!isPressed) {
                bubbleBack.spriteName = "mini_button1";
                bubbleFoward.spriteName = "buubble";
            } else {
                bubbleBack.spriteName = "mini_button2";
                bubbleFoward.spriteName = "buubble2";
            }
        };
        UIEventListener.Get(reactionBack.gameObject).onClick += reactionPlayMethod;
        UIEventListener.Get(reactionBack.gameObject).onPress += (GameObject game,bool isPress)=>{
            if (!isPress) {
                reactionBack.spriteName = "mini_button1";
                reactionFoward.spriteName = "reaction1";
            } else { 
                reactionBack.spriteName = "mini_button2";
                reactionFoward.spriteName = "reaction2";
            }
        };
        // Difficulty clicks check buttonEnabled here, because LevelButtonMethod does not check it.
        UIEventListener.Get(easyBack.gameObject).onClick += (GameObject button) => {
            if (buttonEnabled) {
                LevelButtonMethod(0);
            }
        };
        UIEventListener.Get(easyBack.gameObject).onPress += (GameObject game, bool isPress) => {
            if (!isPress) {
                easyBack.spriteName = "mini_button3";
                easyFoward.spriteName = "Easy";
            } else {
                easyBack.spriteName = "mini_button4";
                easyFoward.spriteName = "Easy2";
            }
        };
        UIEventListener.Get(normalBack.gameObject).onClick += (GameObject button) => { 
        if (buttonEnabled) {
                LevelButtonMethod(1);
            }
        };
        UIEventListener.Get(normalBack.gameObject).onPress += (GameObject game, bool isPress) => {
            if (!isPress) {
                normalBack.spriteName = "mini_button3";
                normalFoward.spriteName = "Normal";
            } else {
                normalBack.spriteName = "mini_button4";
                normalFoward.spriteName = "Normal2";
            }
        };
        UIEventListener.Get(hardBack.gameObject).onClick += (GameObject button) => { 
        if (buttonEnabled) {
                LevelButtonMethod(2);
            }
        };
        UIEventListener.Get(hardBack.gameObject).onPress += (GameObject game, bool isPress) => {
            if (!isPress) {
                hardBack.spriteName = "mini_button3";
                hardFoward.spriteName = "Hard";
            } else {
                hardBack.spriteName = "mini_button4";
                hardFoward.spriteName = "Hard2";
            }
        };
        // The close button shares ClubMenuClose with back input, so it also steps back from
        // difficulty to game choice rather than always hiding.
        UIEventListener.Get(transform.Find("Close_Button").gameObject).onClick += ClubMenuClose;
    }
#endregion
}
