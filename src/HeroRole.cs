/*
 * Shows or hides a hero's model and shadow for a User_pet, hiding both for null and passing a
 * non-null pet to the model.
 */
using UnityEngine;

public class HeroRole : MonoBehaviour
{
	[SerializeField]
	private Transform shadow;

	[SerializeField]
	private HeroModel heroModel;

	void Start()
	{
	
	}

	void Update()
	{
	
	}	

	/// <summary>
	/// 设置Hero
	/// </summary>
	/// <param name="vo">Vo.</param>
	public void setHero(User_pet vo)
	{
		bool isShow = true;
		isShow = vo == null ? false : true;
		
		shadow.gameObject.SetActive(isShow);
		heroModel.gameObject.SetActive(isShow);
		
		if (isShow)
		{
			heroModel.Data = vo;
		}
	}
}
