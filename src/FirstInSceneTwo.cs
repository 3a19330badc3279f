using DORVILIO.Walk;
using UnityEngine;

/// <summary>
/// The novice's entry cut in the second scene; its clip ends with the event OnInSceneEnd.
/// </summary>
public class FirstInSceneTwo : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    public void inScene()
    {
        gameObject.SetActive(true);
        animator.Play("inScene");
    }

    public void OnInSceneEnd()
    {
        gameObject.SetActive(false);
        LocalRoleCreater.singleton.setNoviceRole();
    }
}
