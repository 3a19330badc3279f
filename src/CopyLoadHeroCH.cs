/*
 * Shows a formation's equipped ride and the pets placed on its stand slots. loadRide shows or
 * hides the ride model and moves this panel sideways. loadHero destroys the models it spawned
 * before, hides every stand, then spawns one model per pet under that pet's stand. OnDestroy
 * destroys the models tracked in listHeroModel before the base cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CopyLoadHeroCH : CopyLoadHero
{

	[SerializeField]
	private GameObject[] standS;
	[SerializeField]
	private RideModel standHelp;
	[SerializeField]
	private HeroModel heroModleRes;

	private List<HeroModel> listHeroModel;

	void Start()
	{

	}

	public override void loadRide()
	{
		User_ride r = DataPort.ride.GetEquipedUserRide(formationType);
		RectTransform bgR = gameObject.GetComponent<RectTransform>();
		if (r != null) {
			standHelp.gameObject.SetActive (true);
			standHelp.Data = r.BaseRide;
			// With a ride the panel sits at x 0, and without one at x -60; its y is kept in both
			// cases.
			bgR.anchoredPosition = new Vector2 (0, bgR.anchoredPosition.y);
		} else {
			standHelp.Data = null;
			standHelp.gameObject.SetActive (false);
			bgR.anchoredPosition = new Vector2 (-60, bgR.anchoredPosition.y);
		}
	}

	public override void loadHero()
	{
		// The list is null only before the first call; later calls destroy the previous batch so
		// repeated loads do not stack models.
		if (listHeroModel != null) {
			for (int i = 0; i < listHeroModel.Count; i++) {
				Destroy (listHeroModel [i].gameObject);
			}
			listHeroModel.Clear ();
		}

		for (int i = 0; i < standS.Length; i++) {
			standS [i].gameObject.SetActive (false);
		}
		listHeroModel = new List<HeroModel> ();
		List<User_pet> u = DataPort.pet.GetUserPetsInPosition(formationType);
		int pos = 0;
		for (int i = 0; i < u.Count; i++) {
			pos = getPetPosition (u [i]);
			// Positions count from 1: with 3 stands, position 3 fills standS[2] and position 4 is
			// skipped.
			if (pos <= standS.Length) {
				HeroModel h1 = GameObject.Instantiate (heroModleRes);
				FollowObjRes follow = h1.GetComponent<FollowObjRes> ();
				if (follow) {
					follow.enabled = false;
				}
				BoxCollider2D colider2D = h1.GetComponent<BoxCollider2D> ();
				if (colider2D) {
					colider2D.enabled = false;
				}
				standS [pos - 1].gameObject.SetActive (true);
				h1.transform.SetParent (standS [pos - 1].transform, false);
				h1.Data = u [i];

				listHeroModel.Add (h1);
			}
		}
	}

	protected override void OnDestroy()
	{
		if (listHeroModel != null) {
			for (int i = 0; i < listHeroModel.Count; i++) {
				Destroy (listHeroModel [i].gameObject);
			}
			listHeroModel.Clear ();
		}
		base.OnDestroy ();
	}
}
