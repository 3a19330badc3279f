/*
 * Keeps a screen-space health bar, with an optional class portrait, positioned over a world-space
 * character. Start reparents the bar under the "container" object and shows the portrait for
 * "Role" data. From then on, LateUpdate projects a point above the character through the main
 * camera and back through the UI camera every frame. SetBlood turns current and total health into
 * the fill amount and the frame sprite, and hides or restores the bar by zeroing or resetting its
 * scale when CanDestroy is false. SetEnabled and SetEnabled2 hide it the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodTrack : MonoBehaviour
{
    [SerializeField]
    private Sprite[] CareerArray;  //玩家头像
    [SerializeField]
    private Image bloodSlider;//血条
    [SerializeField]
    private Image CareerImage;//职业头像
    [SerializeField]
    private Image bloodImage;//血条外框
    [SerializeField]
    private Sprite[] _sprite;
    //ui摄像机
    private Camera uiCamera;
    //头顶挂载高度
    private float hight;
    //血量为0时是否可销毁
    public bool CanDestroy = true;
    //挂载角色
    public GameObject RoleObject;
    public RoleBase _base;
    //挂载高度
    public float h = 0;
    //数据高度
    public float dataH = 0;
    /// <summary>
    /// 是否计算高度；
    /// </summary>
    public bool IsHight = false;
    /// <summary>
    /// 是否固定高度
    /// </summary>
    public bool FixHight = false;
    //X偏移高度
    public float offSetX = 0;
    //记录上一帧画布点位
    public float APoint = 0;

    public float ApramHight = 0.0f;
    //交互主摄像机
    private Camera mainCamera;
    //记录当前obj
    private RectTransform r;
    /// <summary>
    /// Scale
    /// </summary>
    float _Scale  =0.8f;
    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        // Must run first: it fills uiCamera and sets the parent before the position is read below.
        SetParent();
        if (_base != null && _base.Data != null && _base.Data.type != null && _base.Data.type == "Role")
        {
          
            Sprite _img = CareerArray[_base.career - 1];
            CareerImage.sprite = _img;
            CareerImage.SetNativeSize();
        }
        // A height of 0 means unset and falls back to 2.5 world units above the character.
        if (h == 0)
        {
            h = 2.5f;
        }
        dataH = h;
        if (RoleObject != null)
        {
            gameObject.transform.position = new Vector3(RoleObject.transform.position.x, RoleObject.transform.position.y + h, 0);
        }

        this.hight = gameObject.transform.position.y;
        ApramHight = this.hight;

        // Only an orthographic size of 20 (truncated to int) changes the scale here, shrinking the
        // bar to 0.52.
        SetlocalScale((int)Camera.main.orthographicSize);
        r = transform.GetComponent<RectTransform>();
        mainCamera = Camera.main;
        
    }

    /// <summary>
    /// 血量控制
    /// </summary>
    /// <param name="current"></param>
    /// <param name="total"></param>
    public void SetBlood(float current, float total)
    {
        // Example: current 25 and total 100 give a fill of 0.25, which selects _sprite[1].
        bloodSlider.fillAmount = current / total;
        SetIamgeSprite(bloodSlider.fillAmount);
        // When CanDestroy is true, the scale is left alone at any fill.
        if (bloodSlider.fillAmount <= 0)
        {
            if (! CanDestroy)
            {
                gameObject.transform.localScale = new Vector3(0, 0, 0);
                return ;
            }
        }else if (! CanDestroy)
        {
            // A zero x scale marks the bar hidden at zero health, so it is shown again once health
            // comes back above zero.
            if (gameObject.transform.localScale.x == 0)
            {
                gameObject.transform.localScale = new Vector3(_Scale, _Scale, 0);
            }
        }
    }

    /// <summary>
    /// 设置血条图片
    /// </summary>
    /// <param name="_v"></param>
    void SetIamgeSprite(float _v)
    {
        // Only "Role" bars change frame sprite; other types keep the assigned frame.
        if (_base.Data.type == "Role")
        {
            if (_v < 0.1f)
            {
                bloodImage.sprite = _sprite[2];
            }
            else if (_v >= 0.1f && _v < 0.3f)
            {
                bloodImage.sprite = _sprite[1];
            }
            else
            {
                bloodImage.sprite = _sprite[0];
            }
        }
    }

    /// <summary>
    /// 跟随角色位置
    /// </summary>
    public void LateUpdate()
    {
        // LateUpdate runs after this frame's Update calls, so the bar follows where the character
        // ended up. Because it only runs while enabled, disabling the component also stops the
        // following.
        SetMove();
    }

    /// <summary>
    ///将角色头顶血条位置赋值给血条
    /// </summary>
    public void SetMove()
    {
        if (_base == null || _base.m_transform == null || _base.gameObject == null)
        {
            return;
        }

        Vector3 pos;


        // Height comes from the role's own getHrutHight, unless FixHight pins it to half a unit
        // above the RoleObject's y.
        float hight = _base.getHrutHight();

        if (FixHight)
        {
            hight = RoleObject.transform.position.y + 0.5f;
        }

        Vector3 v3 = new Vector3(RoleObject.transform.position.x + offSetX, hight, 0);
        // Projects the world point through the gameplay camera, then maps that screen point onto
        // the bar's rect plane as seen by uiCamera.
        Vector2 v2 = RectTransformUtility.WorldToScreenPoint(mainCamera, v3);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(r, v2, uiCamera,out pos);

        transform.position = pos;
    }

    /// <summary>
    /// 修改挂载高度
    /// </summary>
    /// <param name="_Distance"></param>
    public void SetHeightLift(float _Distance)
    {
        ApramHight += _Distance;
    }
    /// <summary>
    /// 设置血条大小
    /// </summary>
    public void SetlocalScale(int scale = 0)
    {
        if (scale == 20)
        {
            gameObject.transform.localScale = new Vector2(0.52f, 0.52f);
        }
    }

    public void SetSiblingIndex()
    {
        if (_base && _base.IsMainRole && gameObject)
        {
            var rect = gameObject.GetComponent<RectTransform>();
            rect.SetSiblingIndex(rect.childCount - 1);
        }
    }
    /// <summary>
    /// 设置挂载的父对象
    /// </summary>
    public void SetParent()
    {
        uiCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        gameObject.transform.SetParent(GameObject.FindGameObjectWithTag("container").transform);

        gameObject.transform.localScale = new Vector2(_Scale, _Scale);
    }

    /// <summary>
    /// 设置血条是否可用get hide
    /// </summary>
    /// <param name="isbool"></param>
    public void SetEnabled(bool isbool = false)
    {
        // Always hides the bar by scale; the component is also disabled only when isbool is false.
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        if (!isbool)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// 设置是否显示血条 show hide
    /// </summary>
    /// <param name="ib"></param>
    public void SetEnabled2(bool ib)
    {
        // Showing restores _Scale and re-enables following; hiding zeroes the scale and stops
        // LateUpdate.
        if (ib)
        {
            this.enabled = true;
            gameObject.transform.localScale = new Vector3(_Scale, _Scale, 0);
        }
        else
        {
            this.enabled = false;
            gameObject.transform.localScale = new Vector3(0, 0, 0);
        }
    }
}
