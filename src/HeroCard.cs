/*
 * Displays a hero card that can be filled from an owned pet, with its growth stars, or from a base
 * pet definition, with zero stars; both load the card art from the "icon/hero" bundle and the name
 * sprite by the same picture key. While enabled it listens for pet data changes and redraws only
 * when the tracked pet's star count differs from the last one drawn. A click plays a sound and
 * invokes onClickHeroCard unless a drag is in progress.
 */
using DarkTonic.MasterAudio;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeroCard : Selectable, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    public Action<HeroCard> onClickHeroCard;

    [SerializeField] private Image card;
    [SerializeField] private Image cardName;
    [SerializeField] private StarImage star;

    [SerializeField] private Material greyMat;

    private bool grey = false;
    private bool isDragging = false;
    private User_pet userPet;
    private Base_pet basePet;
    /// <summary>
    /// -1 means no owned pet has been drawn yet; otherwise it holds the star count from the last
    /// UpdateUIFromUserPet, so change events can skip redraws.
    /// </summary>
    private int uPetStar = -1;

    public User_pet UserPet
    {
        get { return userPet; }
        set 
        {
            userPet = value;
            UpdateUIFromUserPet();
        }
    }

    public void UpdateUIFromUserPet()
    {
        if (userPet == null) return;

        uPetStar = userPet.BGrow.star;
        card.sprite = LoadManager.GetBundleAsset<Sprite>("icon/hero", userPet.BasePet.urlPic);
        cardName.sprite = LanguageKit.GetSprite(userPet.BasePet.urlPic);

        star.Grow = userPet.grow;
    }

    public Base_pet BasePet
    {
        get { return basePet; }
        set 
        {
            basePet = value;
            UpdateUIFromBasePet();
        }
    }

    public void UpdateUIFromBasePet()
    {
        if (basePet == null) return;

        card.sprite = LoadManager.GetBundleAsset<Sprite>("icon/hero", basePet.urlPic);
        cardName.sprite = LanguageKit.GetSprite(basePet.urlPic);

        // A base pet carries no growth, so the star display is reset to zero.
        star.Star = 0;
    }


    public void SetGrey(bool grey)
    {
        // Skips work when the state is unchanged; grey starts false, so a first SetGrey(false)
        // does nothing.
        if (this.grey == grey)
        {
            return;
        }

        this.grey = grey;

        if (grey)
        {
            card.color = new Color(0.7f, 0.7f, 0.7f);
            cardName.color = new Color(0.7f, 0.7f, 0.7f);
            star.starImg.color = new Color(0.7f, 0.7f, 0.7f);
        }
        else
        {
            card.color = Color.white;
            cardName.color = Color.white;
            star.starImg.color = Color.white;
        }
    }


    protected override void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps disabled cards from reacting to
        // pet changes and avoids double subscription.
        DataPort.pet.onValueChanged += OnValueChangedUserPet;
    }

    protected override void OnDisable()
    {
        DataPort.pet.onValueChanged -= OnValueChangedUserPet;
    }

    private void OnValueChangedUserPet(User_pet uPet)
    {
        if (userPet != null && uPet == userPet)
        {
            // Changes to the same pet that leave its star count alone do not trigger a redraw.
            if (uPetStar != uPet.BGrow.star)
            {
                UpdateUIFromUserPet();
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MasterAudio.PlaySound("Click2");
        // The sound plays even for a click that ends a drag, because this check comes after it.
        if(isDragging) return;

        if(onClickHeroCard != null)
        {
            onClickHeroCard(this);
        }
    }
}
