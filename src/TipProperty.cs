/*
 * Displays a list of property names and values and slides the panel vertically. TipPropertyVo
 * supplies the Property, the fields to show and whether the text animates. UpdateUI writes one
 * name/value row per field and plays each text animator. Update moves localPosition.y by tween
 * units each frame: toward target[0] when direction is -1, toward target[1] when it is 1. It sets
 * direction to 0 on arrival and skips everything while isPlay is false; callers start a slide
 * through SetTarget and setDirection.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPropertyVo
{
    public Property propData;
    public bool animationPlay = false;
    public string color = "#ffffff";
    /// <summary>
    /// txtProperty and txtPropertyName are indexed by position in this array, so each needs at
    /// least as many entries as it has.
    /// </summary>
    public PropertyField[] propertyfield = { PropertyField.Hp, PropertyField.Attack, PropertyField.PDef, 
        PropertyField.MDef, PropertyField.AdditionalDamage, PropertyField.DamageReduction};
}

public class TipProperty : UIViewController<TipPropertyVo>
{
    [SerializeField]
    private Text[] txtProperty;

    [SerializeField]
    private Text[] txtPropertyName;

    [SerializeField]
    private Animator[] txtAnimator;
    [SerializeField]
    private GameObject main;
    [SerializeField]
    private GameObject mainNon;
    

    private Vector3 targetPosition;
    
    public bool isPlay = true;
    /// <summary>
    /// target[0] is the stop used when moving down, and target[1] is the stop used when moving up.
    /// </summary>
    private int[] target = new int[] { -255, 0 };
    private int direction = -1;
    /// <summary>
    /// The step is a fixed distance per frame rather than per second, so the slide takes a set
    /// number of frames.
    /// </summary>
    private float tween = 20f;

    void Start()
    {
        
    }

    void Update()
    {
       
        if (!isPlay)
            return;
        Vector3 pos = transform.localPosition;
        float _pos = 0;
        // Moving down from y 0 toward -255 takes 13 frames: after 12 steps y is -240, and the 13th
        // step reaches -260, which is clamped to -255 before direction becomes 0.
        switch (direction)
        {
            case -1://向下移动
                _pos = pos.y - tween;
                if (_pos <= target[0])
                {
                    _pos = target[0];
                    transform.localPosition = new Vector3(pos.x, _pos, pos.z);
                    direction = 0;
                }
                break;
            case 0:                        
                break;
            case 1://向上移动
                _pos = pos.y + tween;
                if (_pos >= target[1])
                {
                    _pos = target[1];
                    transform.localPosition = new Vector3(pos.x, _pos, pos.z);
                    direction = 0;
                }
                break;
        }
        // On arrival the clamped position has already been written and direction is 0, so this
        // line writes only the intermediate steps.
        if (direction != 0)
        {
            transform.localPosition = new Vector3(pos.x, _pos, pos.z);
        }

        
    }
    public override void UpdateUI()
    {
        base.UpdateUI();

        for (int i = 0; i < Data.propertyfield.Length; i++)
        {
            // These defaults are kept for any field that none of the cases below handles.
            PropertyField pf = PropertyField.Hp;
            string vl = Data.propData.hp.ToString("N0");
            switch (Data.propertyfield[i])
            {
                case PropertyField.Hp:
                    pf = PropertyField.Hp;
                    vl = Data.propData.hp.ToString("N0");
                    break;
                case PropertyField.Attack:
                    pf = PropertyField.Attack;
                    vl = Data.propData.attack.ToString("N0");
                    break;
                case PropertyField.PDef:
                    pf = PropertyField.PDef;
                    vl = Data.propData.pDef.ToString("N0");
                    break;
                case PropertyField.MDef:
                    pf = PropertyField.MDef;
                    vl = Data.propData.mDef.ToString("N0");
                    break;
                case PropertyField.AdditionalDamage:
                    pf = PropertyField.AdditionalDamage;
                    // The "p0" format gives a whole-number percentage, and removing spaces makes
                    // cultures that write "15 %" display "15%"; 0.15 becomes "15%".
                    vl = Data.propData.additionalDamage.ToString("p0").Replace(" ", string.Empty);
                    break;
                case PropertyField.DamageReduction:
                    pf = PropertyField.DamageReduction;
                    vl = Data.propData.damageReduction.ToString("p0").Replace(" ", string.Empty); ;
                    break;
                case PropertyField.CritDamageRate:
                    pf = PropertyField.CritDamageRate;
                    vl = Data.propData.critDamageRate.ToString("p0").Replace(" ", string.Empty);
                    break;
                case PropertyField.CritReductionRate:
                    pf = PropertyField.CritReductionRate;
                    vl = Data.propData.critReductionRate.ToString("p0").Replace(" ", string.Empty);
                    break;
            }
            txtPropertyName[i].text = Property.GetFieldName(pf) + ":";
            txtProperty[i].text = vl;
        }

        // Every animator plays RideTextAnimation when animationPlay is set, and plays Empty
        // otherwise, so the text stays still.
        foreach( Animator _animator in txtAnimator) {
            if (Data.animationPlay)
            {
                _animator.Play("RideTextAnimation");
            }
            else {
                _animator.Play("Empty");
            }
        }


    }
    public void SetTarget(int[] target)
    {
        // The caller's array is stored by reference, so later changes to it move the stops, and it
        // must hold at least two values.
        this.target = target;
    }
    public void setDirection(int value)
    {
        direction = value;
    }
    public void SetVisible(bool value)
    {
        // main and mainNon are switched in opposite directions, so exactly one of them is active.
        main.SetActive(value);
        mainNon.SetActive(!value);
    }
}
