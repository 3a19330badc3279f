/*
 * Loads a mount prefab from the town/ui bundle, parents it under a given transform, and controls
 * its animation, Spine skin and grey display. CreateRidingAPet splits the load id on '_'. The
 * first part names the asset, and when more parts exist the whole id is used as the skin name.
 */
using System;
using UnityEngine;

/// <summary>
/// 骑宠Model
/// </summary>
public class RidingAPetModel : MonoBehaviour
{
    //动作
    public const string RUN = "Run";//跑
    public const string IDLE = "Idle";//默认站

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Spine.Unity.SkeletonRenderer skeletonRenderer;

    Material material;
    Shader shader;

    public GameObject roleObj;
    /// <summary>
    /// 创建骑宠Model
    /// </summary>
    public static void CreateRidingAPet(string _loadId, Transform _layer, Action<RidingAPetModel> _onComplete, bool _isStopAni = false)
    {
        RidingAPetModel ridingAPet = null;
        string[] loadIds = _loadId.ToArray('_');

        // The callback runs once loading ends; if the asset is missing, the caller receives null.
        AppLoad.LoadAsset("town/ui", loadIds[0], () =>
        {
            GameObject obj = LoadManager.GetBundleAsset<GameObject>("town/ui", loadIds[0]);
            if(obj != null)
            {
                obj = GameObject.Instantiate(obj) as GameObject;
                ridingAPet = obj.GetComponent<RidingAPetModel>();
                ridingAPet.transform.SetParent(_layer, false);

                ridingAPet.SetAction();

                // The caller is notified before the skin is applied and the animator is slowed, so
                // code in the callback sees the default skin and a running animation.
                _onComplete?.Invoke(ridingAPet);

                if (ridingAPet.skeletonRenderer != null && loadIds.Length > 1)
                {
                    ridingAPet.skeletonRenderer.skeleton.SetSkin(_loadId);
                    ridingAPet.skeletonRenderer.skeleton.SetSlotsToSetupPose();
                }

                if(_isStopAni)
                {
                    // A tiny nonzero speed holds the Idle pose almost still instead of playing it.
                    ridingAPet.animator.speed = 0.0000001f;
                }
            }
            else
            {
                _onComplete?.Invoke(ridingAPet);
            }
        });
    }

    private void MaterialT()
    {
        // Renderer.material gives this object its own material instance, which OnDestroy destroys.
        // The first shader seen is kept so that setGrey(false) can restore it after the grey
        // shader was applied.
        material = skeletonRenderer.gameObject.GetComponent<MeshRenderer>().material;
        if(shader==null)
        {
            shader = material.shader;
        }
    }
    /// <summary>
    /// 动作
    /// </summary>
    public void SetAction(string _action = IDLE)
    {
        animator.PlayInFixedTime(_action);
    }

    public void setGrey(bool _grey) {
        if(material==null) {
            MaterialT();
        }

        if(_grey) {
            material.shader = Resources.Load<Shader>("GreyShader");
            material.color = new Color(0f,0f,0f, material.color.a);
        } else {
            material.shader = shader;
        }
    }

    private void OnDestroy()
    {
        Destroy(material);
        roleObj = null;
        material = null;
        shader = null;
    }
}
