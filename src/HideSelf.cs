/*
 * Deactivates the GameObject this component sits on when called.
 */
using UnityEngine;

public class HideSelf : MonoBehaviour {

    public void HideMineSelf()
    {
        gameObject.SetActive( false );
    }
}
