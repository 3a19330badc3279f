using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 布阵：己方、友军、建筑、陷阱、第一波敌人上场，然后进入战斗
    /// </summary>
    public class State_InGame_NormalBattle : State<InGameManager>
    {
        public override void OnEnter()
        {
            base.OnEnter();
            if (GameInfo.teachId != 0)
                FightTeachManager.Init(GameInfo.teachId);

            List<RoleBase> roles = new List<RoleBase>();
            for (int i = 0; i < GameInfo.listRole.Count; i++)
            {
                FightRoleVo vo = GameInfo.listRole[i];
                RoleBase role = Add(vo, i == 0 ? GameInfo.Side.Player : GameInfo.Side.Friend, i, true);
                roles.Add(role);
                if (i == 0)
                    GameInfo.SetRoleControl(role);
            }
            for (int i = 0; i < GameInfo.listFriendEnemy.Count; i++)
                roles.Add(Add(GameInfo.listFriendEnemy[i], GameInfo.Side.Friend, i, true));
            for (int i = 0; i < GameInfo.listSelfBuildings.Count; i++)
                roles.Add(Add(GameInfo.listSelfBuildings[i], GameInfo.Side.Friend, i, true));
            for (int i = 0; i < GameInfo.listTrap.Count; i++)
                roles.Add(Add(GameInfo.listTrap[i], GameInfo.Side.Enemy, i, true));
            if (GameInfo.fightSType.isPvp)
            {
                for (int i = 0; i < GameInfo.listEnemy.Count; i++)
                    roles.Add(Add(GameInfo.listEnemy[i], GameInfo.Side.Enemy, i, true));
            }

            if (GameInfo.mainRole != null)
            {
                GameInfo.uiSkills.Clear();
                foreach (var skill in GameInfo.mainRole.Data.skills)
                {
                    if (GameInfo.IsSkill(skill.Key))
                        GameInfo.uiSkills.Add(skill.Key);
                }
                GameInfo.uiSkills.Sort();
                if (Owner.fightEntrance != null && Owner.fightEntrance.fightUI != null)
                    Owner.fightEntrance.fightUI.SetSkillButtonData(GameInfo.mainRole);
            }

            for (int i = 0; i < roles.Count; i++)
                roles[i].StartSelet();

            if (GameInfo.fightSType.isPve)
                BaseISingleton<FightWaveManager>.I.StartWave(0);

            Owner.m_StateManager.Change(InGameManager.State.BATTLE);
        }

        RoleBase Add(FightRoleVo vo, string tag, int index, bool isFirst)
        {
            AppearVo avo = new AppearVo();
            avo.isFirst = isFirst;
            Vector3 pos = AppearManager.AppearPos(vo, avo, index);
            return Owner.AddCommonRole(vo, tag, false, pos);
        }
    }
}
