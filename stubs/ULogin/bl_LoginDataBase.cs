// Stand-in for ULogin's bl_LoginDataBase: the secret key and the login server's addresses (setting LOGIN_SERVER_URL).
public class bl_LoginDataBase
{
    public enum URLType { Login, Register, SaveInfo }

    static bl_LoginDataBase m_instance;
    public static bl_LoginDataBase Instance { get { return m_instance ?? (m_instance = new bl_LoginDataBase()); } }

    public string SecretKey = "street-fight-login";

    public string GetUrl(URLType type)
    {
        return ServerAddress() + (type == URLType.Login ? "login" : type == URLType.Register ? "register" : "saveinfo");
    }

    // The login server's base address, always ending with '/'.
    internal static string ServerAddress()
    {
        string url = System.Environment.GetEnvironmentVariable("LOGIN_SERVER_URL");
        if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:8087/";
        return url.EndsWith("/") ? url : url + "/";
    }
}
