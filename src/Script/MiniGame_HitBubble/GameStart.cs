/*
 * Shows a Ready sprite for one second, then a Go sprite for half a second, raises E_GameStart and
 * destroys its own panel, so each instance runs its countdown once. GenerateGameStart only creates
 * and places the panel; the countdown starts when _GameStart is called.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 小游戏开始前的准备倒计时(预设GameStart_Panel)：先显示Ready，再显示Go，然后游戏开始
/// </summary>
public class GameStart : MonoBehaviour
{
    /// <summary>
    /// 倒计时结束，游戏开始
    /// </summary>
    public event Void_NoneHandler E_GameStart;

    private float readyTime = 1f;//Ready显示的时间
    private float goTime = 0.5f;//Go显示的时间

    private GameObject readyObj;
    private GameObject goObj;

    /// <summary>
    /// 生成准备倒计时的面板
    /// </summary>
    /// <param name="UIRoot">UI的根节点</param>
    /// <returns></returns>
    public static GameStart GenerateGameStart(Transform UIRoot)
    {
        GameObject obj = Instantiate(ResourcesManager.LoadPrefab("GameStart_Panel")) as GameObject;
        Transform objTransform = obj.transform;
        objTransform.parent = UIRoot;
        objTransform.localScale = Vector3.one;
        objTransform.localPosition = Vector3.zero;
        return obj.GetComponent<GameStart>();
    }

    void Awake()
    {
        readyObj = transform.Find("Ready_Sprite").gameObject;
        goObj = transform.Find("Go_Sprite").gameObject;
        // Both sprites start hidden, so nothing shows before _GameStart.
        readyObj.SetActiveRecursively(false);
        goObj.SetActiveRecursively(false);
    }

    /// <summary>
    /// 开始倒计时
    /// </summary>
    public void _GameStart()
    {
        StartCoroutine(IE_GameStart());
    }

    IEnumerator IE_GameStart()
    {
        readyObj.SetActiveRecursively(true);
        // WaitForSeconds uses scaled time, so setting Time.timeScale to 0 holds the countdown.
        yield return new WaitForSeconds(readyTime);

        readyObj.SetActiveRecursively(false);
        goObj.SetActiveRecursively(true);
        yield return new WaitForSeconds(goTime);

        if (E_GameStart != null) E_GameStart();
        // Subscribers run before the panel is destroyed.
        Destroy(gameObject);
    }
}
