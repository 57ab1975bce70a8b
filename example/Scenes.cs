// The host's scene and prefab table, as the Unity project's scenes and prefabs would hold it: for each scene that the game loads,
// the root objects with the game components they carry, and the tags and references a job needs. No art and no layout: every
// other object is a blank placeholder that the engine stand-in makes when the game asks for it.
using System;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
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
            Place<GameMenuUI>("UI Root");
            Place<RankingUI>("UI Root/Ranking_Parent");
            Place<DailyLoginUI>("UI Root/DailyLoginParent/DailyLogin_Sprite");
            Place<ClubUI>("UI Root/MiniGame_Parent");
            Place<SaleUI>("UI Root/Sale_Panel");
        };
        Host.Prefabs["Pause_Panel"] = go => go.AddComponent<PauseController>();
        Host.Prefabs["GameStart_Panel"] = go => go.AddComponent<GameStart>();
        Host.Scenes[SceneName.FightingScene] = () =>
        {
            // The camera carries the fight's controller, the referee and the clock; the born points stand apart.
            FightSceneController fightScene = Place<FightSceneController>("Main Camera");
            fightScene.tag = "MainCamera";
            fightScene.gameObject.AddComponent<Camera>();
            fightScene.gameObject.AddComponent<CameraController>();
            fightScene.gameObject.AddComponent<Judgment>();
            fightScene.gameObject.AddComponent<MyTimer>();
            fightScene.UIRoot = Place<FightController>("UI Root").transform;
            Place<ChampionshipUI>("UI Root/Championship_Panel");
            GameObject playerBornPoint = new GameObject("PlayerBornPoint");
            playerBornPoint.transform.position = Vector3.left * 1.25f;
            GameObject enemyBornPoint = new GameObject("EnemyBornPoint");
            enemyBornPoint.transform.position = Vector3.right * 1.25f;
            SetField(fightScene, "playerBornPoint", playerBornPoint.transform);
            SetField(fightScene, "enemyBornPoint", enemyBornPoint.transform);
        };
        Host.Prefabs["Player"] = go =>
        {
            go.tag = "Player";
            Fighter(go, go.AddComponent<PlayerController>(), "PlayerBody");
        };
        Host.Prefabs["Enemy"] = go =>
        {
            Fighter(go, go.AddComponent<EnemyController>(), "EnemyBody");
        };
        Host.Prefabs["Pause_Panel"] = go =>
        {
            go.AddComponent<PauseController>();
        };
        Host.Prefabs["GameFinish_Panel"] = go =>
        {
            go.AddComponent<GameFinishUI>();
            go.transform.Find("NormalGameFinish_Sprite/Cash_Parent/Value_Label").gameObject.AddComponent<CountChange>();
        };
        Host.Prefabs["AnimationCurve"] = go =>
        {
            // Every move goes at one speed over its clip, so the fighters move.
            AnimationCurvesManager curves = go.AddComponent<AnimationCurvesManager>();
            foreach (System.Reflection.FieldInfo field in typeof(AnimationCurvesManager).GetFields())
                field.SetValue(curves, new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f)));
        };
        Host.Scenes[SceneName.HitBubblesGame] = () =>
        {
            // The manager and its UI share UI Root; the player's born point and the three tubes stand in Others, above the ground.
            CameraController camera = Place<CameraController>("Main Camera");
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<Camera>();
            HitBubblesManager manager = Place<HitBubblesManager>("UI Root");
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
        Host.Prefabs["GameStart_Panel"] = go =>
        {
            go.AddComponent<GameStart>();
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
        };
    }

    // A fighter: the weapon that scores, listed in the controller's scoreDetectors, and the body collider it hits.
    private static void Fighter(GameObject go, FSMController controller, string bodyTag)
    {
        SetField(controller, "scoreDetectors", new ScoreDetector[] { go.transform.Find("Weapon").gameObject.AddComponent<ScoreDetector>() });
        GameObject body = go.transform.Find("Body").gameObject;
        body.tag = bodyTag;
        body.AddComponent<BoxCollider>();
    }

    // Sets a serialized private field, as the scene's inspector would.
    private static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    // Places a game component on the object at a path of names from a scene root, making the objects on the way.
    private static T Place<T>(string path) where T : Component
    {
        string[] names = path.Split(new char[] { '/' }, 2);
        GameObject root = Host.Find(names[0]) ?? new GameObject(names[0]);
        GameObject target = names.Length > 1 ? root.transform.Find(names[1]).gameObject : root;
        return target.AddComponent<T>();
    }
}
