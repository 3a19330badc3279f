/*
 * Base animator state behaviour for actions. On entering a state it stores the animator and state
 * info, resolves the skill id and marks the data as initialized. Subclasses call CheckNextLoop
 * during updates so that a looping state initializes again once per cycle. The loop counter shared
 * by CheckNextLoop and StateInfoLength lets derived code read the time within the current cycle.
 * doUpdate stays true from enter until exit.
 */
using UnityEngine;

/// <summary>
/// 动作状态行为基类：进入状态时初始化一次数据，循环动作每圈重新初始化
/// </summary>
public class CustomSMB : StateMachineBehaviour
{
    /// <summary>动作名，对应角色技能表的 key</summary>
    public string stateName;
    /// <summary>技能 id，未填时按 stateName 从拥有者数据取</summary>
    public string id;
    public string Id { get { return id; } }

    protected GameObject owner;
    protected bool doUpdate;
    protected bool isInitData;
    /// <summary>最近一次进入/更新时的状态信息与动画机</summary>
    protected AnimatorStateInfo stateInfo;
    protected Animator animator;
    private int loop;

    public void Init(GameObject go)
    {
        owner = go;
    }

    protected virtual void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The id is filled only when it is empty, so an id set in the inspector or by an earlier
        // entry is kept. The lookup uses the first RoleBase found up the owner's parents.
        if (string.IsNullOrEmpty(id) && owner != null && !string.IsNullOrEmpty(stateName))
        {
            RoleBase role = owner.GetComponentInParent<RoleBase>();
            if (role != null && role.Data != null && role.Data.skills.ContainsKey(stateName))
            {
                id = role.Data.skills[stateName].id.ToString();
            }
        }
        isInitData = true;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this.animator = animator;
        this.stateInfo = stateInfo;
        if (owner == null)
            owner = animator.gameObject;
        // These are reset before Initialize, so each entry starts at cycle 0 and derived
        // Initialize overrides see isInitData as false.
        loop = 0;
        isInitData = false;
        Initialize(animator, stateInfo, layerIndex);
        doUpdate = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this.animator = animator;
        this.stateInfo = stateInfo;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        doUpdate = false;
    }

    /// <summary>
    /// 本圈内的归一化时间
    /// </summary>
    public float StateInfoLength(Animator animator, AnimatorStateInfo stateInfo)
    {
        // Example: normalizedTime 2.3 with loop 2 gives 0.3. The result is clamped so it never
        // goes below zero.
        return Mathf.Max(0, stateInfo.normalizedTime - loop);
    }

    /// <summary>
    /// 循环动作进入下一圈时重新初始化
    /// </summary>
    protected void CheckNextLoop(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Example: at normalizedTime 1.05 with loop 0 the state has passed a cycle end, so loop
        // becomes 1 and Initialize runs again. If several cycles pass in one frame, loop jumps
        // straight to the floor value and Initialize runs only once.
        if (stateInfo.loop && stateInfo.normalizedTime >= loop + 1)
        {
            loop = (int)stateInfo.normalizedTime;
            Initialize(animator, stateInfo, layerIndex);
        }
    }
}
