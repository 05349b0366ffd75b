using UnityEngine;
using UnityEngine.UI;

public class HeroCollider : MonoBehaviour {
    LayoutCtrl LayouCtrl;
    UICtrl m_UICtrl;
    LayerMask m_SnakeLayer = (LayerMask)0;

    private void Awake()
    {
        // NameToLayer returns a layer index, not a bit mask, so the comparison below matches
        // gameObject.layer directly. If the layer is missing it gives -1 and no collider matches.
        m_SnakeLayer = (LayerMask)LayerMask.NameToLayer("Snake");
    }

    private void OnTriggerEnter(Collider test) {
        if (test.gameObject.layer == m_SnakeLayer.value)
        {
            if (LayouCtrl == null)
            {
                // Found by absolute hierarchy path on the first snake hit and then cached;
                // renaming that path breaks the restart screen.
                LayouCtrl = transform.Find("/Canvas/GridParent").GetComponent<LayoutCtrl>();
            }
            LayouCtrl.ShowRestart();
        }
    }
}
