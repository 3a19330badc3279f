/*
 * Shows a formation's equipped ride as a reusable icon cell and its pets as models on stand slots.
 * loadRide swaps the ride icon and the add button by setting their x scale to 0 or 1 rather than
 * deactivating them. loadHero destroys earlier models, hides all stands and spawns one model per
 * pet. OnDestroy clears the ride cell and destroys the tracked models before the base cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CopyLoadHeroTW : CopyLoadHero
{

	[SerializeField]
	private GameObject[] standS;
	[SerializeField]
	private HeroModel heroModleRes;

	[SerializeField]
	private GameObject rideAdd;
	[SerializeField]
	private Transform rideIconParen;

	private List<HeroModel> listHeroModel;
	private CommonCell rideCell;

	void Start()
	{
		
	}

	public override void loadRide()
	{
		User_ride r = DataPort.ride.GetEquipedUserRide(formationType);
		if (r != null) {
			rideIconParen.transform.SetLocalScaleX (1);
			rideAdd.transform.SetLocalScaleX (0);
			// The cell and its press handler are created only once; later rides replace only its
			// data.
			if (rideCell == null) {
				rideCell = CommonCell.Create (rideIconParen, r.BaseRide);
				rideCell.onPointerDown = onClickRideCell;
			} else {
				rideCell.Data = new CommonCellData (r.BaseRide);
			}
		} else {
			rideAdd.transform.SetLocalScaleX (1);
			if (rideCell != null) {
				// Without a ride the cell stays alive with its data cleared, and the zero scale on
				// its parent hides it.
				rideCell.Data = null;
			}
			rideIconParen.transform.SetLocalScaleX (0);
		}
	}

	void onClickRideCell (CommonCell obj)
	{
	}

	public override void loadHero()
	{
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
			// Positions count from 1: with 4 stands, position 4 goes to standS[3] and position 5
			// is skipped.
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
				// The stand is activated here because the loop above deactivated all of them.
				standS [pos - 1].gameObject.SetActive (true);
				h1.transform.SetParent (standS [pos - 1].transform, false);
				h1.Data = u [i];

				listHeroModel.Add (h1);
			}
		}
	}

	protected override void OnDestroy()
	{
		if (rideCell != null) {
			rideCell.Clear ();
		}
		if (listHeroModel != null) {
			for (int i = 0; i < listHeroModel.Count; i++) {
				Destroy (listHeroModel [i].gameObject);
			}
			listHeroModel.Clear ();
		}
		base.OnDestroy ();
	}
}
