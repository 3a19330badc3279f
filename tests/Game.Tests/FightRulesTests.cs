using System;
using System.Collections.Generic;
using System.Linq;
using Battle;
using Battle.Buff;
using Battle.Enum;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The fight's rules (damage, poise, rage, buffs, the AI's weighted choice, the end-of-fight report) on the
/// fighters the fight itself makes: the town's stage 1011 entered as the player does (hero 1001; two
/// Woodcutters 3001: hp 300, attack 30, defence 10, poise 50).
/// </summary>
[Collection("engine")]
public class FightRulesTests
{
	static RoleBase[] EnterFight(MainCity city)
	{
		Panel_ReadyFight.showPanel(1011, MainController.ContainerNormal);
		city.Frames(10);
		UnityEngine.Object.FindObjectOfType<Panel_ReadyFight>().ClickGoFight();
		city.FightNow();
		city.Until(() => GameInfo.isLoadFight, "the fight");
		city.Until(() => UnityEngine.Object.FindObjectsOfType<RoleBase>().Count(r => r.Data != null) == 3, "the fighters");
		return UnityEngine.Object.FindObjectsOfType<RoleBase>().Where(r => r.Data != null).ToArray();
	}

	[Fact]
	public void Hurt_PoiseFallsByTheHitsShare_ABrokenPoiseTakesHalfAgainTillItComesBack_OverkillIsNotCounted_KillRageGoesToTheHero()
	{
		using (MainCity city = new MainCity())
		{
			RoleBase[] all = EnterFight(city);
			RoleBase hero = all.Single(r => r.IsMainRole);
			RoleBase[] enemies = all.Where(r => r.Data.type == "enemy").ToArray();
			RoleBase woodcutter = enemies[0];
			Assert.Equal(50f, woodcutter.hitRecover);

			woodcutter.Hurt(new HurtVo { hurt = 100, hitRecover = 20, anger = 5 }, hero);
			Assert.Equal(200f, woodcutter.Data.hp);
			Assert.Equal(30f, woodcutter.hitRecover);
			Assert.Equal(100f, woodcutter.Data.hurtHp);
			Assert.Equal(5f, woodcutter.rage);
			Assert.Equal(100f, hero.Data.atkMax);

			// no damage: the poise only
			woodcutter.Hurt(new HurtVo { hurt = 100, hitRecover = 20, hitType = HitType.NODamage }, hero);
			Assert.Equal(200f, woodcutter.Data.hp);
			Assert.Equal(10f, woodcutter.hitRecover);

			// the hit that breaks the poise, and every hit while it is broken: 1.5 times
			woodcutter.Hurt(new HurtVo { hurt = 100, hitRecover = 20 }, hero);
			Assert.Equal(50f, woodcutter.Data.hp);
			Assert.Equal(-10f, woodcutter.hitRecover);
			Assert.Equal(150f, hero.Data.atkMax);

			// a broken poise comes back whole after its recovery time (0.1 s)
			city.Frames(Mathf.CeilToInt(0.15f / Time.deltaTime));
			Assert.Equal(50f, woodcutter.hitRecover);

			// the killing blow: 100 on 50 left counts 50; hp 0, dead; the kill's rage to the other side's main role
			float rage = hero.rage;
			woodcutter.Hurt(new HurtVo { hurt = 100 }, hero);
			Assert.Equal(0f, woodcutter.Data.hp);
			Assert.True(woodcutter.IsDie);
			Assert.Equal(300f, woodcutter.Data.hurtHp);
			Assert.Equal(rage + GameConfig.RageArray[3], hero.rage);

			// nothing reaches an invincible fighter
			RoleBase other = enemies[1];
			other.invincible = true;
			other.Hurt(new HurtVo { hurt = 100, hitRecover = 20 }, hero);
			Assert.Equal(300f, other.Data.hp);
			Assert.Equal(50f, other.hitRecover);
			other.invincible = false;

			// a kill by the Aoyi gives the other rage
			rage = hero.rage;
			other.Hurt(new HurtVo { hurt = 1000, name = "Aoyi" }, hero);
			Assert.True(other.IsDie);
			Assert.Equal(rage + GameConfig.RageArray[2], hero.rage);
		}
	}

