using UnityEngine;

/// <summary>
/// Paths are relative to a Resources folder; LoadPrefab("Player") loads "Prefabs/Player". A missing
/// asset or one of the wrong type gives null.
/// </summary>
public static class ResourcesManager
{
    private const string prefabsPath = "Prefabs/";
    private const string audioClipsPath = "AudioClips/";
    private const string materialPath = "Materials/";
    private const string texturePath = "Texture/";//图片路径

    /// <summary>
    /// 加载预设对象
    /// </summary>
    /// <param name="prefabName">预设名称</param>
    /// <returns></returns>
    public static GameObject LoadPrefab(string prefabName)
    {
        // Returns the asset itself; callers must Instantiate it to get a scene object.
        return Resources.Load(prefabsPath + prefabName) as GameObject;
    }

    /// <summary>
    /// 加载声音文件
    /// </summary>
    /// <param name="ClipName">声音文件名称</param>
    /// <returns></returns>
    public static AudioClip LoadAudioClip(string ClipName)
    {
        return Resources.Load(audioClipsPath + ClipName) as AudioClip;
    }

    /// <summary>
    /// 加载材质
    /// </summary>
    /// <param name="MaterialName">材质名称</param>
    /// <returns></returns>
    public static Material LoadMaterial(string MaterialName)
    {
        return Resources.Load(materialPath + MaterialName) as Material;
    }

    /// <summary>
    /// 加载模型贴图资源
    /// </summary>
    /// <param name="TextureName">贴图名称</param>
    /// <returns></returns>
    public static Texture LoadTexture(string TextureName)
    {
        return Resources.Load(texturePath + TextureName) as Texture;
    }
}
