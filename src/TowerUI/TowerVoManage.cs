using System;
using System.Collections.Generic;

namespace TowerUI
{
    /// <summary>
    /// The tower team being set up: every pet and mount the player owns, starting from the team
    /// last sent to the server. Only one lives at a time (instance).
    /// </summary>
    public class TowerVoManage
    {
        public static TowerVoManage instance;

        public Action<TowerPetVO> onPetValueChanged;
        public Action<TowerRideVO> onRideValueChanged;

        private List<TowerPetVO> listPet = new List<TowerPetVO>();
        private List<TowerRideVO> listRide = new List<TowerRideVO>();

        public TowerVoManage()
        {
            instance = this;
            List<User_pet> pets = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < pets.Count; i++)
            {
                // a pet with shards only (level 0) is not recruited yet
                if (DataPort.pet.IsPetUserHave(pets[i]))
                {
                    listPet.Add(new TowerPetVO(pets[i]));
                }
            }
            List<User_ride> rides = DataPort.ride.GetUserRides(false);
            for (int i = 0; i < rides.Count; i++)
            {
                listRide.Add(new TowerRideVO(rides[i]));
            }
            // a pet healed or revived, a mount revived: the server's reply changes it in its store, and the team shows it again
            DataPort.pet.onValueChanged += PetChanged;
            DataPort.ride.onValueChanged += RideChanged;
        }

        void PetChanged(User_pet pet)
        {
            TowerPetVO vo = listPet.Find(p => p.pvo == pet);
            if (vo != null && onPetValueChanged != null) onPetValueChanged(vo);
        }

        void RideChanged(User_ride ride)
        {
            TowerRideVO vo = listRide.Find(r => r.pvo == ride);
            if (vo != null && onRideValueChanged != null) onRideValueChanged(vo);
        }

        public void remove()
        {
            onPetValueChanged = null;
            onRideValueChanged = null;
            DataPort.pet.onValueChanged -= PetChanged;
            DataPort.ride.onValueChanged -= RideChanged;
            if (instance == this)
            {
                instance = null;
            }
        }

        public List<TowerPetVO> GetListPet()
        {
            return listPet;
        }

        public List<TowerRideVO> GetListRide()
        {
            return listRide;
        }

        /// <summary>
        /// The pets on the team, by stand.
        /// </summary>
        public List<TowerPetVO> GetListPetPositionVO()
        {
            List<TowerPetVO> list = listPet.FindAll(p => p.positionTower > 0);
            list.Sort((a, b) => a.positionTower.CompareTo(b.positionTower));
            return list;
        }

        public TowerPetVO GetPetBuyID(int id)
        {
            return listPet.Find(p => p.pvo.id == id);
        }

        /// <summary>
        /// Takes a pet off the team, or puts it on the first free stand while stands are open:
        /// three, plus the fourth and fifth from the levels in Base_init.TeamPosAddArr.
        /// </summary>
        public void setPetFormatUpDown(TowerPetVO vo)
        {
            if (vo == null)
            {
                return;
            }
            if (vo.positionTower > 0)
            {
                vo.positionTower = 0;
            }
            else
            {
                int max = 3;
                for (int i = 4; i <= 5; i++)
                {
                    if (DataPort.pet.FormationPosOpenLv(i) <= DataPort.user.data.lv)
                    {
                        max++;
                    }
                }
                List<TowerPetVO> team = GetListPetPositionVO();
                if (team.Count >= max)
                {
                    return;
                }
                int pos = 1;
                while (team.Exists(p => p.positionTower == pos))
                {
                    pos++;
                }
                vo.positionTower = pos;
            }
            if (onPetValueChanged != null) onPetValueChanged(vo);
        }

        public TowerRideVO GetRideFormat()
        {
            return listRide.Find(r => r.positionTower);
        }

        public TowerRideVO GetRideBaseID(int baseId)
        {
            return listRide.Find(r => r.pvo.rid == baseId);
        }

        /// <summary>
        /// Takes the mount off the team, or makes it the team's one mount.
        /// </summary>
        public void setRideFormatUpDown(TowerRideVO vo)
        {
            if (vo == null)
            {
                return;
            }
            if (vo.positionTower)
            {
                vo.positionTower = false;
            }
            else
            {
                for (int i = 0; i < listRide.Count; i++)
                {
                    listRide[i].positionTower = false;
                }
                vo.positionTower = true;
            }
            if (onRideValueChanged != null) onRideValueChanged(vo);
        }
    }
}