	[Fact]
	public void SkillHit_AttackTimesTheSkillLessDefence_PoiseFallsByTheSkillsShare_ACritMultipliesByCritDamage_ADodgeMisses()
	{
		using (MainCity city = new MainCity())
		{
			RoleBase[] all = EnterFight(city);
			RoleBase hero = all.Single(r => r.IsMainRole);
			RoleBase woodcutter = all.First(r => r.Data.type == "enemy");
			SkillData attack1 = hero.Data.skills["Attack1"];
			Hit hit = new Hit { id = attack1.id.ToString() };
			hero.Data.property.critRate = 0;
			// an attack whose plain hit and crit both leave the woodcutter (300 hp) alive, whatever the hero wears
			hero.Data.property.attack = 100;
			woodcutter.Data.property.missRate = 0;
			float plain = (int)(hero.Data.property.attack * attack1.atk + attack1.atk2 - woodcutter.Data.property.pDef);

			GetHitResult result = woodcutter.GetHit(hero, hit, Vector3.zero, Quaternion.identity);
			Assert.True(result.isHit);
			Assert.Equal(300f - plain, woodcutter.Data.hp);
			Assert.Equal(50f - attack1.bs.hitRecover, woodcutter.hitRecover);
			// its poise still holds: the hit takes hp, but no hit reaction
			Assert.True(result.isArmor);
			Assert.Equal(attack1.bs.anger, woodcutter.rage);

			// a sure crit: critDamageRate (1.5) less the target's critReductionRate (0)
			hero.Data.property.critRate = 1;
			woodcutter.GetHit(hero, hit, Vector3.zero, Quaternion.identity);
			Assert.Equal(300f - plain - (int)(plain * 1.5f), woodcutter.Data.hp);
			Assert.Equal(50f - 2 * attack1.bs.hitRecover, woodcutter.hitRecover);

			// a sure dodge: no hp, no poise
			hero.Data.property.hitRate = 0;
			woodcutter.Data.property.missRate = 1;
			float hp = woodcutter.Data.hp;
			woodcutter.GetHit(hero, hit, Vector3.zero, Quaternion.identity);
			Assert.Equal(hp, woodcutter.Data.hp);
			Assert.Equal(50f - 2 * attack1.bs.hitRecover, woodcutter.hitRecover);
		}
	}
	static User_skill_buff SkillBuff(int id, BaseBuff.BuffType type, string data, float time, int state = 0)
	{
		return new User_skill_buff(1, id) { BaseSkillBuff = new Base_skill_buff { id = id, type = (int)type, state = state, data = data, time = time, eff = "", eff2 = "" } };
	}

