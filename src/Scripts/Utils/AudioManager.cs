/*
 * Plays all game audio from five AudioSources added to one persistent object. Two looping sources
 * carry music and crowd noise; three one-shot sources carry general effects, the player and the
 * enemy. Clips are loaded on first use and cached by name until ClearAudioClip empties the cache.
 * Muting applies to every source together, and StopAllEffect also cancels delayed effects still
 * waiting in coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 声音管理：背景音乐、赛前观众的嘈杂声、角色和界面的音效
/// 放在初始场景中，跨场景保留
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    #region 声音资源名
    private const string NoisyBgm = "BGM_Noisy";     //赛前观众的嘈杂声
    private const string MoveBig = "MoveBig";        //大步移动
    private const string MoveSmall = "MoveSmall";    //小步移动
    private const string Attack = "Attack";          //出剑
    #endregion

    /// <summary>
    /// 当前播放的背景音乐(没有则为null)
    /// </summary>
    public AudioClip curBgm;

    private AudioSource bgmSource;
    private AudioSource noisySource;
    private AudioSource effectSource;
    private AudioSource playerSource;
    private AudioSource enemySource;
    /// <summary>
    /// Every source made by AddSource is listed here so Mute can reach all of them.
    /// </summary>
    private List<AudioSource> allSources = new List<AudioSource>();

    //已加载的声音文件
    private Dictionary<string, AudioClip> clipDic = new Dictionary<string, AudioClip>();

    private bool mute;
    /// <summary>
    /// 静音(跟随PlayerPrefsManager.openBgm)
    /// </summary>
    public bool Mute
    {
        get { return mute; }
        // Setting the property, not the field, is what mutes the sources; the field alone only
        // records the state.
        set
        {
            mute = value;
            for (int i = 0; i < allSources.Count; i++)
            {
                allSources[i].mute = value;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (Instance != this) return;

        DontDestroyOnLoad(gameObject);

        // The sources are created before Mute is set, so the saved setting reaches all five.
        bgmSource = AddSource(true);
        noisySource = AddSource(true);
        effectSource = AddSource(false);
        playerSource = AddSource(false);
        enemySource = AddSource(false);

        // Mute is the inverse of the saved music switch, so openBgm false starts the game muted.
        Mute = !PlayerPrefsManager.openBgm;
    }

    #region 背景音乐
    /// <summary>
    /// 更换背景音乐，null则停止背景音乐
    /// </summary>
    /// <param name="bgmName">声音文件名(见AudioName)</param>
    public void SetBgm(string bgmName)
    {
        // The old music stops first, so even a null name leaves silence.
        bgmSource.Stop();
        if (bgmName == null)
        {
            curBgm = null;
            bgmSource.clip = null;
            return;
        }
        curBgm = GetClip(bgmName);
        bgmSource.clip = curBgm;
        bgmSource.Play();
    }

    /// <summary>
    /// 比赛开始前观众的嘈杂声
    /// </summary>
    public void PlayNoisyBgm()
    {
        noisySource.clip = GetClip(NoisyBgm);
        noisySource.Play();
    }

    public void StopNoisyBgm()
    {
        noisySource.Stop();
    }
    #endregion

    #region 音效
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clipName">声音文件名</param>
    /// <param name="delayTime">延迟播放的时间</param>
    public void PlaySoundEffect(string clipName, float delayTime = 0f)
    {
        if (delayTime > 0f)
        {
            // A positive delay defers the play to a coroutine; zero or a negative delay plays at
            // once.
            StartCoroutine(DelayPlay(clipName, delayTime));
        }
        else
        {
            // PlayOneShot lets several effects overlap on the same source instead of replacing
            // each other.
            effectSource.PlayOneShot(GetClip(clipName));
        }
    }

    IEnumerator DelayPlay(string clipName, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        effectSource.PlayOneShot(GetClip(clipName));
    }

    //动画事件中调用：玩家的步伐和出剑
    public void PlayerMove(bool isBig)
    {
        // Player and enemy use separate sources, so their steps and attacks can overlap.
        playerSource.PlayOneShot(GetClip(isBig ? MoveBig : MoveSmall));
    }

    public void PlayerAttack()
    {
        playerSource.PlayOneShot(GetClip(Attack));
    }

    //动画事件中调用：对手的步伐和出剑
    public void EnemyMove(bool isBig)
    {
        enemySource.PlayOneShot(GetClip(isBig ? MoveBig : MoveSmall));
    }

    public void EnemyAttack()
    {
        enemySource.PlayOneShot(GetClip(Attack));
    }

    /// <summary>
    /// 停止所有音效(包括还没播放的延迟音效和观众的嘈杂声)
    /// </summary>
    public void StopAllEffect()
    {
        // StopAllCoroutines cancels delayed effects not yet played; music on bgmSource keeps
        // playing.
        StopAllCoroutines();
        effectSource.Stop();
        playerSource.Stop();
        enemySource.Stop();
        noisySource.Stop();
    }
    #endregion

    /// <summary>
    /// 切换场景时清除已加载的声音文件
    /// </summary>
    public void ClearAudioClip()
    {
        // After clearing, the next request for any name loads the clip again through
        // ResourcesManager.
        clipDic.Clear();
    }

    private AudioClip GetClip(string clipName)
    {
        AudioClip clip;
        if (!clipDic.TryGetValue(clipName, out clip))
        {
            clip = ResourcesManager.LoadAudioClip(clipName);
            // Loading happens once per name; later calls return the cached clip.
            clipDic.Add(clipName, clip);
        }
        return clip;
    }

    private AudioSource AddSource(bool isLoop)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        // Looping is fixed per source here, so whether a clip loops depends on which source plays
        // it.
        source.loop = isLoop;
        allSources.Add(source);
        return source;
    }
}
