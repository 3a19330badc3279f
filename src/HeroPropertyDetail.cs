/*
 * Builds two text blocks from the pet handed over through the view pipeline: combat stats from
 * Data.Property and advance rates from the pet's base config, written into the first and second
 * entries of txtProperty, which therefore needs at least two.
 */
using UnityEngine;

/// <summary>
/// Read-only stat sheet for a pet; Data is the pet its opener hands to this view (the "HeroUpPropDetail" entry in UIViewPipeline).
/// </summary>
public class HeroPropertyDetail : UIViewController<User_pet>
{
	[SerializeField]
	private UnityEngine.UI.Text[] txtProperty;

	public override void UpdateUI()
	{
		Property property=Data.Property;
		string propertyInfo=string.Empty;
		string propertyInfo2=string.Empty;
		// Flat stats use f0 and round to whole numbers, while rate stats use p0, which multiplies
		// by 100 and adds a percent sign, so a critRate of 0.153 shows as 15 with a percent sign.
		propertyInfo=Property.GetFieldName(PropertyField.Hp)+": "+property.hp.ToString("f0")+"\n"
			+Property.GetFieldName(PropertyField.Attack)+": "+property.attack.ToString("f0")+"\n"
			+Property.GetFieldName(PropertyField.PDef)+": "+property.pDef.ToString("f0")+"\n"
			+Property.GetFieldName(PropertyField.MDef)+": "+property.mDef.ToString("f0")+"\n"
			+Property.GetFieldName(PropertyField.CritRate)+": "+property.critRate.ToString("p0")+"\n"
			+Property.GetFieldName(PropertyField.HitRate)+": "+property.hitRate.ToString("p0")+"\n"
			+Property.GetFieldName(PropertyField.CritDamageRate)+": "+property.critDamageRate.ToString("p0")+"\n"
			+Property.GetFieldName(PropertyField.Physical)+": "+property.physical.ToString("f0")+"\n"
			+Property.GetFieldName(PropertyField.AdditionalDamage)+": "+property.additionalDamage.ToString("f0");
		
		Base_pet basePet=Data.BasePet;
		// Advance rates are printed raw with a literal % appended, so they are taken to be in
		// percent units already; the double newline after the miss rate sets the remaining lines
		// apart.
		propertyInfo2=Property.GetFieldName(PropertyField.HpAdvanceRate)+": "+basePet.hpAdvanceRate+"%\n"
			+Property.GetFieldName(PropertyField.AttackAdvanceRate)+": "+basePet.attackAdvanceRate+"%\n"
			+Property.GetFieldName(PropertyField.PDefAdvanceRate)+": "+basePet.pDefAdvanceRate+"%\n"
			+Property.GetFieldName(PropertyField.MDefAdvanceRate)+": "+basePet.mDefAdvanceRate+"%\n"
			+Property.GetFieldName(PropertyField.MissRate)+": "+property.missRate.ToString("p0")+"\n\n"
			+Property.GetFieldName(PropertyField.CritReductionRate)+": "+property.critReductionRate.ToString("p0")+"\n"
			+Property.GetFieldName(PropertyField.HitRecover)+": "+property.hitRecover.ToString("f0")+"\n"
			+Property.GetFieldName(PropertyField.DamageReduction)+": "+property.damageReduction.ToString("f0");

		txtProperty[0].text=propertyInfo;
		txtProperty[1].text=propertyInfo2;
	}
	
	/// <summary>
	/// Data is fetched before showing, which triggers UpdateUI with the pet placed in the pipeline
	/// under "HeroUpPropDetail".
	/// </summary>
	protected override void OnBeforeShow()
	{
		Data=(User_pet)UIViewPipeline.Get("HeroUpPropDetail");
	}
}
