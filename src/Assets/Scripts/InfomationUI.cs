/*
 * Fills and shows a level information panel. InformationShow(true, city, level) activates the
 * panel, sets the level picture and title, three win conditions with stars, the gold reward from
 * city CSV data and the rule text, then pushes a back callback. Closing through the Close button
 * or back hides the panel and raises Event_CloseButton. The Start button sends first-entry
 * analytics and loads the fighting scene. Awake caches the child components before any of this
 * runs.
 */
using UnityEngine;

public class InfomationUI : MonoBehaviour
{

    public event Void_NoneHandler Event_CloseButton;

    private UISprite levelSprite;
    private UILabel levelLabel;
    private UISprite[] starSprite;
    private UILabel[] conditionLabel;
    private UILabel cashLabel;
    private UILabel ruleLabel;


    /// <summary>
    /// Only levels 1, 2, 4 and 6 have their own picture. Every other level uses level 1's picture.
    /// For example, city 2 and level 4 give the title "Level 2-4".
    /// </summary>
    private void LevelInfoSet(int city, int level)
    {
        switch (level)
        {
            case 1:
                levelSprite.spriteName = "map_3_3";
                break;
            case 2:
                levelSprite.spriteName = "map_7_3";
                break;
            case 4:
                levelSprite.spriteName = "map_6_3";
                break;
            case 6:
                levelSprite.spriteName = "map_8_3";
                break;
            default:
                levelSprite.spriteName = "map_3_3";
                break;
        }
        levelSprite.MakePixelPerfect();
        levelLabel.text = "Level " + city.ToString() + "-" + level.ToString();
        
    }
    /// <summary>
    /// Unlisted levels get level 1's texts. The saved star count fills that many stars from the
    /// left. For example, 2 fills stars 0 and 1 and leaves star 2 empty. A count of 3 or more fills
    /// all three stars, and 0 or less fills none.
    /// </summary>
    public void ConditionSet(int city, int level)
    {
        switch (level)
        {
            case 1:

                conditionLabel[0].text = "win by 3-2";
                conditionLabel[1].text = "win by 3-1";
                conditionLabel[2].text = "win by 3-0";
               
                break;
            case 2:
                conditionLabel[0].text = "one point ahead";
                conditionLabel[1].text = "two points ahead";
                conditionLabel[2].text = "four points ahead";
                break;
            case 4:
                conditionLabel[0].text = "win by more than 20s";
                conditionLabel[1].text = "win by less than 20s";
                conditionLabel[2].text = "win by less than 10s";
                break;
            case 6:
                conditionLabel[0].text = "win the match";
                conditionLabel[1].text = "rival's total points less than 4";
                conditionLabel[2].text = "rival's total points less than 6";
                break;
            default:
                conditionLabel[0].text = "win by 3-2";
                conditionLabel[1].text = "win by 3-1";
                conditionLabel[2].text = "win by 3-0";
                break;

        }
        int starCount = PlayerPrefsManager.GetLevelStarCountState(city,level);
 
        for (int i = 0; i < starSprite.Length; i++)
        {
            if (i<starCount)
            {
                starSprite[i].spriteName = "Star_1"; 
            }
            else
            {
                starSprite[i].spriteName = "Star_2";
            }
        }
    }
    /// <summary>
    /// Level counts from 1 in the reward array, so level 4 reads index 3. The level must be at
    /// least 1 and within the city's RegularGoldWin array.
    /// </summary>
    private void RewardSet(int city, int level)
    {
        CSV_City thisCity = CSVManager.Instance.CSV_CityDic[city];
        cashLabel.text = thisCity.RegularGoldWin[level - 1].ToString();
    }
    private void RuleSet(int level)
    {
        switch (level)
        {
            case 1:
                ruleLabel.text = "Get 3 points to win";
                break;
            case 2:
                ruleLabel.text = "Get more points in the end";
                break;
            case 4:
                ruleLabel.text = "Get a point to win";
                break;
            case 6:
                ruleLabel.text = "Win 3 rounds continuously";
                break;
            default:
                ruleLabel.text = "Get 3 points to win";
                break;
        }
    }

