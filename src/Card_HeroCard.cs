/*
 * Fills one pulled-pet card: a new or stone badge, the hero art, a quality frame, and one
 * quality-indexed particle effect for quality 3 and up.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card_HeroCard : MonoBehaviour {
		[SerializeField] private Image img_stone;
		[SerializeField] private Image img_new;
		[SerializeField] private HeroCard heroCard;
		[SerializeField] private GameObject alphaImg;
		[SerializeField]private ParticleSystem[] particles;
		[SerializeField]private QualityImage quality;
		private CardPetVO pet;
		private void Awake()
		{
				// All particles and badges start hidden until updataUI picks which to show.
				for (int i = 0; i < particles.Length; i++)
				{
						particles[i].gameObject.SetActive(false);
				}
				img_new.gameObject.SetActive (false);
				img_stone.gameObject.SetActive (false);
		}

		public void setData(CardPetVO _pet)
		{
				pet = _pet;
				updataUI();
		}

		private void updataUI()
		{
				img_new.gameObject.SetActive (false);
				img_stone.gameObject.SetActive (false);
				if (pet == null)
				{
						return;
				}
				if (pet.isNew)
				{
						alphaImg.gameObject.SetActive(false);
						img_new.gameObject.SetActive (true);
				}
				else
				{
						alphaImg.gameObject.SetActive(false);
						img_stone.gameObject.SetActive(true);
				}
				heroCard.BasePet = pet.pet.BasePet;
				quality.Quality=pet.pet.BasePet.quality;
				for (int i = 0; i < particles.Length; i++)
				{
						// Only particles[quality-1] is enabled. Quality 4 enables index 3, and
						// quality 1 or 2 enables none.
						if (pet.pet.BasePet.quality >= 3 && (pet.pet.BasePet.quality - 1) == i)
						{
								particles[pet.pet.BasePet.quality - 1].gameObject.SetActive(true);
						}
						else
						{
								particles[i].gameObject.SetActive(false);
						}
				}
		}
}
