/*
 * Shows the result of a rune rise. It plays a sound on Start, reads the HeroPetRuneUpData passed
 * under "HeroPetRuneUpSucceed", and lists hp, attack, physical defence and magic defence before
 * the rise beside the same four values afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroPetRuneUpSucceed : UIViewController<User_pet>
{
    [SerializeField] private HeroModel model;
    [SerializeField] private Text[] txtContent;
    [SerializeField] private Text txtName;
    [SerializeField] private Text[] txt_Property;

    Property pty;

    void Start()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("StarUp");
    }

    protected override void OnBeforeShow()
    {
        // OnBeforeShow must run before UpdateUI, since UpdateUI reads both pty and Data.
        HeroPetRuneUpData data = ((HeroPetRuneUpData)UIViewPipeline.Get("HeroPetRuneUpSucceed", false));
        pty = data.pty;
        this.Data = data.userPet;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        model.Data = Data;

        txtName.text = Data.BasePet.name + "+" + Data.upgrade;
        User_pet prePet = Data.Copy();
        Property lastPro = this.Data.Property;
        Property prePro = pty;

        // txt_Property[0] pre
        // txt_Property[1] last
        txt_Property[0].text = Property.GetFieldName(PropertyField.Hp) + ":" + prePro.hp.ToString("N0") + "\n" +
            Property.GetFieldName(PropertyField.Attack) + ":" + prePro.attack.ToString("N0") + "\n" +
            Property.GetFieldName(PropertyField.PDef) + ":" + prePro.pDef.ToString("N0") + "\n" +
            Property.GetFieldName(PropertyField.MDef) + ":" + prePro.mDef.ToString("N0");
        // The second text shows the refreshed pet's current property, formatted with N0 like the
        // first.
        txt_Property[1].text = Property.GetFieldName(PropertyField.Hp) + ":" + lastPro.hp.ToString("N0") + "\n" +
            Property.GetFieldName(PropertyField.Attack) + ":" + lastPro.attack.ToString("N0") + "\n" +
            Property.GetFieldName(PropertyField.PDef) + ":" + lastPro.pDef.ToString("N0") + "\n" +
            Property.GetFieldName(PropertyField.MDef) + ":" + lastPro.mDef.ToString("N0");
    }
}

/// <summary>
/// Plain carrier filled by HeroPetPropertyController: pty before the rise request, userPet from the
/// rise callback.
/// </summary>
public class HeroPetRuneUpData
{
    public User_pet userPet;
    public Property pty;
}
