using System.Collections;
using UnityEngine;
using MyNet;

/// <summary>
/// Sits on the Canvas beside AudioMgr. It makes the entity core once (statics outlive a scene
/// reload), loads the tables and sounds when the start screen asks, and shows the backdrop behind
/// an open panel.
/// </summary>
public class CanvasMgr : MonoBehaviour
{
    public static ICore g_pCore;

    private Transform m_BackGround;
    private float m_fLoadingTime = 1.0f;

    void Awake()
    {
        if (g_pCore == null)
        {
            g_pCore = new Core();
            Helper.SetGlobalEntity("Gui", Helper.CreateEntity<Gui>());
            SocketClient socketClient = (SocketClient)Helper.CreateEntity<SocketClient>();
            Helper.SetGlobalEntity("SocketClient", socketClient);
            socketClient.Connect();
        }
        Helper.GetGui().SetGuiObj(transform);
    }

    /// <summary>
    /// 加载开始界面需要的语言和声音
    /// </summary>
    public void StartToLoadLoading()
    {
        GlobalData.Instance.LoadLanguageFile();
        GlobalData.Instance.LoadMusic();
        GlobalData.Instance.LoadLoud();

        AudioMgr audioMgr = GetComponent<AudioMgr>();
        audioMgr.m_Music = GlobalData.Instance.m_Music;
        audioMgr.m_Loud = GlobalData.Instance.m_Loud;
        audioMgr.LoadAudioBegin();
        // MainBack is the music track: like the music switches, it plays only by m_Music.
        if (audioMgr.m_Music == 1)
        {
            audioMgr.RevertConstCurrentMusic();
        }

        transform.Find("Start").GetComponent<MainStart>().ShowStart();
    }

    /// <summary>
    /// 加载游戏需要的表和声音，再结束加载界面
    /// </summary>
    public void StartToLoadOthers()
    {
        GlobalData.Instance.LoadSettings();
        GlobalData.Instance.LoadRules();
        // LoadAllSanjian counts the cards LoadAllSuit read, so it comes second.
        GlobalData.Instance.LoadAllSuit();
        GlobalData.Instance.LoadAllSanjian();
        GlobalData.Instance.LoadLog();
        GlobalData.Instance.LoadLastWords();
        GlobalData.Instance.DetectionLoad();
        GetComponent<AudioMgr>().LoadAllAudios();

        StartCoroutine(EndLoading());
    }

    IEnumerator EndLoading()
    {
        // The loading screen stays up for a moment so its spinner is seen.
        yield return new WaitForSeconds(m_fLoadingTime);
        transform.Find("Loading").GetComponent<LoadingMgr>().SetProgress(1);
    }

    /// <summary>
    /// Shows the backdrop just under the panel, beside it, or hides it.
    /// </summary>
    public void SetBackGround(Transform panel, bool show)
    {
        if (m_BackGround == null)
        {
            m_BackGround = transform.Find("BackGround");
        }
        if (show)
        {
            m_BackGround.SetParent(panel.parent);
            m_BackGround.SetAsLastSibling();
            m_BackGround.SetSiblingIndex(panel.GetSiblingIndex());
        }
        m_BackGround.gameObject.SetActive(show);
    }
}
