/*
 * Swaps the idle effect for the win effect and cuts the tree animator straight to Idle_Win.
 */
using UnityEngine;

public class SceneFight3Boss : MonoBehaviour
{
	[SerializeField]
	Animator tree;
	[SerializeField]
	GameObject fx_idle;
	[SerializeField]
	GameObject fx_win;
	
	public void Win()
	{
		fx_idle.SetActive(false);
		fx_win.SetActive(true);
		tree.CrossFadeInFixedTime("Idle_Win", 0, 0);
	}
}
