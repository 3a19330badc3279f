namespace TowerUI
{
    /// <summary>
    /// A pet in the tower team picker: positionTower is its stand (1-5), 0 while not on the team.
    /// </summary>
    public class TowerPetVO
    {
        public User_pet pvo;
        public int positionTower;

        public TowerPetVO(User_pet _pvo)
        {
            pvo = _pvo;
            positionTower = _pvo.positionTower;
        }
    }
}
