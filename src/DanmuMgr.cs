using UnityEngine;

/// <summary>
/// The component of the Members/LastWordsParent prefab (the layer that shows last words) that
/// MainStart instantiates under the Canvas. Nothing calls a member of it.
/// </summary>
public class DanmuMgr : MonoBehaviour
{
}
