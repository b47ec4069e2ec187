/*
 * Plays music and sound effects through two AudioSources on one object, created on first use;
 * index 0 loops music and index 1 plays effects.
 */
using UnityEngine;

/// <summary>
/// BGM and SE players on one object kept across scenes, made again if it was destroyed.
/// </summary>
public static class Sound
{
    public enum eType { Bgm, Se }

    static GameObject obj;
    static AudioSource[] src;
    /// <summary>
    /// Volumes live here, outside the object, so a recreated object gets the last values set.
    /// </summary>
    static float[] volume = { 1f, 1f };

    static AudioSource Source(eType type)
    {
        if (obj == null)
        {
            obj = new GameObject("Sound");
            Object.DontDestroyOnLoad(obj);
            src = new AudioSource[] { obj.AddComponent<AudioSource>(), obj.AddComponent<AudioSource>() };
            src[0].loop = true;
            for (int i = 0; i < 2; i++) src[i].volume = volume[i];
        }
        return src[(int)type];
    }

    // 同じ曲なら鳴らし続ける
    public static void PlayBgm(string name)
    {
        AudioSource s = Source(eType.Bgm);
        // Clip names are asset names, so the name passed must match the file under Sounds/Bgm.
        if (s.isPlaying && s.clip != null && s.clip.name == name) return;
        s.clip = Resources.Load<AudioClip>("Sounds/Bgm/" + name);
        s.Play();
    }

    public static void PlaySe(string name)
    {
        // PlayOneShot lets effects overlap without replacing each other.
        Source(eType.Se).PlayOneShot(Resources.Load<AudioClip>("Sounds/Se/" + name));
    }

    public static void SetVolume(eType type, float value)
    {
        volume[(int)type] = value;
        Source(type).volume = value;
    }
}
