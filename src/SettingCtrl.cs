/*
 * Drives the settings panel. Start loads the music and sound icons and copies the saved GlobalData
 * flags into both the icons and AudioMgr. The Press methods then toggle AudioMgr's flags, which
 * hold the live state, and persist the new value through GlobalData. Start must run before any
 * press, because the sprites and m_Music/m_Loud are only found there. PressExit reopens the
 * Start/Settings object and hides this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingCtrl : MonoBehaviour
{
    Transform m_Music;
    Transform m_Loud;

    Sprite m_MusicOver;
    Sprite m_MusicBlue;
    Sprite m_LoudOver;
    Sprite m_LoudBlue;

    Transform m_BCCN;
    Transform m_BCEN;

    CanvasMgr m_CanMgr;
    AudioMgr m_Audio;

    void Start()
    {
        m_BCCN = transform.Find("BCCN");
        m_BCEN = transform.Find("BCEN");
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional
           || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            m_BCCN.gameObject.SetActive(true);
            m_BCEN.gameObject.SetActive(false);
        }
        else
        {
            m_BCCN.gameObject.SetActive(true);
            m_BCEN.gameObject.SetActive(false);
        }

        m_CanMgr = transform.parent.GetComponent<CanvasMgr>();
        m_Audio = transform.parent.GetComponent<AudioMgr>();
        m_Music = transform.Find("Music");
        m_Loud = transform.Find("Loud");

        m_MusicBlue = Resources.Load("Textures/UI/Setting/MusicBlue", typeof(Sprite)) as Sprite;
        m_MusicOver = Resources.Load("Textures/UI/Setting/MusicOver", typeof(Sprite)) as Sprite;
        m_LoudBlue = Resources.Load("Textures/UI/Setting/LoudBlue", typeof(Sprite)) as Sprite;
        m_LoudOver = Resources.Load("Textures/UI/Setting/LoudOver", typeof(Sprite)) as Sprite;

        // A stored 1 means on and shows the Blue sprite. Any other value counts as off and shows
        // the Over sprite.
        if (GlobalData.Instance.m_Music == 1)
        {
            m_Music.GetComponent<Image>().sprite = m_MusicBlue;
            m_Audio.m_Music = 1;
        }
        else
        {
            m_Music.GetComponent<Image>().sprite = m_MusicOver;
            m_Audio.m_Music = 0;
        }
        if (GlobalData.Instance.m_Loud == 1)
        {
            m_Loud.GetComponent<Image>().sprite = m_LoudBlue;
            m_Audio.m_Loud = 1;
        }
        else
        {
            m_Loud.GetComponent<Image>().sprite = m_LoudOver;

            m_Audio.m_Loud = 0;
        }
    }

    public void PressMusic()
    {
        // The toggle reads AudioMgr's flag, not GlobalData. Music is stopped or resumed through
        // AudioMgr in the same step.
        if (m_Audio.m_Music == 1)
        {
            m_Music.GetComponent<Image>().sprite = m_MusicOver;
            m_Audio.m_Music = 0;
            m_Audio.StopConstCurrentMusic();

            GlobalData.Instance.SaveMusic(0);
        }
        else
        {
            m_Music.GetComponent<Image>().sprite = m_MusicBlue;
            m_Audio.m_Music = 1;
            m_Audio.RevertConstCurrentMusic();

            GlobalData.Instance.SaveMusic(1);
        }
    }

    public void PressLoud()
    {
        if(m_Audio==null)
        {
            m_Audio = transform.GetComponent<AudioMgr>();
        }
        // Only the flag and the icon change here. The stored value is written through SaveLoud in
        // both branches.
        if (m_Audio.m_Loud == 1)
        {
            m_Loud.GetComponent<Image>().sprite = m_LoudOver;

            m_Audio.m_Loud = 0;
            GlobalData.Instance.SaveLoud(0);
        }
        else
        {
            m_Loud.GetComponent<Image>().sprite = m_LoudBlue;

            m_Audio.m_Loud = 1;
            GlobalData.Instance.SaveLoud(m_Audio.m_Loud);
        }
    }
    Transform m_List;
    Transform m_Setts;
    public void PressExit()
    {
        if(m_List==null)
        {
            m_List = transform.parent.Find("Start/List");
        }
        // The Settings object is looked up once and cached. The UIChange sound plays after the
        // panel swap.
        if(m_Setts==null)
        {
            m_Setts = transform.parent.Find("Start/Settings");
        }
        m_Setts.gameObject.SetActive(true);
        gameObject.SetActive(false);

        m_Audio.PlayDynamicAudioByName(MusicType.UIChange);
    }
}
