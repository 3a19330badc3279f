/*
 * Buff that moves a role to another side. Awake records the role's starting tag, applying the data
 * calls SetTag with the caster's tag, and each successful ProcessBuff step sets isAddict.
 * RemoveBuff restores the starting tag. AddBuff refuses dead roles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle.Buff
{
	public class AddictBuff : BaseBuff
	{
		private string firstTag;

		/// <summary>
		/// Moves the role between the side lists to match its new tag. Player and Friend are the
		/// self side and Enemy the opponent side. It is a no-op when the tag is unchanged.
		/// </summary>
		public void SetTag(string changeTag)
		{
			RoleBase role = buffController.roleBase;
			string currentTag = role.m_tag;

			if (changeTag == currentTag)
				return;

			role.SetTag(changeTag);
			bool wasEnemy = currentTag == "Enemy";
			// For example, Player to Friend keeps both side lists as they are and only refreshes
			// the AI side.
			if (wasEnemy == (changeTag == "Enemy"))
			{
				role.aiM.ResetSide();
				return;
			}

			List<RoleBase> left, right;
			if (!wasEnemy)
			{
				left = GameInfo.SelfSideStageObjects.All;
				right = GameInfo.OpponentStageObjects.All;
			}
			else
			{
				left = GameInfo.OpponentStageObjects.All;
				right = GameInfo.SelfSideStageObjects.All;
			}

			// Removes only the first match from the old side and appends the role to the new side.
			for (int i = 0, j = left.Count; i < j; i++)
			{
				if (left[i] == role)
				{
					left.RemoveAt(i);
					break;
				}
			}

			right.Add(role);
			role.aiM.ResetSide();
		}

		protected override void Awake()
		{
			base.Awake();
			firstTag = buffController.roleBase.m_tag;
		}

		public override bool ProcessBuff(float deltaTime)
		{
			if (base.ProcessBuff(deltaTime))
			{
				buffController.isAddict = true;
				return true;
			}
			return false;
		}

		public override void RemoveBuff()
		{
			base.RemoveBuff();
			SetTag(firstTag);
		}

		protected override BaseBuffData CreateBuffData()
		{
			return new AddictBuffData();
		}

		public override BaseBuffData AddBuff(int eid, UnityEngine.Object owner, BuffType type, User_skill_buff data, Property property,
			object obj)
		{
			if (buffController.roleBase.IsDie)
			{
				return null;
			}
			// Drops the first existing entry before adding, so a new application replaces an
			// earlier one instead of stacking on it.
			if (buffs.Count > 0)
				buffs.RemoveAt(0);
			buffType = type;
			BaseBuffData newBuffData = CreateBuffData();
			newBuffData.property = property;
			newBuffData.buffType = type;
			InitBaseData(newBuffData, eid, owner, data);
			buffs.Add(newBuffData);
			return newBuffData;
		}
	}
}
