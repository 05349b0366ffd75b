/*
 * Plays a three-step first-login tutorial: each frame it shows one lead panel and animates that
 * panel's hand image, and each PressTouch call moves to the next step. The panel set depends on
 * GlobalData.Instance.g_Language, so the language must be loaded before Awake runs. After the
 * third press it records the login through DetectionSave, destroys its own object and activates
 * the sibling GridParent and UI objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 引导系统
/// </summary>
public class Guide : MonoBehaviour
{

    private Image m_Hand01, m_Hand02, m_Hand03;
    /// <summary>
    /// Index 0 holds Textures/UI/Guide/01 and index 1 holds 02, the two hand images swapped during
    /// the animation.
    /// </summary>
    private List<Sprite> m_HandSpr = new List<Sprite>(); //图片，手指点击或抬起

    private Transform m_Lead01, m_Lead02, m_Lead03; //引导

    /// <summary>
    /// Current step, 1 to 3; PressTouch advances it.
    /// </summary>
    private int m_indexGuide = 1;
    private int m_ChangeSpr;
    /// <summary>
    /// Added to m_PosHand each frame and reversed to plus or minus 2 * deltaTime when m_PosHand
    /// leaves 0..1, giving about half a second per sweep.
    /// </summary>
    private float m_Speed = 1.0f;
    /// <summary>
    /// Animation position shared by all three steps; it is not reset when the step changes, so a
    /// new step continues from the current value.
    /// </summary>
    private float m_PosHand;

    private Vector3 m_HandOriPos01, m_HandOriPos02;

    private float m_TouchTime;


    private void Awake()
    {
        if (GlobalData.Instance.g_Language == 1)
        {
            m_Lead01 = this.transform.Find("Lead04");
            m_Lead02 = this.transform.Find("Lead05");
            m_Lead03 = this.transform.Find("Lead06");
        }
        else
        {
            m_Lead01 = this.transform.Find("Lead01");
            m_Lead02 = this.transform.Find("Lead02");
            m_Lead03 = this.transform.Find("Lead03");
        }

        // Each chosen lead panel must have a child named hand with an Image; otherwise
        // GetComponent is called on a null Find result and throws.
        m_Hand01 = m_Lead01.transform.Find("hand").GetComponent<Image>();
        m_Hand02 = m_Lead02.transform.Find("hand").GetComponent<Image>();
        m_Hand03 = m_Lead03.transform.Find("hand").GetComponent<Image>();

        m_HandOriPos01 = m_Hand01.transform.localPosition;
        m_HandOriPos02 = m_Hand02.transform.localPosition;

        //控制手势变化
        m_HandSpr = new List<Sprite>();
        for (int i = 1; i < 3; i++)
        {
            m_HandSpr.Add(Resources.Load("Textures/UI/Guide/0" + i, typeof(Sprite)) as Sprite);
        }
    }

    void Update()
    {
        // Nothing is shown or animated once DetectionLoad has set m_FirstLogin to 1.
        if (GlobalData.Instance.m_FirstLogin == 0)
        {
            //第一次引导，如果是第一次登陆则播放引导
            if (m_indexGuide == 1)
            {
                m_Lead01.gameObject.SetActive(true);
                m_Lead02.gameObject.SetActive(false);
                m_Lead03.gameObject.SetActive(false);

        
                this.m_PosHand += m_Speed;
                // Vector3.Lerp clamps its parameter to 0..1, so the hand moves from 20 units left
                // of its start to 20 units right and holds at an end while m_PosHand is outside
                // that range.
                m_Hand01.gameObject.transform.localPosition = Vector3.Lerp(
                 m_HandOriPos01 + new Vector3(-20, 0, 0), m_HandOriPos01 + new Vector3(20, 0, 0)
                    , this.m_PosHand);
                if (this.m_PosHand > 0.75f || this.m_PosHand < 0.25f)
                {
                    this.m_ChangeSpr = 1;
                    this.m_Hand01.sprite = this.m_HandSpr[this.m_ChangeSpr];
                }
                else
                {
                    this.m_ChangeSpr = 1;
                    this.m_Hand01.sprite = this.m_HandSpr[this.m_ChangeSpr];
                }

                if (this.m_PosHand > 1.0f)
                    this.m_Speed = -Time.deltaTime * 2;
                else if (this.m_PosHand < 0.0f)
                    this.m_Speed = Time.deltaTime * 2;
            }

            if (m_indexGuide == 2)
            {
                m_Lead01.gameObject.SetActive(false);
                m_Lead02.gameObject.SetActive(true);
                m_Lead03.gameObject.SetActive(false);

                this.m_PosHand += m_Speed;

                // Above 0.4 the first hand image shows, otherwise the second, so the image
                // alternates as m_PosHand swings between 0 and 1.
                if (this.m_PosHand > 0.4f)
                {
                    this.m_ChangeSpr = 0;
                    this.m_Hand02.sprite = this.m_HandSpr[this.m_ChangeSpr];
                }
                else
                {
                    this.m_ChangeSpr = 1;
                    this.m_Hand02.sprite = this.m_HandSpr[this.m_ChangeSpr];
                }

                if (this.m_PosHand > 1.0f)
                    this.m_Speed = -Time.deltaTime * 2;
                else if (this.m_PosHand < 0.0f)
                    this.m_Speed = Time.deltaTime * 2;
            }

            if (m_indexGuide == 3)
            {
                m_Lead01.gameObject.SetActive(false);
                m_Lead02.gameObject.SetActive(false);
                m_Lead03.gameObject.SetActive(true);

                this.m_PosHand += m_Speed;

                // Same threshold as step 2, applied to the third panel's hand.
                if (this.m_PosHand > 0.4f)
                {
                    this.m_ChangeSpr = 0;
                    this.m_Hand03.sprite = this.m_HandSpr[this.m_ChangeSpr];
                }
                else
                {
                    this.m_ChangeSpr = 1;
                    this.m_Hand03.sprite = this.m_HandSpr[this.m_ChangeSpr];
                }

                if (this.m_PosHand > 1.0f)
                    this.m_Speed = -Time.deltaTime * 2;
                else if (this.m_PosHand < 0.0f)
                    this.m_Speed = Time.deltaTime * 2;
            }
        }
    }

    /// <summary>
    /// 引导界面的点击
    /// </summary>
    public void PressTouch()
    {
        if (m_indexGuide < 3)
        {
            m_indexGuide++;
        }
        else if (m_indexGuide == 3)
        {
            // Saving before leaving lets the next run's DetectionLoad read 1 and skip the guide.
            GlobalData.Instance.DetectionSave();
            // GridParent and UI must be siblings of this object; Find returns null otherwise and
            // SetActive below throws.
            Transform gridParentTran = this.transform.parent.Find("GridParent");
            Transform uiTran = this.transform.parent.Find("UI");
            Transform now = this.gameObject.transform;
            if (now != null)
            {
                // Destroy takes effect after the current frame, so the activation lines below
                // still run.
                Destroy(now.gameObject);
                now = null;
            }

            gridParentTran.gameObject.SetActive(true);
            uiTran.gameObject.SetActive(true);
        }
    }
}