	[Fact]
	public void Buffs_OneSourceRefreshes_AnotherStacks_StacksAddUp_ExpiryDropsThem_CritDamageLeavesCritSub_RefusedWhileInvincibleOrDead()
	{
		using (MainCity city = new MainCity())
		{
			RoleBase[] all = EnterFight(city);
			RoleBase hero = all.Single(r => r.IsMainRole);
			RoleBase[] enemies = all.Where(r => r.Data.type == "enemy").ToArray();
			RoleBase woodcutter = enemies[0];
			BuffController buffs = woodcutter.m_buffController;
			// defence +10% for 2 s (skill level 1 of 1: the row's time)
			User_skill_buff guard = SkillBuff(9101, BaseBuff.BuffType.Def, "{\"d%\":0.1}", 2);

			Assert.NotNull(buffs.AddBuff(hero.Data.eid, hero, guard, null, null));
			city.Frames(30);
			DefBuff def = woodcutter.GetComponent<DefBuff>();
			Assert.True(def.buffs[0].currentTime > 0);
			// the same source again: the one entry, its time from 0
			buffs.AddBuff(hero.Data.eid, hero, guard, null, null);
			Assert.Single(def.buffs);
			Assert.Equal(0f, def.buffs[0].currentTime);
			// another source: a second entry in the same component
			buffs.AddBuff(enemies[1].Data.eid, enemies[1], guard, null, null);
			Assert.Equal(2, def.buffs.Count);
			Assert.Single(woodcutter.GetComponents<DefBuff>());
			city.Frames(1);
			Assert.Equal(0.2f, buffs.DefPercentage, 3);
			Assert.Equal(12f, buffs.GetPro(woodcutter.Data.property, woodcutter.Data.career).pDef, 3);

			// both run out 2 s on: the bonus goes with them
			city.Frames((int)(2.1f / Time.fixedDeltaTime));
			Assert.Empty(buffs.buffs);
			Assert.Equal(0f, buffs.DefPercentage);

			// dodge +10% holds at 10% while it lasts
			buffs.AddBuff(hero.Data.eid, hero, SkillBuff(9102, BaseBuff.BuffType.MissRate, "{\"d%\":0.1}", 5), null, null);
			city.Frames(20);
			Assert.Equal(0.1f, buffs.MissRate, 3);

			// crit damage +0.5, as a crit-damage buff's {"d":0.5} adds it (its icon has no prefab here):
			// critDamageRate rises by it, critSub keeps its own value
			woodcutter.Data.property.critSub = 0.2f;
			buffs.CritHurtAdd += 0.5f;
			Property crit = buffs.GetPro(woodcutter.Data.property, woodcutter.Data.career);
			Assert.Equal(woodcutter.Data.property.critDamageRate + 0.5f, crit.critDamageRate, 3);
			Assert.Equal(0.2f, crit.critSub, 3);

			// refused while invincible (a state-0 buff), under a steel body (unless the buff pierces it) and once dead
			woodcutter.invincible = true;
			Assert.Null(buffs.AddBuff(hero.Data.eid, hero, guard, null, null));
			woodcutter.invincible = false;
			woodcutter.steelBody = true;
			Assert.Null(buffs.AddBuff(hero.Data.eid, hero, guard, null, null));
			User_skill_buff piercing = SkillBuff(9103, BaseBuff.BuffType.Def, "{\"d%\":0.1}", 2);
			piercing.BaseSkillBuff.isSteel = 1;
			Assert.NotNull(buffs.AddBuff(hero.Data.eid, hero, piercing, null, null));
			woodcutter.steelBody = false;
			woodcutter.HpZero(true);
			Assert.Empty(buffs.buffs);
			Assert.Null(buffs.AddBuff(hero.Data.eid, hero, guard, null, null));
		}
	}
	[Fact]
	public void AI_NoStepBackInTheFirstFiveSeconds_AnOpeningSkillGoesToNear_ThenTheStepsComeByTheirWeights()
	{
		using (MainCity city = new MainCity())
		{
			RoleBase[] all = EnterFight(city);
			RoleBase woodcutter = all.First(r => r.Data.type == "enemy");
			AIManager ai = woodcutter.GetComponent<AIManager>();
			// the fight under way, the hero its target
			city.Until(() => GameInfo.isStartFight && ai.curArm != null, "the woodcutter's target");
			Assert.True(FightPause.runTime - woodcutter.timeStart <= 5);
			// what the AI tells its fighter, as the fighter hears it
			List<AIChangeType> steps = new List<AIChangeType>();
			ai.onChangeStatus = step => steps.Add(step.type);
			UnityEngine.Random.InitState(18);
			Func<int, Dictionary<AIChangeType, int>> pick = n =>
			{
				steps.Clear();
				for (int i = 0; i < n; i++)
					ai.Change();
				return steps.GroupBy(t => t).ToDictionary(g => g.Key, g => g.Count());
			};

			// the Common AI: ToNear 65, Back 13, Sprint 7, Stay 15; no Back in the first 5 s
			Dictionary<AIChangeType, int> early = pick(2000);
			Assert.Equal(2000, early.Values.Sum());
			Assert.False(early.ContainsKey(AIChangeType.Back));
			Assert.InRange(early[AIChangeType.ToNear], 1400, 1600);

			// later, while it holds an unused skill of some priority (Skill1): always ToNear
			woodcutter.timeStart = FightPause.runTime - 6;
			Assert.Equal(new[] { AIChangeType.ToNear }, pick(200).Keys.ToArray());

			// once that skill is used: each step by its weight
			woodcutter.Data.skills["Skill1"].isUsed = true;
			Dictionary<AIChangeType, int> later = pick(4000);
			Assert.InRange(later[AIChangeType.ToNear], 2400, 2800);
			Assert.InRange(later[AIChangeType.Back], 400, 640);
			Assert.InRange(later[AIChangeType.Sprint], 180, 380);
			Assert.InRange(later[AIChangeType.Stay], 480, 720);
		}
	}
	/// <summary>Frames until the game server has the fight's end report (the result's white screen comes first).</summary>
	static JsonData EndReport(MainCity city)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(20);
		while (city.LastCommand("Copy.endFight") == null)
		{
			Assert.True(DateTime.UtcNow < end, "no Copy.endFight\n" + string.Join("\n", Player.Errors));
			city.Frames(1);
		}
		return city.LastCommand("Copy.endFight");
	}

	[Fact]
	public void EndOfFight_AWinReportsWinItsStarsAndNoLoss_ALaterEndChangesNothing()
	{
		using (MainCity city = new MainCity())
		{
			EnterFight(city);
			city.Until(() => GameInfo.isStartFight, "the fight's start");
			// the last wave won
			FightEndManager.I.FightEnd(true, null, true);
			FightEndManager.I.FightEnd(false);
			Assert.True(GameInfo.isWin);

			JsonData report = EndReport(city);
			Assert.Equal("1011", report["cid"].ToString());
			Assert.Equal("1", report["win"].ToString());
			Assert.Equal("0", report["realLost"].ToString());
			// won at once, no one down: all three stars
			Assert.Equal("[1,1,1]", report["star"].ToJson());
			// the fighters' figures, as the fight saw them
			string roleData = report["_roleData"].ToString();
			Assert.StartsWith("#{\"fid\":1011,", roleData);
			Assert.Contains("\"win\":1,", roleData);
			Assert.Contains("\"mine\":[{\"id\":1001,", roleData);
		}
	}

	[Theory]
	[InlineData(true, "0")]
	[InlineData(false, "1")]
	public void EndOfFight_ALossIsARealLossUnlessThePlayerLeft(bool leave, string realLost)
	{
		using (MainCity city = new MainCity())
		{
			EnterFight(city);
			city.Until(() => GameInfo.isStartFight, "the fight's start");
			if (leave)
				FightEndManager.I.FightEndOut();
			else
				FightEndManager.I.FightEnd(false);
			FightEndManager.I.FightEnd(true, null, true);
			Assert.False(GameInfo.isWin);

			JsonData report = EndReport(city);
			Assert.Equal("0", report["win"].ToString());
			Assert.Equal(realLost, report["realLost"].ToString());
			Assert.Equal("[0,0,0]", report["star"].ToJson());
		}
	}
}
