namespace TowerUI
{
    /// <summary>
    /// A mount in the tower team picker: positionTower is 1 while it goes with the team, else 0.
    /// </summary>
    public class TowerRideVO
    {
        public User_ride pvo;
        public int positionTower;

        public TowerRideVO(User_ride _pvo)
        {
            pvo = _pvo;
            positionTower = _pvo.equipTower ? 1 : 0;
        }
    }
}
