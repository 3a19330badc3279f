namespace TowerUI
{
    /// <summary>
    /// A mount in the tower team picker: positionTower is true while it goes with the team.
    /// </summary>
    public class TowerRideVO
    {
        public User_ride pvo;
        public bool positionTower;

        public TowerRideVO(User_ride _pvo)
        {
            pvo = _pvo;
            positionTower = _pvo.equipTower;
        }
    }
}
