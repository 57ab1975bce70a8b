/*
 * Runs a scripted fighting tutorial as a chain of steps. The player is spawned in Awake so that
 * Start can read its controller. The enemy is spawned later in Start, parked far away and disabled
 * until EnemyEnabled places it. Each step sets the single CurEvent delegate, which FixedUpdate
 * calls on every physics step; a detector polls distances, positions or states and, once its
 * condition holds, clears CurEvent and starts the next step. Steps that wait for input pause the
 * game with GuidePause, and code outside this class resumes the chain through the public methods
 * and coroutines.
 */
using UnityEngine;
using System.Collections;

public class GuideSceneController : MonoBehaviour
{
    [SerializeField]
    private Transform PlayerBornPoint;
    [SerializeField]
    private Transform EnemyBornPoint;
    [SerializeField]
    private Transform UIRootTrans;
    [SerializeField]
    private Transform MarkBackPoint;
    [SerializeField]
    private Transform MarkFowardPoint;
    private GameObject player, enemy;
    private NewbieGuideController controller;
    private CameraController cameraControl;
    private PlayerController playerController;
    private EnemyController enemeyController;
    private Transform playerTransform;
    /// <summary>
    /// Set by GuidePause and cleared by GuideStart, together with Time.timeScale.
    /// </summary>
    public bool isGuidePaused = false;
    /// <summary>
    /// Approach threshold in world units: the enemy walks forward only when farther than this, and
    /// the block step begins once it is within it.
    /// </summary>
    private float distance = 3f;

    /// <summary>
    /// Holds the current step's check. Steps normally null it before adding their handler, so one
    /// detector runs at a time.
    /// </summary>
    public event Void_NoneHandler CurEvent;

    void Awake()
    {
        // Spawning here, before any Start runs, lets InitiateData and InitiateCamera use the
        // player.
        InitiatePlayer();
    }

    void Start()
    {
        // Must run first, because it fetches the guide controller and camera that the following
        // calls use.
        InitiateData();
        InitiateCamera();
        controller.RegisterButtonEvent(UIRootTrans, playerController);

        // The tutorial opens at the move-back step.
        BackGuide();

        // The enemy is created after the first step is armed. It stays far away and disabled until
        // the attack step calls EnemyEnabled.
        InitiateEnemy();
        SetPlayerControllerReference();
    }

    void FixedUpdate()
    {
        // FixedUpdate does not run while Time.timeScale is 0, so polling stops during GuidePause
        // and resumes after GuideStart.
        if (CurEvent != null)
            CurEvent();
    }

