/// <summary>
/// Addresses of the account, pay and download servers; the start's meta-data overrides them.
/// </summary>
public static class ServerConfig
{
    public static string authURL = "http://127.0.0.1/";

    public static string payURL = "http://127.0.0.1/pay";

    public static string REQUEST_DOWNLOAD_URL = "http://127.0.0.1/version";

    public static string URL_DECLARE = "http://127.0.0.1/declare";
}
