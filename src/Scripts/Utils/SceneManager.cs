/*
 * Changes scenes by loading the loading scene and recording targetName, and runs
 * PlayerPrefsManager's daily reset on each change.
 */
using UnityEngine;

/// <summary>
/// 场景管理类，用于加载场景
/// </summary>
public class SceneManager:Singleton<SceneManager>
{

    private UISlider progressSlider;

    public string targetName;
    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="name">要加载场景的名称</param>
    public void LoadScene(string name)
    {
                GoToLoadingScene();

        this.targetName = name;
        Singleton<MVC_MainController>.Instance.ClearMVCInfo();
        int spendDays = PlayerPrefsManager.DaysSpend;
        int realDays = PlayerPrefsManager.HowManyDaysSpend();
        // DaysSpend is stored before the reset, so the reset runs once per day.
        if (realDays > spendDays)
        {
            PlayerPrefsManager.DaysSpend = realDays;
            PlayerPrefsManager.UpdateNextDayTask();
        }
    }
    
    /// <summary>
    /// 去读取场景
    /// </summary>
    private void GoToLoadingScene()
    {
        Application.LoadLevel(SceneName.LoadingScene);
    }

}
