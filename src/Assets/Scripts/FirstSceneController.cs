/*
 * Once Platform.GetTimeLeft drops below zero, loads the main menu scene asynchronously a single
 * time, waiting five seconds and then for the load before hiding the platform's fake loading
 * screen.
 */
using UnityEngine;
using System.Collections;

public class FirstSceneController : MonoBehaviour {
    AsyncOperation async;
    bool isGetReady;

    void Update() {
        if (!isGetReady && Platform.GetTimeLeft() < 0) {
            isGetReady = true;
            StartCoroutine(LoadSceneAsync(SceneName.MainMenuScene));
        }
    }

    IEnumerator LoadSceneAsync(string name) {
        async = Application.LoadLevelAsync(name);
        Debug.Log("异步载入开始");
        yield return new WaitForSeconds(5);
        Debug.Log("等待5秒");
        yield return async;
        Debug.Log("异步载入结束");
        Platform.HideFakeLoading();
    }
}
