/*
 * Drives the title screen. Awake caps the frame rate, and Start picks one of two backgrounds at
 * random and tells CanvasMgr to begin loading. Start also reads the saved best score and starts
 * two coroutines that instantiate the callback and danmu prefabs a frame later. Update blinks the
 * start image by toggling its alpha. ShowStart enables the language's start button.
 * ChangeToLoading, which needs that button, switches to the Loading object. ShowLeaderboard relies
 * on the callback UI created by LoadCallback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainStart : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 60;
    }
    SettingCtrl m_SettingCtrl;

    Button m_StartBtn;

    CanvasMgr m_CanvasMgr;
    AudioMgr m_AudioMgr;
    Transform m_BackCN;
    Transform m_BackEN;

    Transform m_StartCN;
    Transform m_StartEN;

    const string m_LeaderboardID = "YOUR_LEADERBOARD_ID";//正式
    int m_BestScore;

    Image m_Color;
    /// <summary>
    /// Phase lengths in seconds for the blink in Update. m_StartWhite is how long the image stays
    /// visible, and m_StartBlack how long it stays hidden.
    /// </summary>
    float m_StartWhite=0.6f;
    float m_StartBlack=0.4f;
    float m_ColorTimeWhite;
    float m_ColorTimeBlack;
    bool m_Changed = true;

    // Use this for initialization
    void Start()
    {
        m_CallbackPref = Resources.Load("Members/CallbackUI", typeof(Transform)) as Transform;
        m_DanmuPref = Resources.Load("Members/LastWordsParent", typeof(Transform)) as Transform;

        // m_Ran selects the background: 1 means Background01 and any other value means
        // Background02. All title and start children are found under the chosen background.
        m_Ran = GlobalData.Instance.GetRanInt(1, 3);  
        if (m_Ran == 1)
        {
            m_Background = transform.Find("Background01");
        }
        else
        {
            m_Background = transform.Find("Background02");
        }
        m_Background.gameObject.SetActive(true);
        m_BackCN = m_Background.transform.Find("TitleCN");
        m_BackEN = m_Background.transform.Find("TitleEN");
        m_StartCN = m_Background.transform.Find("StartCN");
        m_StartEN = m_Background.transform.Find("StartEN");

        m_CanvasMgr = transform.parent.GetComponent<CanvasMgr>();
        // Loading starts as soon as the title screen starts, not when the start button is pressed.
        m_CanvasMgr.StartToLoadLoading();
        m_AudioMgr = transform.parent.GetComponent<AudioMgr>();
        
        if(Application.systemLanguage == SystemLanguage.Chinese|| Application.systemLanguage == SystemLanguage.ChineseTraditional
            || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            m_BackEN.gameObject.SetActive(false);
            m_BackCN.gameObject.SetActive(true);

            m_StartCN.gameObject.SetActive(true);
            m_StartEN.gameObject.SetActive(false);
            m_Color = m_StartCN.GetComponent<Image>();
        }
        else
        {
            m_BackEN.gameObject.SetActive(false);
            m_BackCN.gameObject.SetActive(true);

            m_StartCN.gameObject.SetActive(true);
            m_StartEN.gameObject.SetActive(false);
            m_Color = m_StartCN.GetComponent<Image>();
        }
        
        if (PlayerPrefs.HasKey("BestScore"))
        {
            m_BestScore = PlayerPrefs.GetInt("BestScore");
        }
        if(m_CallbackUI==null)
        {
            StartCoroutine("LoadCallback");
        }
        if(m_DanmuMgr==null)
        {
            StartCoroutine("LoadDanmu");
        }
    }
    private void Update()
    {
        // The image starts hidden. After more than 0.4 s the alpha goes to 1, and after more than
        // 0.6 s visible it goes back to 0. Each timer is reset when it fires.
        if (m_Changed)
        {
            m_ColorTimeBlack += Time.deltaTime;
            if (m_ColorTimeBlack > m_StartBlack)
            {
                m_Color.color = new Color(1, 1, 1, 1);
                m_ColorTimeBlack = 0;
                m_Changed = false;
            }
        }
        else
        {
            m_ColorTimeWhite += Time.deltaTime;
            if (m_ColorTimeWhite > m_StartWhite)
            {
                m_Color.color = new Color(1, 1, 1, 0);
                m_ColorTimeWhite = 0;
                m_Changed = true;
            }
        }
    }

    Transform m_CallbackUI;
    Transform m_DanmuMgr;
    public void ShowLeaderboard()
    {
        // m_CallbackUI must already exist, so this depends on LoadCallback having run. The panel
        // is hidden again only when the report succeeds.
        m_CallbackUI.gameObject.SetActive(true);
        // The best score is read again here because it may have been saved after Start.
        if (PlayerPrefs.HasKey("BestScore"))
        {
            m_BestScore = PlayerPrefs.GetInt("BestScore");
        }
        Social.ReportScore(m_BestScore, m_LeaderboardID, (bool reportSucc) => {
            if (reportSucc)
            {
                Social.ShowLeaderboardUI();
                m_CallbackUI.gameObject.SetActive(false);
            }
            else
            {
                //提交失败  
            }
        });
    }

    public void ShowStart()
    {
        if(GlobalData.Instance.g_Language == 1)
        {
            // g_Language 1 uses the CN button and any other value the EN one. ChangeToLoading uses
            // this cached button, so this must run first.
            m_StartBtn = m_StartCN.GetComponent<Button>();
        }
        else
        {
            m_StartBtn = m_StartEN.GetComponent<Button>();
        }
        m_StartBtn.enabled = true;
    }

    public void ChangeToLoading()
    {
        m_AudioMgr.PlayDynamicAudioByName(MusicType.ButtonUp);

        Transform loadingTran = transform.parent.Find("Loading");
        // Nothing happens unless a sibling named Loading exists.
        if (loadingTran != null)
        {
            transform.parent.Find("Loading").gameObject.SetActive(true);
            m_StartBtn.enabled = false;
            gameObject.SetActive(false);

            // The title object is deactivated before StartToLoadOthers is called.
            m_CanvasMgr.StartToLoadOthers();
        }
    }

    Transform m_CallbackPref;
    Transform m_DanmuPref;
    int m_Ran;
    Transform m_Background;

    IEnumerator LoadCallback()
    {
        // Yields once, so instantiation happens on a later frame rather than inside Start.
        yield return 0;
        m_CallbackUI = Instantiate(m_CallbackPref);
        m_CallbackUI.name = m_CallbackPref.name;//去除副本的名字
        m_CallbackUI.SetParent(transform.parent);
        m_CallbackUI.localScale = Vector3.one;
        m_CallbackUI.localPosition = Vector3.zero;
        // Anchors from (0,0) to (1,1) stretch the panel over its parent.
        m_CallbackUI.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
        m_CallbackUI.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
    }

    IEnumerator LoadDanmu()
    {
        yield return 0;
        m_DanmuMgr = Instantiate(m_DanmuPref);
        m_DanmuMgr.name = m_DanmuPref.name;//去除副本的名字
        m_DanmuMgr.SetParent(transform.parent);
        m_DanmuMgr.localScale = Vector3.one;
        // The danmu parent is anchored at the top centre and offset 213 units down.
        m_DanmuMgr.localPosition = new Vector2(0, -213);
        m_DanmuMgr.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
        m_DanmuMgr.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
    }
}
