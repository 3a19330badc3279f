/*
 * Shows a batch of pulled pets. The list is sorted by descending quality, the highest goes to the
 * top card and each remaining entry gets a clone of a hidden template card under the container.
 * Clones are destroyed, and the view hidden, by clearCard.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardTenShow : MonoBehaviour {
		[SerializeField]
		private GameObject container;
		[SerializeField] private Card_HeroCard heroCardTop;
		[SerializeField]private Card_HeroCard heroCardNormalRes;
		private List<CardPetVO> list;
		private List<Card_HeroCard> listCard;
		private void Awake()
		{
				heroCardNormalRes.gameObject.SetActive(false);
		}
		public void setData(List<CardPetVO> _list)
		{
				list = new List<CardPetVO>();
				// The caller's list is copied so that sorting does not reorder it. setData expects
				// at least one entry because list[0] is read.
				list.AddRange(_list);
				softPass(list);
				heroCardTop.setData (list [0]);
				// clearCard hides this object, so SetActive(true) must come after it.
				clearCard();
				gameObject.SetActive (true);
				if (listCard == null)
				{
						listCard = new List<Card_HeroCard>();
				}
				for (int i = 1; i < list.Count; i++)
				{
						Card_HeroCard temCardHero = Instantiate<Card_HeroCard>(heroCardNormalRes);
						temCardHero.gameObject.SetActive (true);
						temCardHero.setData (list [i]);
						temCardHero.transform.SetParent (container.transform, false);
						listCard.Add(temCardHero);
				}
		}

		/// <summary>
		/// Bubble sort in descending quality. Each pass carries the highest remaining entry down to
		/// index i, and equal qualities never swap, so they keep their order.
		/// </summary>
		private void softPass(List<CardPetVO> _list)
		{
				for (int i = 0; i < _list.Count; i++)
				{
						for (int j = _list.Count - 1; j > i; j--)
						{
								if (_list [j - 1].pet.BasePet.quality < _list [j].pet.BasePet.quality)
								{
										CardPetVO temp = _list [j - 1];
										_list [j - 1] = _list [j];
										_list [j] = temp;
								}
						}
				}
		}
		public void clearCard()
		{
				if (listCard == null)
				{
						return;
				}
				for (int i = listCard.Count-1; i >=0; i--)
				{
						Destroy (listCard[i].gameObject);
				}
				listCard.Clear ();
				listCard = null;
				if (gameObject)
				{
						gameObject.SetActive (false);
				}
		}
		private void OnDestroy()
		{
				clearCard ();
		}
}
