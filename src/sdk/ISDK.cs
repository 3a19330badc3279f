/*
 * Platform SDK contract: Init, channel ID, and account calls for login, register, email and
 * profile editing, most returning JsonData. Login, Register and AddEmail also take a JsonData
 * callback, and addOnLogin registers a further login callback, alongside show and cleanup calls.
 */
using LitJson;
using System;

namespace sdk
{
    public interface ISDK
    {
        void Init();
        string getChannelID();

        JsonData Login(string userName, string pass, Action<JsonData> _callBack);
        void ResetPass();
        JsonData Register(string userName, string pass, string email, Action<JsonData> _callBack);
        JsonData AddEmail(string userName, string pass, string email, Action<JsonData> _callBack);
        JsonData Register1();
        void onLogin(JsonData data);
        void addOnLogin(Action<JsonData> callback);

        void setShow(bool bl);
        void cleanObj();
        JsonData editProfile(string newPass, string email);
    }
}
