using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Canvas child "Confirm": a short tip ("Tip") and a dialog ("Dialog") with Yes/No or OK
/// buttons. Each Show activates it, whether or not the caller has (LayoutCtrl.ShowExcConfirm does).
/// </summary>
public class Confirm : MonoBehaviour
{
    public delegate void ConfirmDelegate();

    /// <summary>
    /// Set by a dialog button; LayoutCtrl skips the touch that pressed it and clears the flag.
    /// </summary>
    [HideInInspector]
    public bool m_Pressed = false;

    private Transform m_Tip;
    private Text m_TipText;
    private Transform m_Dialog;
    private Text m_DialogText;
    private Transform m_Yes;
    private Transform m_No;
    private Transform m_OK;
    private ConfirmDelegate m_OnSure;

    // Tips are shown while the game is paused too (timeScale 0), so the tip counts frames at a
    // fixed 1/60 s instead of scaled time.
    private const float m_fTipShowTime = 1.5f;
    private const float m_fFrameTime = 1.0f / 60;
    private float m_fTipTimer;

    void Awake()
    {
        m_Tip = transform.Find("Tip");
        m_TipText = m_Tip.Find("Text").GetComponent<Text>();
        m_Dialog = transform.Find("Dialog");
        m_DialogText = m_Dialog.Find("Text").GetComponent<Text>();
        m_Yes = m_Dialog.Find("Yes");
        m_No = m_Dialog.Find("No");
        m_OK = m_Dialog.Find("OK");
        m_Tip.gameObject.SetActive(false);
        m_Dialog.gameObject.SetActive(false);
    }

    void Update()
    {
        if (m_fTipTimer > 0)
        {
            m_fTipTimer -= m_fFrameTime;
            if (m_fTipTimer <= 0)
            {
                m_Tip.gameObject.SetActive(false);
                HideIfEmpty();
            }
        }
    }

    /// <summary>
    /// 显示提示，文字已翻译
    /// </summary>
    public void ShowTip(string text)
    {
        gameObject.SetActive(true);
        m_TipText.text = text;
        m_Tip.gameObject.SetActive(true);
        m_fTipTimer = m_fTipShowTime;
    }

    /// <summary>
    /// 是否对话框，key 在这里翻译；bShowNo 为是否显示 No 按钮
    /// </summary>
    public void ShowConfirm(string key, ConfirmDelegate onYes, bool bShowNo)
    {
        gameObject.SetActive(true);
        m_DialogText.text = GlobalData.Instance.GetLanContent(key);
        m_OnSure = onYes;
        m_Yes.gameObject.SetActive(true);
        m_No.gameObject.SetActive(bShowNo);
        m_OK.gameObject.SetActive(false);
        m_Dialog.gameObject.SetActive(true);
    }

    /// <summary>
    /// 只有 OK 按钮的对话框，文字已翻译
    /// </summary>
    public void SureConfirm(string text, ConfirmDelegate onOk)
    {
        gameObject.SetActive(true);
        m_DialogText.text = text;
        m_OnSure = onOk;
        m_Yes.gameObject.SetActive(false);
        m_No.gameObject.SetActive(false);
        m_OK.gameObject.SetActive(true);
        m_Dialog.gameObject.SetActive(true);
    }

    public void PressYes()
    {
        m_Pressed = true;
        m_OnSure();
        CloseDialog();
    }

    public void PressNo()
    {
        m_Pressed = true;
        CloseDialog();
    }

    public void PressOK()
    {
        m_Pressed = true;
        m_OnSure();
        CloseDialog();
    }

    private void CloseDialog()
    {
        m_Dialog.gameObject.SetActive(false);
        HideIfEmpty();
    }

    private void HideIfEmpty()
    {
        if (!m_Tip.gameObject.activeInHierarchy && !m_Dialog.gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
}
