/*
 * An equipped-skill icon. Setting UserSkill loads that skill's sprite from the icon/skill bundle,
 * and type 3 skills keep their current sprite. Pointer down and pointer up first run the base
 * Selectable handling and then call the optional callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;


	public class HeroSkillIcon : Selectable
	{
		public Action<HeroSkillIcon> onPointerDownIcon;
		public Action<HeroSkillIcon> onPointerUpIcon;

		Image background;
		FollowObjRes followRes;
		User_skill uSkill;

		protected override void Awake ()
		{
				base.Awake ();
				background = GetComponent<Image> ();
				followRes = GetComponent<FollowObjRes> ();	
		}
        
		public User_skill UserSkill {
				get {
						return uSkill;
				}
				set {
						uSkill = value;
						UpdateUI ();
				}
		}
        

		void UpdateUI ()
		{
				// A null skill leaves the sprite unchanged.
				if (uSkill == null) {
						return;
				}
				if (uSkill.BSkill.type != 3) {
						image.sprite = LoadManager.GetBundleAsset<Sprite> ("icon/skill", uSkill.BSkill.urlPic);
				}
		}

		public override void OnPointerDown (PointerEventData eventData)
		{
				base.OnPointerDown (eventData);
				if (onPointerDownIcon != null) {
						onPointerDownIcon (this);
				}
		}

		public override void OnPointerUp (PointerEventData eventData)
		{
				base.OnPointerUp (eventData);
				if (onPointerUpIcon != null) {
						onPointerUpIcon (this);
				}
		}

		public void HideBackground (bool hide)
		{
				background.enabled = !hide;
		}

		public void CanDrag (bool drag)
		{
				followRes.enabled = drag;
		}
}
