/*
 * Battle role for an attacking building: its approach and forward moves are empty overrides, it
 * always reports a steel body, and it can turn only until the start selection has passed.
 */
using UnityEngine;

namespace Battle
{
    public class AtkBuilding : RoleBase
    {
        public AtkBuilding()
        {

        }

        public override bool realSteelBody
        {
            get
            {
                return true;
            }
        }

        public override void ResetAI()
        {
            // Any active AI type is replaced with AtkBuilding before the base reset; AI Non is
            // left as it is.
            if (AI != AIAtkType.Non)
            {
                AI = AIAtkType.AtkBuilding;
            }
            
            base.ResetAI();

        }

        public override void ToNear()
        {
        }

        public override void Forward()
        {
        }

        public override void ChangeAI()
        {
            if (!IsDie && aiManager != null)
            {
                aiManager.Change();
            }
        }

        //控制面部左右
        public override void SetFace(string face = "right")
        {
            if (!_isAfterStartSelet)
            {
                base.SetFace(face);
            }
        }
    }
}
