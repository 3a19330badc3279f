using DORVILIO.Walk;
using UnityEngine;

/// <summary>
/// The novice's first scene cut: the morning wake-up, then the change to the second scene.
/// Each clip ends with its event (OnMorningEnd, OnChangeEnd), which hands the role back.
/// </summary>
public class FirstInScene : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    private NPCCtrl npc;

    public void SetNpc(NPCCtrl _npc)
    {
        npc = _npc;
    }

    public void sceneMorning()
    {
        gameObject.SetActive(true);
        if (npc != null)
        {
            npc.gameObject.SetActive(false);
        }
        animator.Play("morning");
    }

    public void changeScene()
    {
        gameObject.SetActive(true);
        animator.Play("change");
    }

    public void OnMorningEnd()
    {
        if (npc != null)
        {
            npc.gameObject.SetActive(true);
        }
        gameObject.SetActive(false);
        LocalRoleCreater.singleton.setNoviceRole();
    }

    public void OnChangeEnd()
    {
        gameObject.SetActive(false);
        LocalRoleCreater.singleton.setNoviceRoleSceneT();
    }
}
