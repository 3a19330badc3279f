/*
 * Friendly companion that trails a target object and attacks in the direction it faces.
 * FixedUpdate moves it toward the target plus offset and mirrors the target's flip. From 1 s after
 * Start and every 3 s after that, InitFairyVars locks the first opponent and plays Attack when an
 * opponent lies on its facing side.
 */
using UnityEngine;
using Battle;

public class Fairy : RoleBase{
	[HideInInspector]
	public GameObject target;
	public Vector3 offset;
	public float speed;

	private Transform transf;
	private float orginScaleX;
	private Vector3 vecScale;

	#region init
	/// <summary>
	/// Base Awake is not called; only the references, animator and hit particles are set, and the
	/// role is tagged Friend.
	/// </summary>
	protected override void Awake ()
	{
		m_stageObject = this;
		m_gameObject = gameObject;
		m_transform = transform;

        animator = gameObject.GetComponentInChildren<Animator>();
        defaultHitParticle = GetComponentInChildren<DefaultHitParticle>();
		ProcessApplyRootMotion();
        originalInfo.animator = animator;
        SetTag("Friend");
	}

	protected override void Start()
	{	
		InitCustomSMBs();

		transf = this.transform;
		// The original x scale is kept so move can flip from it.
		orginScaleX = transf.localScale.x;
		vecScale = transf.localScale;

		this.InvokeRepeating ("InitFairyVars", 1.0f, 3.0f);
	}

	public void InitTarget(GameObject go){
		target = go;
	}


    private void InitFairyVars()
	{
        // No attack happens when no opponent lies on the facing side.
        if (!IsButtle()) return;
        IHit target = GetEnemy();
        if (target != null)
        {
            lockTargets = new IHit[] { target };
        }
        else
        {
            lockTargets = new IHit[] { };
        }
        animator.CrossFadeInFixedTime("Attack", 0f);
        curretStuts = "Attack";
	}

    private bool IsButtle()
    {
        // Opponents at or right of the fairy's x go into left and the rest into right. Facing
        // right needs one in left; facing left needs one in right.
        int left = 0;
        int right = 0;
        foreach (RoleBase role in GameInfo.OpponentStageObjects.All)
        {
            if (role.transform.position.x >= transform.position.x)
            {
                ++left;
            }
            else
            {
                ++right;
            }
        }

        if (right == 0 && left == 0)
        {
            return false;
        }
        else if (this.Face == "right" && left >= 1)
        {
            return true;
        }
        else if (this.Face == "left" && right >= 1)
        {
            return true;
        }
        return false;
    }

    private IHit GetEnemy()
    {
        // Always the first opponent; IsButtle returns true only when at least one exists.
        int roleIndex = 0;
        return GameInfo.OpponentStageObjects.All[roleIndex];
    }
	#endregion

    #region update
    protected void move() {
        // Lerps by deltaTime × speed; from FixedUpdate with a 0.02 s step and speed 5, each step
        // covers 10% of the remaining gap. target must be set through InitTarget first.
        transf.position = Vector3.Lerp(transf.position, target.transform.position + offset, Time.deltaTime * speed);

        // A target x scale below 1 gives the fairy its negated original scale, and the sign of the
        // result sets the facing.
        if (target.transform.localScale.x < 1) {
			vecScale.x = orginScaleX * -1f;
		} else {
			vecScale.x = orginScaleX;
		}
		transf.localScale = vecScale;
        if (transf.localScale.x > 0)
        {
            SetFace("right");
        }
        else
        {
            SetFace("left");
        }
	}    

    protected override void FixedUpdate()
    {
        move();
    }

    protected override void LateUpdate()
    {
    }
    #endregion
}
