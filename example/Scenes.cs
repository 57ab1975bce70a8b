// The host's scene and prefab table, as the Unity project's scenes and prefabs would hold it: for each scene that the game loads,
// the root objects with the game components they carry, and the tags and references that the game looks up. No art and no layout: every
// other object is a blank placeholder that the engine stand-in makes when the game asks for it.
using System;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        // Each scene's entry places its components; Place makes or reuses the root named before
        // the first "/".
        Host.Scenes[SceneName.InitiateScene] = () =>
        {
            Place<FirstSceneController>("FirstSceneController");
            Place<GameManager>("GameManager");
            Place<AudioManager>("AudioManager");
            Place<BackListener>("BackListener");
            Place<Platform>("Platform");
        };
        Host.Scenes[SceneName.LoadingScene] = () =>
        {
            Place<LoadingSceneController>("UI Root");
        };
        Host.Scenes[SceneName.MainMenuScene] = () =>
        {
            GameMenuUI menu = Place<GameMenuUI>("UI Root");
            Place<RankingUI>("UI Root/Ranking_Parent");
            Place<DailyLoginUI>("UI Root/DailyLoginParent/DailyLogin_Sprite");
            ClubUI club = Place<ClubUI>("UI Root/MiniGame_Parent");
            Place<SaleUI>("UI Root/Sale_Panel");
            // The quit dialog's halves sit in its panel; the club's close button is the one the settings hide; the settings'
            // yes/no toggles are radio pairs.
            SetField(menu, "quitUpper", menu.transform.Find("Exit_Panel/quitUpper"));
            SetField(menu, "quitDown", menu.transform.Find("Exit_Panel/quitDown"));
            SetField(menu, "clubCloseButton", menu.transform.Find("MiniGame_Parent/Close_Button").gameObject);
            // The club's game buttons and difficulty buttons, each with its icon, sit in the parents that the club turns on and off.
            foreach (string button in new[] { "GameButtonParent/bubble", "GameButtonParent/reaction", "LevelButtonParent/easy", "LevelButtonParent/normal", "LevelButtonParent/hard" })
            {
                // Field names come from the objects' names: "GameButtonParent/bubble" finds the
                // child bubbleBack, set into the club's field bubbleBack, and its child
                // bubbleFoward goes into the field bubbleFoward.
                Transform back = club.transform.Find(button + "Back");
                SetField(club, back.name, back.GetComponent<UISprite>());
                SetField(club, back.name.Replace("Back", "Foward"), back.Find(back.name.Replace("Back", "Foward")).GetComponent<UISprite>());
            }
            Transform settings = menu.transform.Find("SettingParent/SettingBackGround_Sprite/Setting_Parent");
            foreach (string toggle in new[] { "Music_Choice_Parent/Music_Yes_Toggle", "Music_Choice_Parent/Music_No_Toggle", "Push_Choice_Parent/Push_Yes_Toggle", "Push_Choice_Parent/Push_No_Toggle" })
                settings.Find(toggle).gameObject.AddComponent<UIToggle>().group = toggle.StartsWith("Music") ? 1 : 2;
            // The player on the menu's backboard plays its start once, then idles; a viewport camera shows it in the backboard's
            // corners, 5 in front of the UI's camera. The ranking's challenge buttons pass their drags to the list's collider.
            SetField(menu, "playerModel", Place<TempAnimatorController>("Player").transform);
            UIViewport viewport = Place<UIViewport>("Model Camera");
            viewport.sourceCamera = menu.transform.Find("Camera").GetComponent<Camera>();
            viewport.topLeft = menu.transform.Find("Backboard/TopLeft");
            // The backboard's corners span x −1 to 1 and y −1 to 1, both at z 5.
            viewport.topLeft.position = new Vector3(-1f, 1f, 5f);
            viewport.bottomRight = menu.transform.Find("Backboard/BottomRight");
            viewport.bottomRight.position = new Vector3(1f, -1f, 5f);
            Transform ranking = menu.transform.Find("Ranking_Parent/Ranking_ScrollView/Ranking_Collider");
            // Nine ranking rows, Info_Sprite_0 to Info_Sprite_8.
            for (int i = 0; i < 9; i++)
                SetField(ranking.Find("Info_Sprite_" + i + "/Chanllenge_Button").gameObject.AddComponent<SrollViewButton>(), "dragScrollView", ranking.GetComponent<UIDragScrollView>());
            // Hidden until the menu opens them: the panels of the ranking, the daily login, the club, the settings, the quit dialog
            // and the sale.
            foreach (string hidden in new[] { "Ranking_Parent", "DailyLoginParent/DailyLogin_Sprite", "MiniGame_Parent", "SettingParent/SettingBackGround_Sprite", "Exit_Panel", "Sale_Panel" })
                menu.transform.Find(hidden).gameObject.SetActive(false);
        };
        Host.Scenes[SceneName.GameMenuScene] = () =>
        {
            // The map: its controller on UI Root (its view joins it at Awake), the level's information, the reward pop-up, the gold
            // that counts up with the video button beside it, and the background that follows the screen's width.
            GameMenuController map = Place<GameMenuController>("UI Root");
            Place<InfomationUI>("UI Root/Information_Sprite");
            Place<RewardPopUp>("UI Root/RewardPopUp");
            Place<CountChange>("UI Root/UpperUI/DataShow/Gold/Gold_Label");
            Place<Video_Button>("UI Root/UpperUI/DataShow/Video_Button");
            Place<NewsAdapter>("UI Root/News_Panel");
            BackGroundCameraSet background = Place<BackGroundCameraSet>("UI Root/BackGroundParent");
            SetField(background, "targetParents", new Transform[] { background.transform });
            // The equipment guide's own button, shown over the guide's veil.
            Transform guideEquip = map.transform.Find("Guide_Panel/Equipment_Button");
            SetField(map, "guideEquipButton", guideEquip.gameObject);
            SetField(map, "guideEquipBack", guideEquip.GetComponent<UISprite>());
            SetField(map, "guideEquipFoward", guideEquip.Find("Equipment_Sprite").GetComponent<UISprite>());
            // The guide's veil is drawn on a layer of its own, which the chest it points at takes while it does.
            map.transform.Find("Guide_Panel").gameObject.layer = 9;
            // The UI's camera, which also casts the touch's ray; the rate panel stands where the map moves it to hide the map.
            SetField(map, "_m_Camera", map.transform.Find("Camera").GetComponent<Camera>());
            map.transform.Find("RateBackGround_Sprite").localPosition = Vector3.down * 5000f;
            // Hidden until the map shows them: the level's information, the reward, the guide and the chests' descriptions.
            foreach (string hidden in new[] { "Information_Sprite", "RewardPopUp", "Guide_Panel" })
                map.transform.Find(hidden).gameObject.SetActive(false);
            // Three chests, Chest_0 to Chest_2.
            for (int i = 0; i < 3; i++)
                map.transform.Find("CityChangeMenu/Chest_" + i + "/Description_Sprite").gameObject.SetActive(false);
        };
        // Prefab entries are keyed by prefab name and add their components to the object they are
        // given.
        Host.Prefabs["Pause_Panel"] = go => go.AddComponent<PauseController>();
        Host.Prefabs["GameStart_Panel"] = go => go.AddComponent<GameStart>();
        Host.Scenes[SceneName.FightingScene] = () =>
        {
            // The camera carries the fight's controller, the referee and the clock; the born points stand apart.
            FightSceneController fightScene = Place<FightSceneController>("Main Camera");
            // Tagged so that Camera.main returns this camera.
            fightScene.tag = "MainCamera";
            fightScene.gameObject.AddComponent<Camera>();
            fightScene.gameObject.AddComponent<CameraController>();
            fightScene.gameObject.AddComponent<Judgment>();
            fightScene.gameObject.AddComponent<MyTimer>();
            fightScene.UIRoot = Place<FightController>("UI Root").transform;
            Place<ChampionshipUI>("UI Root/Championship_Panel");
            // Hidden until a ranking fight ends: its result; until a championship shows them: its bracket and its rounds.
            foreach (string hidden in new[] { "RankingFinish_Sprite", "Championship_Panel", "Round_Sprite", "FinalRound_Sprite" })
                fightScene.UIRoot.Find(hidden).gameObject.SetActive(false);
            GameObject playerBornPoint = new GameObject("PlayerBornPoint");
            // The born points stand 2.5 apart, at x −1.25 and 1.25.
            playerBornPoint.transform.position = Vector3.left * 1.25f;
            GameObject enemyBornPoint = new GameObject("EnemyBornPoint");
            enemyBornPoint.transform.position = Vector3.right * 1.25f;
            SetField(fightScene, "playerBornPoint", playerBornPoint.transform);
            SetField(fightScene, "enemyBornPoint", enemyBornPoint.transform);
            Place<CombineObjAwake>("Stage");
        };
        Host.Scenes[SceneName.GuideScene] = () =>
        {
            // UI Root carries the guide's controller (its model and view join it at Awake; it starts before the camera's), the
            // camera the guide's own. The player is born between the marks it steps back past and forward past; the enemy comes in
            // from the right. The buttons take touches on their colliders, which the guide turns off and on.
            GameObject uiRoot = Place<NewbieGuideController>("UI Root").gameObject;
            uiRoot.AddComponent<UIRoot>();
            GuideSceneController guide = Place<GuideSceneController>("Main Camera");
            guide.tag = "MainCamera";
            guide.gameObject.AddComponent<Camera>();
            guide.gameObject.AddComponent<CameraController>();
            SetField(guide, "UIRootTrans", uiRoot.transform);
            // Each entry is "name:x"; the name is both the object's and the guide's field. The
            // invariant culture reads "-2.5" the same in every locale. Along x: mark back −2.5,
            // player −2, mark forward −1.5, enemy 3.
            foreach (string point in new[] { "PlayerBornPoint:-2", "EnemyBornPoint:3", "MarkBackPoint:-2.5", "MarkFowardPoint:-1.5" })
            {
                string[] parts = point.Split(':');
                GameObject go = new GameObject(parts[0]);
                go.transform.position = Vector3.right * float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                SetField(guide, parts[0], go.transform);
            }
            Place<TrainScoreShow>("ScoreBoard");
            // Hidden until the guide shows them: each button at its step (its mark, the arrow whose texture runs, with it), and the
            // coach at the end.
            foreach (string button in new[] { "Back_Button", "Foward_Button", "Attack_Button", "Block_Button", "Skill_Button" })
            {
                GameObject go = uiRoot.transform.Find("Player_Control_Panel/" + button).gameObject;
                go.AddComponent<BoxCollider>();
                go.transform.Find("Mark").gameObject.AddComponent<NewbieGuideUIAnimation>();
                // Hidden only after its collider and its mark's animation are added.
                go.SetActive(false);
            }
            uiRoot.transform.Find("Coach_Sprite").gameObject.SetActive(false);
        };
        Host.Prefabs["Player"] = go =>
        {
            go.tag = "Player";
            // The root takes the Player tag; Fighter tags the body apart.
            Fighter(go, go.AddComponent<PlayerController>(), "PlayerBody");
        };
        Host.Prefabs["Enemy"] = go =>
        {
            Fighter(go, go.AddComponent<EnemyController>(), "EnemyBody");
        };
        Host.Prefabs["GameFinish_Panel"] = go =>
        {
            GameFinishUI finish = go.AddComponent<GameFinishUI>();
            go.transform.Find("NormalGameFinish_Sprite/Cash_Parent/Value_Label").gameObject.AddComponent<CountChange>();
            // The championship's revive offer: its gem button, its no button and the video button sit in its panel.
            Transform revive = go.transform.Find("Revive");
            SetField(finish, "reviveBtnSprite", revive.Find("Revive_Button").GetComponent<UISprite>());
            SetField(finish, "reviveNoBack", revive.Find("No_Button").GetComponent<UISprite>());
            revive.Find("ReviveVideo_Button").gameObject.AddComponent<ReviveVideo_Button>();
            // The video button that doubles the won cash, beside it.
            go.transform.Find("NormalGameFinish_Sprite/Cash_Parent/VideoDouble_Button").gameObject.AddComponent<VideoDouble_Button>();
        };
        Host.Prefabs["AnimationCurve"] = go =>
        {
            // Every move goes at one speed over its clip, so the fighters move.
            AnimationCurvesManager curves = go.AddComponent<AnimationCurvesManager>();
            // Every public field of the manager gets its own flat curve, 1 at time 0 and at time
            // 1. Each of those fields must be an AnimationCurve, or SetValue throws.
            foreach (System.Reflection.FieldInfo field in typeof(AnimationCurvesManager).GetFields())
                field.SetValue(curves, new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f)));
        };
        Host.Scenes[SceneName.HitBubblesGame] = () =>
        {
            // The manager and its UI share UI Root. Others holds the player's born point and the three tubes, 5 up, so that a
            // bubble flies about 2 s before it reaches the ground (0.2) and counts a fault.
            CameraController camera = Place<CameraController>("Main Camera");
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<Camera>();
            HitBubblesManager manager = Place<HitBubblesManager>("UI Root");
            // Shares the manager's object, since Place reuses a root of the same name.
            Place<HitBubblesUIController>("UI Root");
            GameObject others = new GameObject("Others");
            others.transform.Find("PlayerBornPoint").position = Vector3.zero;
            for (int i = 1; i <= 3; i++)
                others.transform.Find("Tube_" + i).position = new Vector3(i, 5f, 0f);
            SetField(manager, "others", others.transform);
            SetField(manager, "bubbleParent", new GameObject("Bubbles").transform);
        };
        Host.Prefabs["Player_HitBubble"] = go =>
        {
            go.AddComponent<HitBubblePlayerController>();
            GameObject weapon = go.transform.Find("Weapon").gameObject;
            weapon.tag = "PlayerWeapon";
            weapon.AddComponent<HitBubbleWeaponDetector>();
        };
        Host.Prefabs["Bubble"] = go =>
        {
            go.AddComponent<BubbleController>();
        };
        Host.Scenes[SceneName.ReactionGame] = () =>
        {
            // The camera carries the game's controller, as in the fight; UI Root carries the UI's (its view joins it at Awake).
            // Others holds the player's born point. Hidden until the game shows them: the first game's reminder, the icon and the
            // Miss, Good and Critical words.
            ReactionGameController game = Place<ReactionGameController>("Main Camera");
            game.tag = "MainCamera";
            game.gameObject.AddComponent<Camera>();
            game.gameObject.AddComponent<CameraController>();
            GameObject uiRoot = Place<ReactionController>("UI Root").gameObject;
            GameObject reminder = uiRoot.transform.Find("Reminder_Sprite").gameObject;
            foreach (string hidden in new[] { "Reminder_Sprite", "GameUI/Icon_Sprite", "GameUI/Miss_Sprite", "GameUI/Good_Sprite", "GameUI/Critical_Sprite" })
                uiRoot.transform.Find(hidden).gameObject.SetActive(false);
            SetField(game, "UIRoot", uiRoot);
            SetField(game, "pointParent", new GameObject("Others").transform);
            SetField(game, "reminderObj", reminder);
        };
        Host.Prefabs["Player_ReactionGame"] = go =>
        {
            go.AddComponent<ReactionAnimator>();
        };
        Host.Scenes[SceneName.EquipmentScene] = () =>
        {
            // The room's camera, the suit on show (turned by a drag, suits 1-5 as its children) and the model that plays the skills.
            Equip.EquipmentCameraController equipCamera = Place<Equip.EquipmentCameraController>("Main Camera");
            equipCamera.tag = "MainCamera";
            equipCamera.gameObject.AddComponent<Camera>();
            Equip.DisplayControll display = Place<Equip.DisplayControll>("Player");
            display.gameObject.AddComponent<PlayerRotate>();
            SkillShowModel skillShowModel = Place<SkillShowModel>("SkillShowModel");
            EquipmentController equipment = Place<EquipmentController>("UI Root");
            Place<SkillUI>("UI Root/EquipmentBackBord_Sprite/SkillBackGround_Panel");
            EquipControllUI equipControllUI = Place<EquipControllUI>("UI Root/PlayerControll");
            Place<SaleUI>("UI Root/Sale_Panel");
            SetField(equipment, "equipCamera", equipCamera);
            SetField(equipment, "displayControll", display);
            SetField(equipment, "skillShowModel", skillShowModel);
            SetField(equipment, "playerTween", display.GetComponent<TweenPosition>());
            SetField(equipment, "RenderTransfrom", display.transform);
            SetField(skillShowModel, "equipControllUI", equipControllUI);
            // The suit buttons on the left, named by suit id.
            UISprite[] suitButtons = new UISprite[5];
            for (int i = 0; i < suitButtons.Length; i++)
                suitButtons[i] = equipment.transform.Find("Button_500/Suit_" + (i + 1)).GetComponent<UISprite>();
            SetField(equipment, "suitBtnSprites", suitButtons);
            Place<CountChange>("UI Root/UpUI_Parent/Data_Sprite/Gold_Sprite/Gold_Label");
            Place<Video_Button>("UI Root/UpUI_Parent/Data_Sprite/Video_Button");
            // The guide's arrows and the ways they swing.
            Place<ArrowTweenSet>("UI Root/Guide_Panel/ArrowsParent/Back");
            // Back keeps the component's default direction.
            Place<ArrowTweenSet>("UI Root/Guide_Panel/ArrowsParent/Upgrade")._dir = ArrowTweenSet.Dir.rightDown;
            Place<ArrowTweenSet>("UI Root/Guide_Panel/ArrowsParent/UpgradeConfirm")._dir = ArrowTweenSet.Dir.rightUp;
            // Hidden until the room shows them: the skill show, its controls, the sale pop, the upgrade pop and the guide.
            skillShowModel.gameObject.SetActive(false);
            foreach (string hidden in new[] { "PlayerControll", "Sale_Panel", "Panel_1/Upgrade_PopUp", "Guide_Panel" })
                equipment.transform.Find(hidden).gameObject.SetActive(false);
        };
        Host.Prefabs["Shop_Parent"] = go =>
        {
            go.AddComponent<ShopManager>();
            go.transform.Find("RewardPopUp").gameObject.AddComponent<RewardPopUp>();
            Transform data = go.transform.Find("Shop_Panel/BackGround_Parent/DataBackGround_Sprite");
            data.Find("Gems_Sprite/Value_Label").gameObject.AddComponent<CountChange>();
            data.Find("Cash_Sprite/Value_Label").gameObject.AddComponent<CountChange>();
            // The ads-free marks of the gem and the cash packs.
            go.transform.Find("Shop_Panel/BackGround_Parent/Diamond_Parent").gameObject.AddComponent<ADFree>();
            go.transform.Find("Shop_Panel/BackGround_Parent/Gold_Parent").gameObject.AddComponent<ADFree>();
        };
    }

    // A fighter: the weapon that scores, listed in the controller's scoreDetectors, and the body collider it hits; its idle loops.
    private static void Fighter(GameObject go, FSMController controller, string bodyTag)
    {
        // The fighter's Animation must hold a clip named Idle.
        go.animation["Idle"].wrapMode = WrapMode.Loop;
        // A single detector, on the Weapon child.
        SetField(controller, "scoreDetectors", new ScoreDetector[] { go.transform.Find("Weapon").gameObject.AddComponent<ScoreDetector>() });
        GameObject body = go.transform.Find("Body").gameObject;
        // PlayerBody or EnemyBody, as the caller gives.
        body.tag = bodyTag;
        body.AddComponent<BoxCollider>();
    }

    // Sets a serialized private field, as the scene's inspector would.
    private static void SetField(object target, string name, object value)
    {
        // Public fields are not found this way, which is why those are set directly; a private
        // field declared in a base class is not found either. A wrong name makes GetField return
        // null and the call throw.
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    // Places a game component on the object at a path of names from a scene root, making the objects on the way.
    private static T Place<T>(string path) where T : Component
    {
        // Splits at the first "/" only: "UI Root/A/B" gives the root "UI Root" and "A/B", which
        // Transform.Find follows level by level.
        string[] names = path.Split(new char[] { '/' }, 2);
        // An existing root is reused, so several Place calls on "UI Root" land on one object.
        GameObject root = Host.Find(names[0]) ?? new GameObject(names[0]);
        GameObject target = names.Length > 1 ? root.transform.Find(names[1]).gameObject : root;
        // Each call adds a new component, even when the object already has one of that type.
        return target.AddComponent<T>();
    }
}
