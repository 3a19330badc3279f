/*
 * Zooms the camera during a skill, driven by the skill's progress fraction. SkillZoomVo holds the
 * phase points and target size. SkillZoom copies one when a skill starts; each OnUpdateSkill call
 * then tweens curCameraSize toward the hold size at timeStartZoom, ensures it is there at
 * timeStartHold, and drops the zoom at timeEndHold. Only one role's zoom runs at a time.
 */
using DG.Tweening;
using UnityEngine;

public class SkillZoomVo {
    public int roleHash;
    public float timeStartZoom;
    public float timeStartHold;
    public float timeEndHold;
    public bool isAdd;
    public float cameraSize;

    public SkillZoomVo(int roleHash) {
        this.roleHash = roleHash;
        DefaultConfit();
    }

    /// <summary>
    /// Phases start at 10%, 40% and 80% of the skill, with the hold size 2 above the camera's end
    /// field.
    /// </summary>
    private void DefaultConfit() {
        timeStartZoom = 0.1f;
        timeStartHold = 0.4f;
        timeEndHold = 0.8f;
        isAdd = true;
        cameraSize = 2;
    }

    public SkillZoomVo Clone() {
        return new SkillZoomVo(roleHash) {
            timeStartZoom = timeStartZoom,
            timeStartHold = timeStartHold,
            timeEndHold = timeEndHold,
            isAdd = isAdd,
            cameraSize = cameraSize
        };
    }
}

public class SkillZoom : BaseISingleton<SkillZoom> {

    private SkillZoomVo zoomVo;
    private float holdCameraSize;
    private SkillZoomState curState;

    /// <summary>
    /// Only exposed; nothing here applies it to the camera.
    /// </summary>
    public float curCameraSize { get; private set; }
    public bool isHandling { get { return zoomVo != null; } }

    public void OnUpdateSkill(float skillFrameRate, float skillTotalTime, SkillZoomVo vo) {
        // && binds tighter than ||, so calls are ignored for a different role while a zoom runs,
        // or when none runs and the skill is already past its end.
        if (isHandling && (vo.roleHash != zoomVo.roleHash) || !isHandling && skillFrameRate >= vo.timeEndHold) {
            return;
        }
        if (!isHandling) {
            StartSkillCamera(vo);
        }
        if (skillFrameRate >= zoomVo.timeEndHold) {
            if (curState != SkillZoomState.EndHold) {
                curState = SkillZoomState.EndHold;
                CancelSkillCamera();
            }
        } else if (skillFrameRate >= zoomVo.timeStartHold) {
            if (curState != SkillZoomState.StartHold) {
                curState = SkillZoomState.StartHold;
                if (curCameraSize != holdCameraSize) {
                    ITweenCameraSize(curCameraSize, holdCameraSize, skillTotalTime * 0.1f);
                }
            }
        } else if (skillFrameRate >= zoomVo.timeStartZoom) {
            if (curState != SkillZoomState.StartZoom) {
                curState = SkillZoomState.StartZoom;
                // The tween lasts the time left until the hold point: a 2 s skill at 0.1 takes 2 ×
                // 0.3 = 0.6 s.
                ITweenCameraSize(curCameraSize, holdCameraSize, skillTotalTime * (vo.timeStartHold - skillFrameRate));
            }
        }
    }

    /// <summary>
    /// Tweens a local value and copies it into curCameraSize at each step; the tween is tagged with
    /// this GameObject so that CancelSkillCamera kills it.
    /// </summary>
    private void ITweenCameraSize(float form, float to, float time) {
        float v = form;
        DOTween.To(() => v, x => v = x, to, time).OnUpdate(() => curCameraSize = v).SetTarget(gameObject);
    }

    private void StartSkillCamera(SkillZoomVo vo) {
        zoomVo = vo.Clone();
        // A new zoom never begins past timeEndHold, so EndHold serves as "no phase run yet".
        curState = SkillZoomState.EndHold;
        if (vo.isAdd) {
            holdCameraSize = CameraManager.I.endCameraField + vo.cameraSize;
        } else {
            holdCameraSize = vo.cameraSize;
        }
        curCameraSize = CameraManager.I.curCameraField;
    }

    private void CancelSkillCamera() {
        zoomVo = null;
        DOTween.Kill(gameObject);
    }

    public void CancelSkillCamera(int roleHash) {
        if (isHandling && (zoomVo.roleHash == roleHash)) {
            CancelSkillCamera();
        }
    }
}
