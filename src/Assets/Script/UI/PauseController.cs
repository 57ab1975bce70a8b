/*
 * Builds and drives a pause panel: GetPauseObj instantiates it hidden under a UI root, and
 * PauseMethod shows it, raises E_Pause and registers a back-key action. The Continue button or
 * that back action hides the panel again and raises E_Continue. The panel itself does not touch
 * time scale; whoever subscribes to the two events does. Quit loads the main menu from the two
 * mini games and the guide scene, and the game menu from any other scene.
 */
using UnityEngine;

/// <summary>
/// 暂停面板(预设Pause_Panel)：暂停、继续游戏和退出比赛
/// 时间流速和按键由注册E_Pause/E_Continue的控制器处理
/// </summary>
public class PauseController : MonoBehaviour
{
    public event Void_NoneHandler E_Pause;
    public event Void_NoneHandler E_Continue;

    private GameObject continueButton;
    private GameObject quitButton;

    /// <summary>
    /// 生成暂停面板，默认隐藏
    /// </summary>
    /// <param name="UIParent">UI的根节点</param>
    /// <param name="depth">面板的深度(盖在游戏UI上)</param>
    /// <returns></returns>
    public static PauseController GetPauseObj(Transform UIParent, int depth)
    {
        GameObject obj = Instantiate(ResourcesManager.LoadPrefab("Pause_Panel")) as GameObject;
        obj.GetComponent<UIPanel>().depth = depth;
        // The object is deactivated after its depth is set, so the panel stays hidden until
        // PauseMethod reactivates it.
        obj.SetActiveRecursively(false);
        Transform objTransform = obj.transform;
        objTransform.parent = UIParent;
        objTransform.localScale = Vector3.one;
        objTransform.localPosition = Vector3.zero;
        return obj.GetComponent<PauseController>();
    }

    void Awake()
    {
        continueButton = transform.Find("Continue_Button").gameObject;
        quitButton = transform.Find("Quit_Button").gameObject;

        UIEventListener.Get(continueButton, true).onClick += ContinueMethod;
        UIEventListener.Get(quitButton, true).onClick += QuitMethod;
    }

    /// <summary>
    /// 暂停(暂停按钮点击，或返回键时传null)
    /// </summary>
    /// <param name="button"></param>
    public void PauseMethod(GameObject button)
    {
        gameObject.SetActiveRecursively(true);
        if (E_Pause != null) E_Pause();

        // The pushed action lets the back key resume by calling ContinueMethod with null.
        BackListener.PushBackMethod(() =>
        {
            ContinueMethod(null);
        });
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    /// <param name="button"></param>
    void ContinueMethod(GameObject button)
    {
        gameObject.SetActiveRecursively(false);
        if (E_Continue != null) E_Continue();

        // Only a button click removes the top back action pushed by PauseMethod; the back-key path
        // passes null and skips this removal.
        if (button != null)
            BackListener.RemoveTopMethod();
    }

    /// <summary>
    /// 退出比赛：小游戏和新手教学回主菜单，其余回选关界面
    /// </summary>
    /// <param name="button"></param>
    void QuitMethod(GameObject button)
    {
        if (Application.loadedLevelName == SceneName.HitBubblesGame || Application.loadedLevelName == SceneName.ReactionGame
            || Application.loadedLevelName == SceneName.GuideScene)
        {
            Singleton<SceneManager>.Instance.LoadScene(SceneName.MainMenuScene);
        }
        else
        {
            Singleton<SceneManager>.Instance.LoadScene(SceneName.GameMenuScene);
        }
    }
}
