/*
 * Runs the loading screen. Start resets global state, saves game data, clears the object pool and
 * audio, frees unused assets and starts an async load of the scene named by
 * SceneManager.targetName. Meanwhile Update animates a filling circle.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneController : MonoBehaviour
{
    private AsyncOperation async;
    private UISprite circleSprite;

    private float curTime = 0;
    private float targetTime = 0.3f;

    /// <summary>
    /// The fill grows linearly from 0 to 1 over targetTime, then restarts at 0. Example: with 0.15
    /// s elapsed the fill is 0.15 / 0.3 = 0.5.
    /// </summary>
    private void CircleControll()
    {
        if(curTime > targetTime)
        {
            curTime = targetTime;
            circleSprite.fillAmount = 1;
            curTime = 0;
        }
        else
        {
            circleSprite.fillAmount = curTime / targetTime;
            curTime += Time.deltaTime;
        }
    }

    void Start()
    {
        BackListener.ChangeBaseBack(null);
		Platform.HideFeatureView();
        // Forced to 1 so that Time.deltaTime, which drives the circle, is not zero if an earlier
        // scene froze time.
        Time.timeScale = 1f;
        StopAllCoroutines();
        circleSprite = transform.Find("Circle_Sprite").GetComponent<UISprite>();
        CleanMemory(); //内存清理
        MonoSingleton<GameManager>.Instance.SaveData();
        Singleton<PoolManager>.Instance.ClearPool();

        MonoSingleton<AudioManager>.Instance.ClearAudioClip();
        StartCoroutine(LoadSceneAsync(Singleton<SceneManager>.Instance.targetName));
        MonoSingleton<AudioManager>.Instance.StopAllEffect();
    }

   void Update()
    {
        CircleControll();
    }

    IEnumerator LoadSceneAsync(string name)
    {
        async = Application.LoadLevelAsync(name);
        yield return async;
    }

    /// <summary>
    /// Ends by unloading assets that nothing references any more and forcing a garbage collection.
    /// </summary>
    private void CleanMemory()
    {
        Object[] gameObj = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        for (int i = 0; i < gameObj.Length; i++)
            gameObj[i] = null;

        Object[] materialObj = Resources.FindObjectsOfTypeAll(typeof(Material));
        for (int i = 0; i < materialObj.Length; i++)
            materialObj[i] = null;

        Object[] texturesObj = Resources.FindObjectsOfTypeAll(typeof(Texture));
        for (int i = 0; i < texturesObj.Length; i++)
            texturesObj[i] = null;

        Object[] audioClipesObj = Resources.FindObjectsOfTypeAll(typeof(AudioClip));
        for (int i = 0; i < audioClipesObj.Length; i++)
            audioClipesObj[i] = null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
