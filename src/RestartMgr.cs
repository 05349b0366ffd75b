/*
 * Forwards Restart to the LayoutCtrl on the sibling GridParent, which it finds and caches on first
 * use.
 */
using UnityEngine;

public class RestartMgr : MonoBehaviour
{
    LayoutCtrl m_LayoutCtrl;

    public void Restart()
    {
        if(m_LayoutCtrl==null)
        {
            m_LayoutCtrl = transform.parent.Find("GridParent").GetComponent<LayoutCtrl>();
        }

        m_LayoutCtrl.Restart();
    }
}
