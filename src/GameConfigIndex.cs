/// <summary>
/// Index of a value in a game config entry (GameConfigName) that holds a list.
/// </summary>
public enum GameConfigIndex
{
	// equipMasterData: strengthen master lv max, strengthen levels a master tier, refine master lv max, refine levels a tier
	EQUIP_MASTER_DATA_EQUIPMASTER_STRENGHTEN_LVMAX = 0,
	EQUIP_MASTER_DATA_EQUIPMASTER_STRENGHTEN_RANGE = 1,
	// equipLvMax
	EQUIP_LV_MAX = 0,
}
