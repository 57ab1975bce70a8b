/*
 * Builds the fight scene when it loads. It spawns the player and enemy prefabs at their born
 * points facing each other, wires the control panel buttons to the player and links the two
 * controllers to each other. It also points the camera controller and Judgment on this camera at
 * them. Awake's order matters because later steps read the player, the enemy and
 * GameManager.myCamera set earlier. Start then zeroes both score displays and mirrors the player's
 * pressed states onto the fight UI's button sprites.
 */
using UnityEngine;

public class FightSceneController : MonoBehaviour {

    public Transform UIRoot;
    public GameObject player;
    public GameObject enemy;
    [SerializeField]
    Transform playerBornPoint;
    [SerializeField]
    Transform enemyBornPoint;

    PlayerController playerController;

    void Awake() {
        GL.Clear(false, true, Color.black);
        // The camera is registered on GameManager first, because SetCameraController and
        // InitiateJudgment fetch components through it.
        MonoSingleton<GameManager>.Instance.myCamera = gameObject.GetComponent<Camera>();
        InitiatePlayer(playerBornPoint);
        InitiateEnemy(enemyBornPoint);
        SetRelationsBetweenPlayerAndEnemy();
        SetCameraController();
        InitiateJudgment();
		MonoSingleton<AudioManager>.Instance.SetBgm(null);
    }

    void Start() {
        ScoreShow.ScoreChange(0, ResourcesManager.LoadMaterial("PlayerScore"));
        ScoreShow.ScoreChange(0, ResourcesManager.LoadMaterial("EnemyScore"));
        RegisterPlayerSpriteChange();
    }

    void RegisterPlayerSpriteChange() {
        FightController fightController = Singleton<MVC_MainController>.Instance.GetController<FightController>("FightUI");
        // Sprite indices: 0 back, 1 forward, 2 attack, 3 skill, 4 block.
        playerController.E_MoveBackChange += (bool isPressed) => {
            fightController.SetButtonSprite(0, isPressed);
        }; 
        playerController.E_MoveFowardChange += (bool isPressed) => {
            fightController.SetButtonSprite(1, isPressed);
        };
        playerController.E_AttackChange += (bool isPressed) => {
            fightController.SetButtonSprite(2, isPressed);
        };
        playerController.E_SkillChange += (bool isPressed) => {
            fightController.SetButtonSprite(3, isPressed);
        };
        playerController.E_BlockChange += (bool isPressed) => {
            fightController.SetButtonSprite(4, isPressed);
        };
    }

    void InitiatePlayer(Transform bornPoint) {
        player = Instantiate(ResourcesManager.LoadPrefab("Player")) as GameObject;
        player.name = "Player";
        player.transform.position = bornPoint.position;
        player.transform.eulerAngles = Vector3.up * 90;
        playerController = player.GetComponent<PlayerController>();
        RegisterButtonEvent(playerController);
    }

    void RegisterButtonEvent(PlayerController playerController) {
        Transform parent = UIRoot.Find("Player_Control_Panel");

        // Each UI button's press handler calls the matching PlayerController method directly.
        parent.Find("Back_Button").GetComponent<UIEventListener>().onPress += playerController.MoveBack;
        parent.Find("Foward_Button").GetComponent<UIEventListener>().onPress += playerController.MoveFowrd;
        parent.Find("Attack_Button").GetComponent<UIEventListener>().onPress += playerController.Attack;
        parent.Find("Block_Button").GetComponent<UIEventListener>().onPress += playerController.Block;
        parent.Find("Skill_Button").GetComponent<UIEventListener>().onPress += playerController.Skill;
    }

    void InitiateEnemy(Transform bornPoint) {
        enemy = Instantiate(ResourcesManager.LoadPrefab("Enemy")) as GameObject;
        enemy.name = "Enemy";
        enemy.transform.position = bornPoint.position;
        // Turned 270 degrees about Y against the player's 90, so the two face each other.
        enemy.transform.eulerAngles = Vector3.up * 270;
    }


    void SetRelationsBetweenPlayerAndEnemy() {
        PlayerController playerController = player.GetComponent<PlayerController>();

        EnemyController enemyController = enemy.GetComponent<EnemyController>();
        (playerController.stateDic["Evade_Reactive"] as Evade_ReactiveState).E_playerAttack += () => {
            enemyController.isPlayerAttack = true;
        };
        (playerController.stateDic["Block_Reactive"] as Block_ReactiveState).E_playerAttack += () => {
            enemyController.isPlayerAttack = true;
        };

        playerController.enemyController = enemyController;
        playerController.bornPoint = playerBornPoint.position;
        enemyController.playerController = playerController;
        enemyController.bornPoint = enemyBornPoint.position;
    }

    void SetCameraController() {
        CameraController camera = MonoSingleton<GameManager>.Instance.myCamera.GetComponent<CameraController>();
        // Pattern 0 follows the player's Bip001 child; pattern 1 is then selected with the enemy
        // as its second target.
        camera.InitiatePattern_0_Data(player.transform.Find("Bip001"));
        camera.SetCameraPattern(1, enemy.transform);
    }

    void InitiateJudgment() {
        // Judgment sits on the same camera object and receives both controllers.
        Judgment judgment = MonoSingleton<GameManager>.Instance.myCamera.GetComponent<Judgment>();
        judgment.playerController = player.GetComponent<PlayerController>();
        judgment.enemyController = enemy.GetComponent<EnemyController>();
    }

}
