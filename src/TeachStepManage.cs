/*
 * Maps the player's tutorial progress, DataPort.user.data.teachID, to step sets for the Teach
 * overlay, and provides the shared step-list builders those sets use. IsTeach decides whether the
 * tutorial is active, and GetStepData picks the set. The builders set highlight positions, touch
 * sizes and the currBefor codes that StepNext must report. Some choices also depend on whether
 * MainController.instance exists and on the one-shot isFightOue flag. NoTouch hands out a single
 * cached step, and SetBgmVolume lowers the music volume while the tutorial runs.
 */
using System.Collections.Generic;
using UnityEngine;


public class TeachStepManage
{
    public const int In_MainUI = 0;//每次进入都会出现的
    public const int ID_Fight1 = 2;
    public const int ID_Fight2 = 10;
    /// <summary>
    /// Highest teachID that still counts as in the tutorial; IsTeach holds for IDs up to and
    /// including 18.
    /// </summary>
    public const int ID_Max = 18;
    public const int ID_ChangScene = 17;  //切换场景
    public const int ID_EquipStrong = 25;//装备强化

    /// <summary>
    /// One-shot flag read by getData for IDs 2, 10, 22 and 29; each of those reads clears it.
    /// </summary>
    public static bool isFightOue = false;
    /// <summary>
    /// Last tutorial state applied to the music volume; it starts false.
    /// </summary>
    static bool lastTeachForVol = false;

