// 主城中点到的玩家信息
public class TipUserInfoCityVo : TipUserInfoVo
{
}
