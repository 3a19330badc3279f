using System.Collections;
using UnityEngine;
using LitJson;

namespace DORVILIO.Walk.Net
{
    /// <summary>
    /// One town avatar's move state as sent with "W.B" and received in "SR" (B@ records). A
    /// value type, so a fresh GhostRole holds usable data before its first InitData.
    /// </summary>
    public struct WalkData
    {
        /// <summary>
        /// How far (world units) the real position may drift from the predicted one before the
        /// move is sent again.
        /// </summary>
        public const float LIMIT = 1f;

        public string uid;
        public int town;
        public string cmd;
        public Vector3 position;
        public Vector3 velocity;
        public int direction;
        public string pet;
        public string ride;
        public string dress;

        public void InitWithData(WalkData data)
        {
            uid = data.uid;
            town = data.town;
            cmd = data.cmd;
            position = data.position;
            velocity = data.velocity;
            direction = data.direction;
            pet = data.pet;
            ride = data.ride;
            dress = data.dress;
        }

        /// <summary>
        /// Moves the predicted position on by the velocity over one frame.
        /// </summary>
        public void Update()
        {
            position += velocity * Time.deltaTime;
        }

        public bool IsOutLimit(WalkData other)
        {
            return Vector3.Distance(position, other.position) > LIMIT;
        }

        public JsonData ToJsonData(JsonData jsonData)
        {
            jsonData["x"] = (double)position.x;
            jsonData["y"] = (double)position.y;
            jsonData["z"] = (double)position.z;
            jsonData["vx"] = (double)velocity.x;
            jsonData["vy"] = (double)velocity.y;
            jsonData["vz"] = (double)velocity.z;
            jsonData["dir"] = direction;
            jsonData["pet"] = pet ?? string.Empty;
            jsonData["ride"] = ride ?? string.Empty;
            jsonData["dress"] = dress ?? string.Empty;
            return jsonData;
        }

        /// <summary>
        /// A record is the JSON object the walk server relays: the fields of ToJsonData plus uid,
        /// town and, for an action ("W.A"), cmd.
        /// </summary>
        public static WalkData FromMSG(string msg)
        {
            WalkData data = new WalkData();
            data.pet = string.Empty;
            data.ride = string.Empty;
            data.dress = string.Empty;
            data.direction = 1;
            JsonData json = JsonMapper.ToObject(msg);
            IDictionary ti = json;
            if (ti.Contains("uid"))
                data.uid = json["uid"].ToString();
            if (ti.Contains("town"))
                data.town = int.Parse(json["town"].ToString());
            if (ti.Contains("cmd"))
                data.cmd = json["cmd"].ToString();
            data.position = new Vector3(Float(json, "x"), Float(json, "y"), Float(json, "z"));
            data.velocity = new Vector3(Float(json, "vx"), Float(json, "vy"), Float(json, "vz"));
            if (ti.Contains("dir"))
                data.direction = int.Parse(json["dir"].ToString()) < 0 ? -1 : 1;
            if (ti.Contains("pet"))
                data.pet = json["pet"].ToString();
            if (ti.Contains("ride"))
                data.ride = json["ride"].ToString();
            if (ti.Contains("dress"))
                data.dress = json["dress"].ToString();
            return data;
        }

        static float Float(JsonData json, string key)
        {
            IDictionary ti = json;
            if (!ti.Contains(key))
                return 0f;
            return float.Parse(json[key].ToString(), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
