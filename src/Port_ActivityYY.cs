/*
 * Groups eight activity sub-ports, each created when this object is constructed and exposed as a
 * public field. Destroy forwards to every sub-port's Destroy in declaration order and leaves the
 * fields pointing at the same instances.
 */
using LitJson;
public class Port_ActivityYY : IPort {
    public Port_PlanSnatch planSnatch = new Port_PlanSnatch();//夺宝
    public Port_PlanSnatchLog planSnatchLog = new Port_PlanSnatchLog();
    public Port_PlanShop planShop = new Port_PlanShop();//折扣购
    public Port_LuckyGame planLuckyGame = new Port_LuckyGame();//翻牌 
    public Port_LuckyGameLog planLuckGameLog = new Port_LuckyGameLog();
    public Port_planTreasure planTreasure = new Port_planTreasure();
    public Port_PlanTreasureLog planTreasureLog = new Port_PlanTreasureLog();
    public Port_GameEgg gameEgg = new Port_GameEgg(); 

   
    public void Destroy() {
        planSnatch.Destroy();
        planSnatchLog.Destroy();
        planShop.Destroy();
        planLuckyGame.Destroy();
        planLuckGameLog.Destroy();
        planTreasure.Destroy();
        planTreasureLog.Destroy();
        gameEgg.Destroy();
    }
}
