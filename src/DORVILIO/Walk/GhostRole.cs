/*
 * Wraps one WalkData: Update forwards each tick to it, and both InitData and SetData load received
 * data into it through InitWithData.
 */
using UnityEngine;
using DORVILIO.Walk.Net;

namespace DORVILIO.Walk
{
    class GhostRole
    {
        public WalkData moveData
        {
            get { return data; }
        }

        WalkData data;

        public void Update()
        {
            data.Update();
        }

        public void InitData(WalkData recvData)
        {
            data.InitWithData(recvData);
        }

        public void SetData(WalkData recvData)
        {
            data.InitWithData(recvData);
        }
    }
}
