using UnityEngine;

/// <summary>
/// Root of a maid's model prefab: the maid it shows. A new vo of the same maid (another level)
/// is set on the model already made.
/// </summary>
public class MaidPrefabScript : MonoBehaviour
{
    public User_maid vo;

    public void setData(User_maid _vo)
    {
        vo = _vo;
    }
}
