/*
 * Enemy that can chain into a Defy state: while one of its own skill states plays and a hit with
 * that skill's id is reported, it has a 50% chance to queue Defy. AttackEnd then turns to face
 * instead of idling, and EndAnimation starts the queued state and clears it.
 */
using System.Collections.Generic;
using Battle;
using UnityEngine;

public class Boss_BigEye : Enmey
{

    const float DEFY_RATIO = 0.5f;
    const string DEFY = "Defy";

    protected string nextStuts;
    public override void OnHitInArm(Hit hit)
    {
        base.OnHitInArm(hit);
        // int.Parse throws on a non-numeric id; only the first skill with a matching id is
        // checked.
        int hitId = int.Parse(hit.id);
        foreach (KeyValuePair<string, SkillData> data in Data.skills)
        {
            if (data.Value.id == hitId)
            {
                SkillData skill = data.Value;
                if (GameInfo.IsSkill(skill.bs.state))
                {
                    if (UnityEngine.Random.Range(0f, 1f) < DEFY_RATIO && curretStuts == skill.bs.state)
                    {
                        nextStuts = DEFY;
                    }
                }
                break;
            }
        }
    }

    protected override void EndAnimation()
    {
        base.EndAnimation();
        // Finishing Defy hands control back to the AI.
        if (curretStuts == DEFY)
        {
            ChangeAI();
        }
        if (!string.IsNullOrEmpty(nextStuts))
        {
            SetStatusNow(nextStuts);
            nextStuts = null;
        }
    }

    public override void AttackEnd()
    {
        if (!IsSprint)
            StopAnimator();
        if (AttackRecord())
            return;
        JsAttackOnes = Next = NextOne = 0;
        NextCurrent = string.Empty;
        if (nextStuts != DEFY)
        {
            SetStutus("Idle");
            AIAttackEnd();
        }
        else
        {
            FaceArm();//需要turn face
        }
        tbNmae = string.Empty;
    }
}
