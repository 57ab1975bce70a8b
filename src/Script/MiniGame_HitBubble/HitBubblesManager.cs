/*
 * Runs the bubble-hitting mini-game. On Start it reads anchor positions from the scene, spawns the
 * player and wires the UI buttons to it, builds the bubble pool and loads difficulty values from
 * CSV. A start animation scheduled 0.5 s later sets isGameStart. From then on, Update spawns a
 * pooled bubble at the tube positions each time the accumulated time reaches the interval.
 * GetScore and the FaultTimes setter are the public entry points for hits and misses. The game
 * ends when FaultTimes is set to 0 or the UI asks to finish early, which pays out gold and shows
 * the result panel after the win or lose animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HitBubblesManager : MonoBehaviour
{
    #region 物体生成
    /// <summary>
    /// Read from the child named "PlayerBornPoint" under others in InitiateData.
    /// </summary>
    private Vector3 playerBornPoint;
    private HitBubblePlayerController playerController;
    private CameraController cameraController;
    [SerializeField]
    private Transform bubbleParent;
    /// <summary>
    /// Created in SetBubblePool, which needs playerController, so the pool can only be built after
    /// GeneratePlayerAndSetCamera.
    /// </summary>
    private BubbleObjectPool bubblePool;
    #endregion

    #region 游戏UI
    /// <summary>
    /// Gold paid per point, loaded from CSV according to difficulty.
    /// </summary>
    public int multipleValue;
    public HitBubblesUIController UIController;
    [SerializeField]
    private Transform others;
    #endregion

    #region 游戏逻辑
    private bool isGameStart;
    /// <summary>
    /// Chance per hit of a critical worth 3 points instead of 1.
    /// </summary>
    private float criticalProbality = 0.2f;
    private int score = 0;

    /// <summary>
    /// Misses left before the game ends.
    /// </summary>
    private int faultTimes = 3;
    public bool isGameFinish = false;
    private bool isWin=false;

    /// <summary>
    /// Seconds between bubble spawns, loaded from CSV.
    /// </summary>
    private float GenerateDeltaTime; 
    private float curTime;
    /// <summary>
    /// The three spawn points, filled from children Tube_1, Tube_2 and Tube_3.
    /// </summary>
    private Vector3[] bornPosition = new Vector3[3];
    #endregion

    #region 游戏开始及设置
    /// <summary>
    /// 初始化游戏准备动画的开启
    /// </summary>
    private void InitiateGameStartIndex()
    {
        // The handler is subscribed before _GameStart is called, so it is in place whenever the
        // event fires.
        GameStart gameStart = GameStart.GenerateGameStart(transform);
        gameStart.E_GameStart +=new Void_NoneHandler(GameStartMethod);
        gameStart._GameStart();

        MonoSingleton<AudioManager>.Instance.PlaySoundEffect("Ready");
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    private void GameStartMethod()
    {
        UIController.GameStart();
        isGameStart = true;
    }

    /// <summary>
    /// 获得分数
    /// </summary>
    public void GetScore()
    {
        // Example: a roll of 0.15 is below 0.2 and adds 3 points, while a roll of 0.5 adds 1. With
        // multipleValue 5 and score 10, the money label shows 50.
        float criticalRoll = Random.value;

        if (criticalRoll < criticalProbality)
        {
            score+=3;
            UIController.CriticalShow();
        }
        else
        {
            score ++;
            UIController.GoodShow();
        }

        UIController.UpdateScore(score);
        UIController.UpdateMoneyLabel(multipleValue*score);

    }

    /// <summary>
    /// Setting 0 ends the game without storing it, so faultTimes and the UI keep the last nonzero
    /// count. Any other value, including a negative one, is stored and displayed.
    /// </summary>
    public int FaultTimes
    {
        get
        {
            return faultTimes;
        }
        set
        {
            if(value == 0)
            {
                isGameFinish = true;
                GameFinish();
            }
            else
            {
                faultTimes = value;
                UIController.UpdateFaultTimes(value);
            }
        }
    }

    /// <summary>
    /// 游戏结束方法
    /// </summary>
    private void GameFinish()
    {
        // Covers the early-finish path from the UI, which calls this without setting the flag. The
        // flag stops GenerateBubble.
        if(!isGameFinish)
        {
            isGameFinish = true;
        }

        // Win threshold: a score of 99 loses and 100 wins.
        if(score < 100)
        {
            isWin = false;
        }
        else
        {
            isWin = true;
        }

        UIController.ControllButtonDisabled();
        UIController.isGameFinish = true;
        bubblePool.ClearAllOfBubbles();

        // The payout uses the full score whether or not the player won. Example: multiplier 2 and
        // score 40 add 80 gold.
        int finallyReward = multipleValue * score;
        PlayerPrefsManager.Gold += finallyReward;

        playerController.WinAnimationChange(isWin);

        //刷新结算界面
        UIController.GameFinish(finallyReward);

        // The result panel waits for this coroutine, which waits until the character's end
        // animation has finished.
        StartCoroutine(GameFinishAnimationDone());

        MonoSingleton<AudioManager>.Instance.SetBgm(null);
        if(isWin)
        {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect("MiniGameFinish");
        }
        else
        {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect("GameLose");
        }
        
    }

    /// <summary>
    /// 判断角色动画结束后显示结算界面
    /// </summary>
    /// <returns></returns>
    IEnumerator GameFinishAnimationDone()
    {
        bool isLoop = true;
        // One WaitForSeconds instance is reused across loop iterations. Checks happen every 0.1 s.
        WaitForSeconds waitTime = new WaitForSeconds(0.1f);
        while(isLoop)
        {
            yield return waitTime;
            if(playerController.IsWinAnimationDone )
            {
                isLoop = false;
            }
        }

        // The full-screen ad is shown only when the player is not ads-free and an ad is ready. The
        // mini panel is shown in both branches.
        if (!Platform.IsAdsFree() && Platform.IsFullScreenSmallReady())
        {
            Platform.ShowFullScreenSmall();
            Platform.onFullSCreenExitClosed = null;
            UIController.gameFinishUI.MiniPanelShow(true);
        }
        else
        {
            UIController.gameFinishUI.MiniPanelShow(true);
        }
        
    }

    #endregion
    #region 辅助功能

    /// <summary>
    /// 产生角色并初始化其摄像机
    /// </summary>
    private void GeneratePlayerAndSetCamera()
    {
        // The player is placed at the born point and turned 90 degrees about Y.
        GameObject player = Instantiate(ResourcesManager.LoadPrefab("Player_HitBubble")) as GameObject;
        player.transform.position = playerBornPoint;
        player.transform.localEulerAngles = Vector3.up * 90f;

        playerController = player.GetComponent<HitBubblePlayerController>();

        //添加动作事件
        UIController.E_MoveBack += playerController.MoveBackMethod;
        UIController.E_MoveFoward += playerController.MoveFowardMethod;
        UIController.E_Attack += playerController.AttackMethod;
        //初始化摄像机
        cameraController.InitiatePattern_0_Data(player.transform);
        cameraController.SetCameraPattern(0, null);
    }

    /// <summary>
    /// 初始化对象池
    /// </summary>
    private void SetBubblePool()
    {
        bubblePool = new BubbleObjectPool();
        bubblePool.InitiateData(bubbleParent, playerController, this);
        Singleton<PoolManager>.Instance.bubblePool = bubblePool;
    }


    /// <summary>
    /// 产生泡泡
    /// </summary>
    private void GenerateBubble()
    {
        // The spawn timer only advances between the start animation and the finish.
        if(isGameStart &&!isGameFinish)
        {
            curTime += Time.deltaTime;
            if(curTime >= GenerateDeltaTime)
            {
                BubbleController bubble = bubblePool.CreateGameObject();
                bubble.BubbleShow(this.bornPosition);
                // Resetting to 0 drops any overshoot. Example: with interval 1.0, a frame reaching
                // 1.02 spawns a bubble and the timer restarts at 0, not 0.02.
                curTime = 0;
            }
        }
    }
   

    #endregion

    #region 初始化
    /// <summary>
    /// 根据传递来的 游戏难度 获得相应参数
    /// </summary>
    private void Start()
    {
        // Order matters. InitiateData sets UIController, which GeneratePlayerAndSetCamera
        // subscribes to. SetBubblePool needs playerController. SetCSVData primes the spawn timer.
        InitiateData();
        InitiateGame();
        GeneratePlayerAndSetCamera();
        SetBubblePool();
        SetCSVData();

        MonoSingleton<AudioManager>.Instance.SetBgm("BGM_MiniGame");
    }

    private void Update()
    {
        GenerateBubble();
    }

    private void SetCSVData()
    {
        Dictionary<int, CSV_BubbleGame> csvData = CSVManager.Instance.CSV_BubbleGameDic;
        // CSV keys 1 to 3 hold spawn intervals and keys 4 to 6 hold gold multipliers for Easy,
        // Normal and Hard. Any other mode leaves both values unchanged.
        switch (GameData.MiniGameMode)
        {
            case MiniGameMode.Easy:
                GenerateDeltaTime = csvData[1].Parameter1;
                multipleValue = (int)csvData[4].Parameter1;
                break;
            case MiniGameMode.Normal:
                GenerateDeltaTime = csvData[2].Parameter1;
                multipleValue = (int)csvData[5].Parameter1;
                break;
            case MiniGameMode.Hard:
                GenerateDeltaTime = csvData[3].Parameter1;
                multipleValue =(int)csvData[6].Parameter1;
                break;
            default:
                break;
        }
        // Presetting the timer to the interval makes the first bubble appear on the first frame
        // after the game starts.
        curTime = GenerateDeltaTime;
    }

    private void InitiateData()
    {
        UIController = GetComponent<HitBubblesUIController>();
        // Transform.Find with a plain name looks only at direct children of others.
        playerBornPoint = others.Find("PlayerBornPoint").position;
        cameraController = Camera.main.GetComponent<CameraController>();

        for (int i = 0; i < bornPosition.Length;i++ )
        {
            bornPosition[i] = others.Find("Tube_" + (i+1)).position;
        }

        // An early-finish request is ignored until the start animation has completed.
        UIController.E_GameFinishEarlier += () =>
        {
            if (isGameStart)
            {
                GameFinish();
            }
        };
    }

    private void InitiateGame()
    {
        // Invoke calls the method by name, so renaming InitiateGameStartIndex stops the game from
        // starting.
        Invoke("InitiateGameStartIndex",0.5f);
    } 
    #endregion
}
