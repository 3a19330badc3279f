/*
 * Singleton options button that, only on Start, shows its locker in PvP or tutorial fights, the
 * same rule UIAutoButton uses.
 */
using UnityEngine;

public class UIOptionButton : BaseISingleton<UIOptionButton>
{
    [SerializeField]
    private GameObject locker;

    public bool _lock
    {
        get
        {
            return GameInfo.fightSType.isPvp || FightTeachManager.isTeach;
        }
    }

    void Start()
    {
        UpdateView();
    }

    void View()
    {
        locker.SetActive(_lock);
    }

    private void UpdateView()
    {
        View();
    }
}
