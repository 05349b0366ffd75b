/*
 * Shows a loading overlay that keeps itself last among its siblings, swaps among four sprites
 * every 0.2 s, and pauses the sibling UICtrl while it is enabled. After 5 s it deactivates itself,
 * and OnDisable lifts the pause and resets the wait timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class CallbackManager : MonoBehaviour
{
    private const float m_ChangeTime = 0.2f;
    private const float m_WaitTime = 5f;
    private UICtrl m_UICtrl;
    private Image m_LoadImg;
    private float m_ChangeTimer;
    private int m_SprOrder;
    private float m_WaitTimer;
    private Sprite[] m_LoadSpr = new Sprite[4];

    private void Awake()
    {
        m_LoadImg = transform.Find("Loading").GetComponent<Image>();
        for (int i = 0; i < m_LoadSpr.Length; i++)
        {
            // Loads img_wait0 through img_wait3. A missing sprite stays null in the array.
            m_LoadSpr[i] = Resources.Load("Textures/CallbackUI/img_wait" + i, typeof(Sprite)) as Sprite;
        }
    }

    private void OnEnable()
    {
        if (transform.parent.Find("UI") != null)
        {
            m_UICtrl = transform.parent.Find("UI").GetComponent<UICtrl>();
            m_UICtrl.m_isPause = true;
        }
    }


    private void ChangeLoadSpr()
    {
        //常显示
        transform.SetAsLastSibling();
        m_LoadImg.sprite = m_LoadSpr[m_SprOrder];
        m_ChangeTimer += Time.deltaTime;
        if (m_ChangeTimer >= m_ChangeTime)
        {
            // Subtracting, rather than zeroing, keeps the leftover time so the swap rate holds
            // when frames are uneven.
            m_ChangeTimer -= m_ChangeTime;
            m_SprOrder = (m_SprOrder + 1) % m_LoadSpr.Length;
        }
        m_WaitTimer += Time.deltaTime;
        if(m_WaitTimer>=m_WaitTime)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (m_UICtrl != null)
        {
            m_UICtrl.m_isPause = false;
        }
        // Only the wait timer is reset; the sprite index and change timer carry over, so the next
        // showing resumes mid-cycle.
        m_WaitTimer = 0;
    }

    private void Update()
    {
        ChangeLoadSpr();
    }
}
