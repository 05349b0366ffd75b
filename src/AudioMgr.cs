/*
 * Loads sound clips from Resources under "Audios/" keyed by MusicType, gives each loaded type its
 * own AudioSource on this GameObject, and plays or stops them behind the m_Music and m_Loud
 * switches. LoadAudioBegin starts the countdown coroutine and loads the three UI and background
 * sounds, and LoadAllAudios loads the rest. Every playback call finds its source through
 * m_ConstSourceMap or m_AllClipMap, so a type that was never loaded is skipped rather than played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The sounds AudioMgr loads; each name is also the clip's path under Audios/.
/// </summary>
public enum MusicType
{
    BaJi,
    Liu,
    Slash,
    Warning,
    Puteng01,
    Puteng02,
    Puteng03,
    Pia,
    a0,
    Wa,
    Pack,
    GameOver,
    Tear,
    ButtonUp,
    MainBack,
    UIChange
}


public class AudioMgr : MonoBehaviour
{
    /// <summary>
    /// Clip cache. Having a key here is what makes LoadAudioByName and PreLoadAudioByName return
    /// early, so each clip is loaded once.
    /// </summary>
    private Dictionary<MusicType, AudioClip> m_AllClipMap = new Dictionary<MusicType, AudioClip>();
    /// <summary>
    /// One AudioSource per type, added by LoadAudioByName. Every play, stop and status call goes
    /// through this map.
    /// </summary>
    private Dictionary<MusicType, AudioSource> m_ConstSourceMap = new Dictionary<MusicType, AudioSource>();
    private List<AudioSource> m_DyReSourceList = new List<AudioSource>();
    /// <summary>
    /// Maps a source to its remaining seconds. DynamicEffectTime counts the value down and moves
    /// the source into m_DyReSourceList once it reaches zero.
    /// </summary>
    private Dictionary<AudioSource,float> m_DyUsingSourceMap = new Dictionary<AudioSource, float>();
    private string m_AudioPath ="Audios/";
    /// <summary>
    /// Used both as the coroutine's wait and as the amount subtracted from each countdown per tick,
    /// so the countdowns follow real time in 0.1 s steps.
    /// </summary>
    private float fCorouTime = 0.1f;
    /// <summary>
    /// 1 lets PlayConstMusicOnce and RevertConstCurrentMusic play; any other value suppresses them.
    /// </summary>
    [HideInInspector]
    public int m_Music = 1;
    /// <summary>
    /// 1 lets PlayConstMusicLoop and PlayDynamicAudioByName play; any other value suppresses them.
    /// </summary>
    [HideInInspector]
    public int m_Loud = 1;
    /// <summary>
    /// 播放固定音乐
    /// </summary>
    public void PlayConstMusicLoop(MusicType EnumType)
    {
        // Loop is set before Play, so the clip repeats until StopConstMusic or
        // StopConstCurrentMusic stops it.
        if (m_Loud == 1 && m_ConstSourceMap.ContainsKey(EnumType))
        {
            m_ConstSourceMap[EnumType].loop = true;
            m_ConstSourceMap[EnumType].Play();
        }
    }
    /// <summary>
    /// 停止播放固定音乐
    /// </summary>
    public void StopConstMusic(MusicType EnumType)
    {
        if (m_ConstSourceMap.ContainsKey(EnumType))
        {
            // Clearing loop matters because PlayDynamicAudioByName never sets it, so it would
            // otherwise replay this source as a loop.
            m_ConstSourceMap[EnumType].loop = false;
            m_ConstSourceMap[EnumType].Stop();
        }
    }

    /// <summary>
    /// 是否播放完成
    /// </summary>
    public bool DetectionAudio(MusicType EnumType)
    {
        // Returns true only for a loaded source that is silent. An unloaded type returns false,
        // the same answer as a source that is still playing.
        if (m_ConstSourceMap.ContainsKey(EnumType))
        {
            if (m_ConstSourceMap[EnumType].isPlaying)
            {
                return false;
            }
            else return true;
        }
        return false;
    }

    public void LoadAllAudios()
    {
        LoadAudioByName(MusicType.BaJi);
        LoadAudioByName(MusicType.Liu);
        LoadAudioByName(MusicType.Slash);
        LoadAudioByName(MusicType.Warning);
        LoadAudioByName(MusicType.Puteng01);
        LoadAudioByName(MusicType.Puteng02);
        LoadAudioByName(MusicType.Puteng03);
        LoadAudioByName(MusicType.Pia);
        LoadAudioByName(MusicType.a0);
        LoadAudioByName(MusicType.Wa);
        LoadAudioByName(MusicType.Pack);
        LoadAudioByName(MusicType.GameOver);
        LoadAudioByName(MusicType.Tear);
    }

    public void LoadAudioBegin()
    {
        // The coroutine is started by name and its loop never exits, so it keeps ticking while
        // this component runs.
        StartCoroutine("DynamicEffectTime");
        LoadAudioByName(MusicType.ButtonUp);
        LoadAudioByName(MusicType.MainBack);
        LoadAudioByName(MusicType.UIChange);
    }

    IEnumerator DynamicEffectTime()
    {
        while (true)
        {
            for (int i = 0; i < m_DyUsingSourceMap.Count; i++)
            {
                // A source entered with 0.25 goes to 0.15, then 0.05, then -0.05, so it is
                // released on the third tick.
                float fTime = m_DyUsingSourceMap.ElementAt(i).Value - fCorouTime;
                AudioSource temp = m_DyUsingSourceMap.ElementAt(i).Key;
                if (fTime <= 0)
                {
                    m_DyReSourceList.Add(temp);
                    // Removing shifts later entries down, so the same index is read again.
                    m_DyUsingSourceMap.Remove(temp);
                    i--;
                }
                else
                {
                    m_DyUsingSourceMap[temp] = fTime;
                }
            }
            yield return new WaitForSeconds(fCorouTime);
        }
    }

    public void StopConstCurrentMusic()
    {
        // Only stops playback and leaves loop untouched; RevertConstCurrentMusic restarts it.
        if (m_ConstSourceMap.ContainsKey(MusicType.MainBack))
        {
            m_ConstSourceMap[MusicType.MainBack].Stop();
        }
    }

    public void RevertConstCurrentMusic()
    {
        // MainBack is the music track, so it restarts only while m_Music is on.
        if (m_Music == 1 && m_ConstSourceMap.ContainsKey(MusicType.MainBack))
        {
            m_ConstSourceMap[MusicType.MainBack].Play();
            m_ConstSourceMap[MusicType.MainBack].loop = true;
        }
    }

    /// <summary>
    /// Clears loop so the clip plays a single time. This is gated on m_Music, not on m_Loud.
    /// </summary>
    public void PlayConstMusicOnce(MusicType EnumType)
    {
        if (m_Music == 1 && m_AllClipMap.ContainsKey(EnumType))
        {
            m_ConstSourceMap[EnumType].loop = false;
            m_ConstSourceMap[EnumType].Play();
        }
    }
    /// <summary>
    /// 加载某个音频
    /// </summary>
    public void LoadAudioByName(MusicType EnumType)
    {
        // Without this return, every repeated call would add another AudioSource component for the
        // same type.
        if (m_AllClipMap.ContainsKey(EnumType))
        {
            return;
        }

        // Resources.Load gives null for a missing asset. The key is still recorded below, so that
        // type is not retried and plays nothing.
        AudioClip audioClip = Resources.Load(m_AudioPath + EnumType.ToString()) as AudioClip;

        m_AllClipMap[EnumType] = audioClip;
        AudioSource temp = gameObject.AddComponent<AudioSource>();
        temp.playOnAwake = false;
        m_ConstSourceMap[EnumType] = temp;
        temp.clip = audioClip;
    }

    /// <summary>
    /// 加载某个音频
    /// </summary>
    private void PreLoadAudioByName(MusicType EnumType)
    {
        if (m_AllClipMap.ContainsKey(EnumType))
        {
            return;
        }
        // Caches the clip only; no AudioSource is created.
        AudioClip audioClip = Resources.Load(m_AudioPath + EnumType.ToString()) as AudioClip;
        m_AllClipMap[EnumType] = audioClip;
    }

    public void PlayDynamicAudioByName(MusicType EnumType)
    {
        if (m_Loud == 1 && m_ConstSourceMap.ContainsKey(EnumType))
        {
            // Plays with whatever loop flag the source last had.
            m_ConstSourceMap[EnumType].Play();
        }
    }

    private void UnloadAudioByName(MusicType EnumType)
    {
        if (m_AllClipMap.ContainsKey(EnumType))
        {
            AudioClip audioClip = m_AllClipMap[EnumType];
            // UnloadAudioData frees the clip's sample data. Removing the key lets a later load
            // call fetch the clip again.
            audioClip.UnloadAudioData();
            audioClip = null;
            m_AllClipMap.Remove(EnumType);
        }
    }



}