    /// <summary>
    /// First step: shows the movement hint, marks button 0, reveals the back button and polls
    /// MoveBackDetect.
    /// </summary>
    private void BackGuide()
    {
        controller.view.ReminderShow(true,"Use movement to control distance");
        controller.view.SetButtonMark(0, true);
        CurEvent = null;
        CurEvent += MoveBackDetect;
        UIRootTrans.transform.Find("Player_Control_Panel/Back_Button").gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Second step, reached once the player passes MarkBackPoint: moves the mark from button 0 to
    /// button 1 and waits for the player to pass MarkFowardPoint.
    /// </summary>
    private void ForwardGuide()
    {
        controller.view.SetButtonMark(0, false);
        controller.view.SetButtonMark(1, true);

        CurEvent = null;
        CurEvent += MoveFowardDetect;
        UIRootTrans.transform.Find("Player_Control_Panel/Foward_Button").gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Resumes the game and makes the player do a small attack. After about a second it sends the
    /// enemy forward, but only if the enemy is farther than distance; if it is already within it,
    /// EnemyMoveFowardDetect passes on the next physics step.
    /// </summary>
    public IEnumerator EnemyMoveFoward()
    {
        GuideStart();
        PlayerAttackSmall();
        // These waits use scaled time, so they only elapse once GuideStart has set timeScale back
        // to 1.
        yield return new WaitForSeconds(0.01f);
        controller.attack_Btn.GetComponent<UISprite>().color = Color.white;
        yield return new WaitForSeconds(1f);
        controller.attack_Btn.GetComponent<UISprite>().color = Color.white;
        if (Vector3.Distance(enemy.transform.position, player.transform.position) > distance)
        {
            enemeyController.ChangeState(enemeyController.stateDic["MoveForward"]);
            enemeyController.curEnumState = CharactorState.MoveFoward;
        }

        CurEvent = null;
        CurEvent = new Void_NoneHandler(EnemyMoveFowardDetect);
    }

    public void EnemyMoveFowardDetect()
    {
        if (Vector3.Distance(enemy.transform.position, player.transform.position) <= distance)
        {
            CurEvent = null;
            // BlockGuide runs 0.1 s later, also in scaled time, so the enemy keeps moving briefly
            // before the pause.
            Invoke("BlockGuide",0.1f);
        }
    }

    /// <summary>
    /// Pauses the game and moves the highlight from layer 2 to layer 3 and the mark to button 3. It
    /// enables the block button's collider so the button accepts presses, and clears onPress first
    /// so controller.BlockGuide is the only handler.
    /// </summary>
    private void BlockGuide()
    {
        GuidePause();
        controller.view.SetDepthToShow(2, false);
        controller.view.SetDepthToShow(3, true);
        controller.view.SetButtonMark(3, true);
        controller.block_Btn.collider.enabled = true;
        controller.blockEvent.onPress = null;
        controller.blockEvent.onPress += controller.BlockGuide;
        controller.view.ReminderShow(true, "Defense can resist most of the attacks");
        UIRootTrans.transform.Find("Player_Control_Panel/Block_Button").gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// The enemy attacks while the player is forced into Block. After 0.4 s the block button's tint
    /// is reset, and BlockFinishiDetect waits for the player to return to Idle.
    /// </summary>
    public IEnumerator PlayerBlock()
    {
        enemeyController.ChangeState(enemeyController.stateDic["AttackSmall"]);
        enemeyController.curEnumState = CharactorState.Attack;

        playerController.enabled = true;
        playerController.ChangeState(playerController.stateDic["Block"]);
        playerController.curEnumState = CharactorState.Block;

        yield return new WaitForSeconds(0.4f);

        controller.block_Btn.GetComponent<UISprite>().color = Color.white;

        CurEvent = null;
        CurEvent += BlockFinishiDetect;
    }

    IEnumerator AttackGuide_1()
    {
        // This runs before the first yield, that is, inside the StartCoroutine call, so
        // MoveFowardDetect is removed before the next physics step.
        CurEvent = null;
        // Input stays blocked during the 1 s wait while the player is reset to Idle and the enemy
        // is brought in.
        playerController.canPressButton = false;
        playerController.ResetDir();
        playerController.ChangeState(playerController.stateDic["Idle"]);
        EnemyEnabled();

        yield return new WaitForSeconds(1f);

        controller.view.ReminderShow(true,"A successful hit can get scores");
        UIRootTrans.transform.Find("Player_Control_Panel/Attack_Button").gameObject.SetActiveRecursively(true);
       
        GuidePause();
        playerController.canPressButton = true;
        controller.AttackShow(true);
    }

    /// <summary>
    /// Once the player is Idle, sends the enemy back if it is closer than 3 units, then polls
    /// BlockDistanceDetect. Example: at 3.2 units the enemy is not moved, and the next check passes
    /// at once because 3.2 &gt;= 2.6.
    /// </summary>
    private void BlockFinishiDetect()
    {
        if (playerController.curEnumState == CharactorState.Idle)
        {
            if (Vector3.Distance(enemy.transform.position, player.transform.position) < 3f)
            {
                enemeyController.curEnumState = CharactorState.MoveBack;
                enemeyController.ChangeState(enemeyController.stateDic["MoveBack"]);
            }
            CurEvent = null;
            CurEvent += BlockDistanceDetect;
        }
    }

    private void BlockDistanceDetect()
    {
        // Stops the enemy once it is at least 2.6 units away and schedules the attack prompt half
        // a second later.
        if (Vector3.Distance(enemy.transform.position, player.transform.position) >= 2.6f)
        {
            StartCoroutine(delayAttackSmall());
            enemeyController.curEnumState = CharactorState.Idle;
            enemeyController.ChangeState(enemeyController.stateDic["Idle"]);
            CurEvent = null;
        }
    }

    /// <summary>
    /// Pauses again and moves the highlight from layer 3 to layer 2 and the mark to button 2. The
    /// attack button's onPress is cleared and the attack state reset before BlockToAttackSmallGuide
    /// is bound.
    /// </summary>
    IEnumerator delayAttackSmall()
    {
        yield return new WaitForSeconds(0.5f);
        controller.view.ReminderShow(true,"A successful hit can get scores");
        GuidePause();
        controller.view.SetDepthToShow(3, false);
        controller.view.SetDepthToShow(2, true);
        controller.view.SetButtonMark(2, true);
        controller.attack_Btn.collider.enabled = true;
        controller.attackEvent.onPress = null;
        controller.ResetAttackState();
        controller.attackEvent.onPress += controller.BlockToAttackSmallGuide;
        CurEvent = null;
    }

    /// <summary>
    /// Resumes time, forces the player into AttackBig with curEnumState Skill, and hides the hint.
    /// </summary>
    public void StartAttackBig()
    {
        GuideStart();
        playerController.enabled = true;
        playerController.ChangeState(playerController.stateDic["AttackBig"]);
        playerController.curEnumState = CharactorState.Skill;
        controller.view.ReminderShow(false, string.Empty);
    }

    /// <summary>
    /// Final sequence. It polls every 0.2 s until both characters play Idle, then starts the finish
    /// animations (true for the player, false for the enemy). It polls again until either one
    /// reports done, then fades both panels; when the control panel's fade finishes, it calls
    /// PanelHideAlphaFinish.
    /// </summary>
    public IEnumerator Guide_1_Finish()
    {
        Animation playerAnima = playerController.animation;
        Animation enemyAnima = enemeyController.animation;
        // A single WaitForSeconds instance is reused for every 0.2 s poll.
        WaitForSeconds wait_0_2 = new WaitForSeconds(0.2f);
        yield return wait_0_2;
        controller.attack_Btn.GetComponent<UISprite>().color = Color.white;
        yield return new WaitForSeconds(1f);
        while (true)
        {
            yield return wait_0_2;
            if (playerAnima.IsPlaying("Idle") && enemyAnima.IsPlaying("Idle"))
            {
                playerController.ChangeGameFinishAnimation(true);
                enemeyController.ChangeGameFinishAnimation(false);
                break;
            }
        }

        while (true)
        {
            yield return wait_0_2;
            if (playerController.IsGameFinishAnimationDone || enemeyController.IsGameFinishAnimationDone)
                break;
        }
        TweenAlpha upperTween = controller.transform.Find("Upper_Panel").GetComponent<TweenAlpha>();
        TweenAlpha controllTween = controller.transform.Find("Player_Control_Panel").GetComponent<TweenAlpha>();
        controllTween.onFinished.Add(new EventDelegate(PanelHideAlphaFinish));
        upperTween.PlayForward();
        controllTween.PlayForward();
    }

    private void PanelHideAlphaFinish()
    {
        // Once the coach view's callback runs, both panels are switched off, the NewbieGuide_1
        // preference is set to false, and touchDetect waits for a click before loading the
        // fighting scene in Regular mode.
        controller.view.CoachShow(new EventDelegate(() =>
        {
            controller.transform.Find("Upper_Panel").gameObject.SetActiveRecursively(false);
            controller.transform.Find("Player_Control_Panel").gameObject.SetActiveRecursively(false);
            CurEvent = null;
            PlayerPrefsManager.NewbieGuide_1 = false;
            CurEvent += touchDetect;
        }));
    }

    /// <summary>
    /// Resumes the game, makes the player attack and rebinds the skill button to
    /// controller.AttackBigGuide. After 0.7 s it sends the enemy back and polls
    /// DetectBlockMoveBackFinish.
    /// </summary>
    public IEnumerator AttackBigGuide()
    {
        GuideStart();
        PlayerAttackSmall();
        yield return new WaitForSeconds(0.2f);
        controller.attack_Btn.GetComponent<UISprite>().color = Color.white;

        controller.skillEvent.onPress = null;
        controller.ResetAttackState();
        controller.skillEvent.onPress += controller.AttackBigGuide;

        yield return new WaitForSeconds(0.7f);
        enemeyController.ChangeState(enemeyController.stateDic["MoveBack"]);
        enemeyController.curEnumState = CharactorState.MoveBack;
        CurEvent += DetectBlockMoveBackFinish;
    }

    /// <summary>
    /// Ends the retreat at 4.5 units and opens the skill step. If something else changes the
    /// enemy's state before then, MoveBack is issued again so the enemy keeps retreating.
    /// </summary>
    void DetectBlockMoveBackFinish()
    {
        if (Vector3.Distance(enemy.transform.position, player.transform.position) >= 4.5f)
        {
            enemeyController.ChangeState(enemeyController.stateDic["Idle"]);
            enemeyController.curEnumState = CharactorState.Idle;
            CurEvent = null;
            AttackBigNew();
        }
        else if (enemeyController.curEnumState != CharactorState.MoveBack)
        {
            enemeyController.ChangeState(enemeyController.stateDic["MoveBack"]);
            enemeyController.curEnumState = CharactorState.MoveBack;
        }
    }

    /// <summary>
    /// Pauses with the skill button revealed and its collider enabled, moving the highlight from
    /// layer 2 to layer 4 and the mark to button 4.
    /// </summary>
    void AttackBigNew()
    {
        controller.view.ReminderShow(true, "Use the skills to make your attacks more changeable");
        UIRootTrans.transform.Find("Player_Control_Panel/Skill_Button").gameObject.SetActiveRecursively(true);
        controller.skill_Btn.collider.enabled = true;
        GuidePause();

        controller.view.SetDepthToShow(2, false);
        controller.view.SetDepthToShow(4, true);
        controller.view.SetButtonMark(4, true);
    }

    void touchDetect()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameData.gameMode = GameMode.Regular;
            Singleton<SceneManager>.Instance.LoadScene(SceneName.FightingScene);
        }
    }

    /// <summary>
    /// Passes once: as soon as the player's x falls below the back mark, ForwardGuide replaces this
    /// handler.
    /// </summary>
    void MoveBackDetect()
    {
        if (playerTransform.position.x < MarkBackPoint.position.x)
            ForwardGuide();
    }

    void MoveFowardDetect()
    {
        if (playerTransform.position.x > MarkFowardPoint.position.x)
        {
            // Clamps the player's x to the mark so the player stops exactly there; y and z are
            // kept.
            playerTransform.position = new Vector3(MarkFowardPoint.position.x, playerTransform.position.y, playerTransform.position.z);
            StartCoroutine(AttackGuide_1());
        }
    }

    public void PlayerAttackSmall()
    {
        playerController.ChangeState(playerController.stateDic["AttackSmall"]);
        playerController.curEnumState = CharactorState.Attack;
    }

    /// <summary>
    /// Hands the player controller to the guide controller, allows button presses and registers the
    /// player's events.
    /// </summary>
    private void SetPlayerControllerReference()
    {
        controller.player = playerController;
       
        playerController.canPressButton = true;
        
        controller.RegisterPlayerEvent(playerController);
    }

    /// <summary>
    /// Needs the player spawned in Awake and a CameraController on the main camera. The serialized
    /// UIRootTrans is replaced by the first entry in UIRoot.list.
    /// </summary>
    private void InitiateData()
    {
        controller = Singleton<MVC_MainController>.Instance.GetController<NewbieGuideController>("NewbieGuide");
        cameraControl = Camera.main.GetComponent<CameraController>();

        playerTransform = playerController.transform;
        playerController.enabled = true;
        UIRootTrans = UIRoot.list[0].transform;
    }

    private void InitiateCamera()
    {
        // Camera pattern 0 is set up with the player's transform. EnemyEnabled later switches to
        // pattern 1 with the enemy's transform.
        cameraControl.InitiatePattern_0_Data(player.transform);
        cameraControl.SetCameraPattern(0, null);
    }

    private void InitiatePlayer()
    {
        // Spawns the Player prefab at PlayerBornPoint, turned 90 degrees about Y.
        player = Instantiate(ResourcesManager.LoadPrefab("Player"), PlayerBornPoint.position, Quaternion.Euler(0f, 90f, 0f)) as GameObject;
        playerController = player.GetComponent<PlayerController>();
    }

    /// <summary>
    /// Moves the parked enemy to EnemyBornPoint in Idle, enables its controller and switches the
    /// camera to pattern 1 on it.
    /// </summary>
    private void EnemyEnabled()
    {
        
        enemeyController.ChangeState(enemeyController.stateDic["Idle"]);
        enemeyController.curEnumState = CharactorState.Idle;
        enemy.transform.position = EnemyBornPoint.position;
        enemeyController.enabled = true;
        cameraControl.SetCameraPattern(1,enemeyController.transform);
    }

    private void InitiateEnemy()
    {
        // Spawned at x = 5000, turned 270 degrees about Y, with its controller disabled so it
        // stays out of play until EnemyEnabled. Cloth variant 2 is applied.
        enemy = Instantiate(ResourcesManager.LoadPrefab("Enemy")) as GameObject;
        enemy.transform.position = Vector3.right * 5000f;
        enemy.transform.eulerAngles = Vector3.up * 270f;
        
        enemeyController = enemy.GetComponent<EnemyController>();
        enemeyController.playerController = playerController;
        enemeyController.enabled = false;
        enemeyController.ChangeEnemyCloth(2);
        SetRelations();
    }

    /// <summary>
    /// Links the two controllers to each other before each one's SetBlockReactiveAndBlockStateDelay
    /// call.
    /// </summary>
    private void SetRelations()
    {
        playerController.enemyController = enemeyController;
        playerController.SetBlockReactiveAndBlockStateDelay();

        enemeyController.playerController = playerController;
        enemeyController.SetBlockReactiveAndBlockStateDelay();
    }

    /// <summary>
    /// Shows the overlay tween and sets timeScale to 0. This also halts FixedUpdate, scaled
    /// WaitForSeconds and Invoke until GuideStart sets timeScale back to 1.
    /// </summary>
    void GuidePause()
    {
        controller.view.BlackBoardColorTween(true, 0.6f);
        Time.timeScale = 0f;
        isGuidePaused = true;
    }

    public void GuideStart()
    {
        controller.view.BlackBoardColorTween(false, 1f);
        Time.timeScale = 1f;
        isGuidePaused = false;
    }

}
