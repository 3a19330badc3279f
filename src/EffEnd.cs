/*
 * Keeps a dash effect on its target every frame and hides it as soon as the role or target is
 * gone, the role dies, or the role leaves the Rush status.
 */
using UnityEngine;

/// <summary>
/// 冲刺特效：跟着角色，角色冲刺结束后隐藏
/// </summary>
public class EffEnd : MonoBehaviour
{
    private RoleBase role;
    private Transform target;

    public void Init(RoleBase role, GameObject target)
    {
        this.role = role;
        this.target = target.transform;
        transform.position = this.target.position;
        // Mirrors the target's facing by copying the sign of its x scale, while keeping this
        // effect's own x size.
        transform.localScale = new Vector3(Mathf.Sign(this.target.localScale.x) * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (role == null || target == null || role.IsDie || role.curretStuts != "Rush")
        {
            gameObject.SetActive(false);
            return;
        }
        transform.position = target.position;
    }
}