    static SLGTutorialStep noTouchStep = null;
    /// <summary>
    /// Returns false when the user or its data is missing, so no tutorial shows before a session is
    /// loaded.
    /// </summary>
    public static bool IsTeach()
    {
        if(DataPort.user != null && DataPort.user.data != null && (DataPort.user.data.teachID <= TeachStepManage.ID_Max))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Unlisted IDs, ID 17, and IDs 22 and 29 without MainController.instance all give null, which
    /// makes Teach hide the overlay. Each call builds a new set, so step lists are rebuilt on every
    /// reload.
    /// </summary>
    static TeachStep.Teach_Step getData(int TeachID)
    {
        switch (TeachID)
        {
            case 0: return new TeachStep.Teach_Step1();
            case 1: return new TeachStep.Teach_Step2();
            case 2:
                {
                    // With MainController.instance present, a set flag picks the fight-lost set
                    // and is cleared; without it a different set is used.
                    if (MainController.instance)
                    {
                        if (isFightOue)
                        {
                            isFightOue = false;

                            return new TeachStep.Teach_StepFigntLostOut();
                        }
                        return new TeachStep.Teach_Step2();
                    }
                    else
                    {
                        return new TeachStep.Teach_Step3();
                    }
                }
            case 3: return new TeachStep.Teach_Step4();
            case 4: return new TeachStep.Teach_Step5();
            case 5: return new TeachStep.Teach_Step17();
            case 6: return new TeachStep.Teach_Step18();
            case 7: return new TeachStep.Teach_Step4_Close();
            case 8: return new TeachStep.Teach_Step11();
            case 9: return new TeachStep.Teach_Step12();
            case 10:
                {
                    if (MainController.instance)
                    {
                        if (isFightOue)
                        {
                            isFightOue = false;
                            return new TeachStep.Teach_StepFigntLostOut();
                        }
                        return new TeachStep.Teach_Step12();
                    }
                    else
                    {
                        return new TeachStep.Teach_Step13();
                    }
                }
            case 11: return new TeachStep.Teach_Step4();
            case 12: return new TeachStep.Teach_Step5();
            case 13: return new TeachStep.Teach_Step14();
            case 14: return new TeachStep.Teach_Step15();
            case 15: return new TeachStep.Teach_Step4_Close();
            case 16: return new TeachStep.Teach_Step5();
            case ID_ChangScene: return null;
            case ID_Max: return new TeachStep.Teach_ChangeScene();
            case 19: return new TeachStep.Teach_ChangeName();
            case 20: return new TeachStep.Teach_Step11();
            case 21: return new TeachStep.Teach_StepMissionToFight();
            case 22:
                {
                    // The flag is cleared here, but the result is the same either way.
                    if (MainController.instance)
                    {
                        if (isFightOue)
                        {
                            isFightOue = false;
                        }
                        return new TeachStep.Teach_StepMissionToFight();
                    }
                    else
                    {
                        return null;
                    }
                }
            case 23: return new TeachStep.Teach_Step4();
            case 24: return new TeachStep.Teach_StepGetMission();
            case ID_EquipStrong: return new TeachStep.Teach_Step16();
            case 26: return new TeachStep.Teach_Step4();
            case 27: return new TeachStep.Teach_StepGetMission();
            case 28: return new TeachStep.Teach_StepMissionToFignt4();
            case 29:
                {
                    if (MainController.instance)
                    {
                        if (isFightOue)
                        {
                            isFightOue = false;
                        }
                        return new TeachStep.Teach_StepMissionToFignt4();
                    }
                    else
                    {
                        return null;
                    }
                }
            case 30: return new TeachStep.Teach_Step4();
            case 31: return new TeachStep.Teach_StepGetMission();
            case 32: return new TeachStep.Teach_Step6();
            case 33: return new TeachStep.Teach_Step4();
            case 34: return new TeachStep.Teach_StepGetMission();
            case 35: return new TeachStep.Teach_Step9();
        }
        return null;
    }

    public static bool isTeachChangName()
    {
        return DataPort.user.data.teachID == 19;
    }


    /// <summary>
    /// Ignores isRole and returns true only from ID_Max upward: teachID 17 gives false and 18 gives
    /// true.
    /// </summary>
    public static bool TeachCanClick(bool isRole)
    {
        if (DataPort.user.data.teachID < ID_Max)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Expects DataPort.user and its data to be set, since teachID is read without checks.
    /// </summary>
    public static TeachStep.Teach_Step GetStepData()
    {
        TeachStep.Teach_Step returnData = null;
        returnData = getData(DataPort.user.data.teachID);
        return returnData;
    }
    /// <summary>
    /// Six steps, gated by codes 0, 0, 2, 3, none and 4. The second and fifth have no follow
    /// target, so the indicator hides and the non-pierced overlay blocks the whole screen until the
    /// next report. The fifth accepts any nextType, and the last is marked end.
    /// </summary>
    public static List<SLGTutorialStep> MainToFight()
    {
        List<SLGTutorialStep> returnData = new List<SLGTutorialStep>();
        SLGTutorialStep step = new SLGTutorialStep();
        step.name = "中间按钮";
        step.currBefor.Add(0);
        step.setFollow(new Vector3(-2.8f, -565, 0));
        step.maskSize = new Vector2(100, 100);
        step.touchSize = new Vector2(144, 128);
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.currBefor.Add(0);
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.name = "打开选关卡后";
        step.currBefor.Add(2);
        step.setFollow(new Vector3(-258, -328, 0));
        step.touchSize = new Vector2(262, 241);
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.name = "列表选关";
        step.currBefor.Add(3);
        step.setFollow(new Vector3(0f, 226, 0));
        step.touchSize = new Vector2(617, 162);
        step.maskSize = new Vector2(617, 162);
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.name = "进入战斗按钮";
        step.currBefor.Add(4);
        step.setFollow(new Vector3(173, -464, 0));
        step.touchSize = new Vector2(204, 75);
        step.maskSize = new Vector2(204, 75);
        step.mask = false;
        step.end = true;
        returnData.Add(step);
        return returnData;
    }
    /// <summary>
    /// Four steps: the middle button (code 0), travelling (0), a pierced task-dialog step (5) that
    /// leaves the screen usable, then the accept button (1).
    /// </summary>
    public static List<SLGTutorialStep> MainToNpcTalk()
    {
        List<SLGTutorialStep> returnData = new List<SLGTutorialStep>();
        SLGTutorialStep step = new SLGTutorialStep();
        step.name = "点击中间按钮";
        step.currBefor.Add(0);
        step.setFollow(new Vector3(-2.8f, -565, 0));
        step.maskSize = new Vector2(100, 100);
        step.touchSize = new Vector2(144, 128);
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.name = "前往过程";
        step.currBefor.Add(0);
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.name = "打开任务对话框";
        step.currBefor.Add(5);
        step.touchPierced = true;
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.name = "接受任务";
        step.currBefor.Add(1);
        step.setFollow(new Vector3(0, -560, 0));
        step.touchSize = new Vector2(200, 66);
        step.maskSize = new Vector2(200, 66);
        step.touchPierced = false;
        step.mask = false;
        step.end = false;
        returnData.Add(step);
        return returnData;
    }
    /// <summary>
    /// Like MainToNpcTalk without its first two steps; it starts from the continue button, gated on
    /// code 6.
    /// </summary>
    public static List<SLGTutorialStep> MainCompToNpcTalk()
    {
        List<SLGTutorialStep> returnData = new List<SLGTutorialStep>();
        SLGTutorialStep step = new SLGTutorialStep();
        step.name = "点击领奖界面继续任务按钮";
        step.currBefor.Add(6);
        step.setFollow(new Vector3(0, -560, 0));
        step.maskSize = new Vector2(100, 100);
        step.touchSize = new Vector2(144, 128);
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.name = "打开任务对话框";
        step.currBefor.Add(5);
        step.touchPierced = true;
        step.mask = false;
        step.end = false;
        returnData.Add(step);

        step = new SLGTutorialStep();
        step.name = "接受任务";
        step.currBefor.Add(1);
        step.setFollow(new Vector3(0, -560, 0));
        step.touchSize = new Vector2(200, 66);
        step.maskSize = new Vector2(200, 66);
        step.touchPierced = false;
        step.mask = false;
        step.end = false;
        returnData.Add(step);
        return returnData;
    }
    /// <summary>
    /// A single step gated on code 6, returned on its own rather than in a list.
    /// </summary>
    public static SLGTutorialStep FinshMission()
    {
        SLGTutorialStep step = new SLGTutorialStep();
        step.name = "接上一任务中间按钮";
        step.currBefor.Add(6);
        step.setFollow(new Vector3(0, -199, 0));
        step.maskSize = new Vector2(200, 66);
        step.touchSize = new Vector2(200, 66);
        step.mask = false;
        step.end = false;
        return step;
    }
    /// <summary>
    /// Cached after the first call, so every caller shares one instance and any change to it is
    /// seen by all. It has no follow target, mask, message or piercing, so applying it hides the
    /// indicator and blocks every touch.
    /// </summary>
    public static SLGTutorialStep NoTouch()
    {
        if (noTouchStep != null)
        {
            return noTouchStep;
        }
        SLGTutorialStep step = new SLGTutorialStep();
        step.currBefor.Add(0);
        step.mask = false;
        step.end = false;
        noTouchStep = step;
        return noTouchStep;
    }
    /// <summary>
    /// Changes the playlist volume only when IsTeach differs from the last applied state. Because
    /// lastTeachForVol starts false, a first call outside the tutorial leaves the volume untouched.
    /// A call inside sets 0.6, and a later call after leaving sets 1.
    /// </summary>
    public static void SetBgmVolume()
    {
        if (lastTeachForVol == IsTeach())
        {
            return;
        }
        lastTeachForVol = IsTeach();
        if (lastTeachForVol)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume = 0.6f;
        }
        else
        {
            DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume = 1;
        }
    }
}
