/*
 * String names for network signals. The local_ names cover connection states: connected,
 * disconnected, timed out and not connected. The TOSIG names cover entering and leaving a node and
 * sending or getting user data, followed by global, user and copy creation messages.
 */
using LitJson;
namespace Server
{
    public static class PreDefineSig
    {
        public const string SIG_CONNECT = "local_connect"; //连接上
        public const string SIG_DISCONNECT = "local_disconnect"; //断开连接
        public const string SIG_TIMEOUT = "local_timeout"; //超时
        public const string SIG_NOTCONNECT = "local_notconnect"; //未连接

        public const string TOSIG_NODE_ENTER = "node_enter"; //进入节点
        public const string TOSIG_NODE_GETUSERDATA = "node_getuserdata"; //节点获取其它用户
        public const string TOSIG_NODE_SENDUSERDATA = "node_senduserdata"; //发送用户信息
        public const string TOSIG_NODE_LEAVE = "node_leave"; //离开节点
        public const string SIG_GLOBAL_MESSAGE = "msg_global"; //全局消息
        public const string SIG_USERS_MESSAGE = "msg_user"; //用户消息
        public const string SIG_BOUSERS = "sig_boUser"; //创建副本
    }
}
