/*
 * Keeps one manager alive across scenes. A duplicate instance returns early from Awake. On the
 * first launch, initial save data is written and flushed with PlayerPrefs.Save.
 */
using UnityEngine;

/// <summary>
/// 游戏总管理：放在初始场景中，跨场景保留
/// 第一次打开游戏时初始化存档，切换场景时保存存档
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    /// <summary>
    /// 战斗场景的主摄像机(由FightSceneController设置，上面挂有Judgment等)
    /// </summary>
    public Camera myCamera;

    protected override void Awake()
    {
        base.Awake();
        // Duplicate copies stop here, so only the first instance persists.
        if (Instance != this) return;

        DontDestroyOnLoad(gameObject);

        //第一次打开游戏，初始化存档
        if (!PlayerPrefsManager.hasInitiatePlayerPrefs)
        {
            PlayerPrefsManager.InitiatePlayerPrefsData();
            SaveData();
        }
    }

    /// <summary>
    /// 保存存档
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.Save();
    }
}