    private void Awake()
    {
        InitiateData();
        RegisterBtnEvent();
    }
    /// <summary>
    /// City and level default to 1. When hiding they are unused. Hiding raises Event_CloseButton
    /// only if it has subscribers.
    /// </summary>
    public void InformationShow(bool isShow, int city = 1, int level = 1)
    {
        if (isShow)
        {
            gameObject.SetActiveRecursively(true);

            LevelInfoSet(city, level);
            ConditionSet(city, level);
            RewardSet(city, level);
            RuleSet(level);
            BackListener.PushBackMethod(() =>
            {
                CloseBtnMethod(null);
            }
            );
        }
        else
        {
            gameObject.SetActiveRecursively(false);
            if (Event_CloseButton != null)
                Event_CloseButton();
        }
    }

    /// <summary>
    /// Expects three children named Star_0 to Star_2 and Condition_0 to Condition_2 under
    /// Condition_Parent. The array length drives the loop.
    /// </summary>
    private void InitiateData()
    {
        levelSprite = transform.Find("Level_Sprite").GetComponent<UISprite>();
        levelLabel = levelSprite.transform.Find("Level_Label").GetComponent<UILabel>();
        starSprite = new UISprite[3];
        conditionLabel = new UILabel[3];
        Transform condition = transform.Find("Condition_Parent");
        for (int i = 0; i < starSprite.Length; i++)
        {
            starSprite[i] = condition.Find("Star_" + i).GetComponent<UISprite>();
            conditionLabel[i] = condition.Find("Condition_" + i).GetComponent<UILabel>();
        }
        cashLabel = transform.Find("RewardBackGround_Sprite").Find("Gold_Parent").Find("Label").GetComponent<UILabel>();
        ruleLabel = transform.Find("Rule_Label").GetComponent<UILabel>();
    }
    [SerializeField]
    private UISprite startBtnBack;
    [SerializeField]
    private UISprite startBtnFoward;
    private void RegisterBtnEvent()
    {
        UIEventListener.Get(transform.Find("Close_Button").gameObject, true).onClick += CloseBtnMethod;
        UIEventListener.Get(transform.Find("Start_Button").gameObject,true).onClick+=StartBtnMethod;
        UIEventListener.Get(transform.Find("Start_Button").gameObject,true).onPress+=(btn,isPressed)=>
        {
            if(isPressed)
            {
                startBtnBack.spriteName = "Down_button2";
                startBtnFoward.spriteName = "En-garde!2";
            }
            else
            {
                startBtnFoward.spriteName = "En-garde!";
                startBtnBack.spriteName = "button";
            }
        };
    }
    /// <summary>
    /// The back callback passes null. Only the Close button path removes the back entry pushed in
    /// InformationShow.
    /// </summary>
    private void CloseBtnMethod(GameObject button)
    {
        InformationShow(false);
        if(button!=null)
            BackListener.RemoveTopMethod();
    }
    /// <summary>
    /// Takes the city and level from GameData, not from the values passed to InformationShow. Each
    /// analytics event is sent once, guarded by a saved flag.
    /// </summary>
    private void StartBtnMethod(GameObject button)
    {
        int city = GameData.CurCityID;
        int level = GameData.Level;
        if (!PlayerPrefsManager.Flurry_GetFirstEnter(city, level))
        {
            MyFlurry.FirstEnter(city, level);
            PlayerPrefsManager.Flurry_SetFirstEnter(city, level, true);
        }
        if (!PlayerPrefsManager.Flurry_FirstLevelEnGarde)
        {
            MyFlurry.LevelEnGarde();
            PlayerPrefsManager.Flurry_FirstLevelEnGarde = true;
        }
        Singleton<SceneManager>.Instance.LoadScene(SceneName.FightingScene);
    }

}
