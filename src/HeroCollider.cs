/*
 * Shows the restart screen through the scene's LayoutCtrl whenever this trigger touches an object
 * on the "Snake" layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroCollider : MonoBehaviour {
    LayoutCtrl m_LayoutCtrl;
    UICtrl m_UICtrl;
    LayerMask m_SnakeLayer = 0;

    private void Awake()
    {
        m_SnakeLayer = LayerMask.NameToLayer("Snake");
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == m_SnakeLayer.value)
        {
            if (m_LayoutCtrl == null)
            {
                // Found once by absolute scene path, then cached.
                m_LayoutCtrl = transform.Find("/Canvas/GridParent").GetComponent<LayoutCtrl>();
            }
            m_LayoutCtrl.ShowRestart();
        }
    }
}
