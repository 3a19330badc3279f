/*
 * Two-letter string codes for walk map network signals; SIG_ENTER and SIG_EQUIE both hold "SE".
 */
using LitJson;

namespace DORVILIO.Walk.Net
{
    public static class WalkMapSig
    {
        public const string SIG_LEAVENODE = "SN";
        public const string SIG_ENTER = "SE";
        public const string SIG_LEAVE = "SL";
        public const string SIG_RECV = "SR";
        public const string SIG_GET = "SG";
        public const string SIG_EQUIE = "SE";
    }
}
