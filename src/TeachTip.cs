using UnityEngine;

/// <summary>
/// Teaching tip shown over the fight UI; one child view per TeachTipType, only the chosen one
/// active. SetData may run on the prefab before it is cloned, so the choice is kept in the
/// children's active state.
/// </summary>
public class TeachTip : MonoBehaviour
{
    /// <summary>
    /// Indexed by TeachTipType.
    /// </summary>
    [SerializeField]
    private GameObject[] views;

    public void SetData(TeachTipType type)
    {
        for (int i = 0; i < views.Length; i++)
        {
            if (views[i] != null)
            {
                views[i].SetActive(i == (int)type);
            }
        }
    }

    public void OnClickClose()
    {
        Destroy(gameObject);
    }
}
