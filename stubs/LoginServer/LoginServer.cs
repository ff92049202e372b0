// A plain stand-in of ULogin's login server: register / login / saveinfo over HTTP forms, accounts kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

public class LoginServer : IDisposable
{
    public class Account
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PasswordHash { get; set; }
        public int Kills { get; set; }
        public int Deaths { get; set; }
        public int Score { get; set; }
        public int Status { get; set; }
        public string Country { get; set; }
        public string Data { get; set; }
    }

    readonly string m_prefix, m_accountsFile, m_secretKey;
    readonly object m_lock = new object();
    List<Account> m_accounts = new List<Account>();
    HttpListener m_listener;

    public LoginServer(string prefix, string accountsFile, string secretKey)
    {
        m_prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
        m_accountsFile = accountsFile;
        m_secretKey = secretKey;
    }

    public string Prefix { get { return m_prefix; } }

    /// <summary>The server the settings name (LOGIN_SERVER_URL, LOGIN_ACCOUNTS_FILE), or null when they name another host.</summary>
    public static LoginServer FromSettings()
    {
        string url = bl_LoginDataBase.ServerAddress();
        string host = new Uri(url).Host;
        if (host != "127.0.0.1" && host != "localhost") return null;
        string file = Environment.GetEnvironmentVariable("LOGIN_ACCOUNTS_FILE");
        return new LoginServer(url, string.IsNullOrEmpty(file) ? "accounts.json" : file, bl_LoginDataBase.Instance.SecretKey);
    }

    public void Start()
    {
        lock (m_lock)
        {
            if (m_listener != null) return;
            m_accounts = File.Exists(m_accountsFile)
                ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(m_accountsFile)) ?? new List<Account>()
                : new List<Account>();
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(m_prefix);
            m_listener.Start();
        }
        HttpListener listener = m_listener;
        new Thread(() => Serve(listener)) { IsBackground = true, Name = "LoginServer" }.Start();
    }

    public void Stop()
    {
        HttpListener listener;
        lock (m_lock) { listener = m_listener; m_listener = null; }
        if (listener != null) listener.Close();
    }

    public void Dispose() { Stop(); }

    void Serve(HttpListener listener)
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; } // closed by Stop()
            try { Handle(context); }
            catch (Exception e) { Console.Error.WriteLine("LoginServer: " + e.Message); }
            finally { context.Response.Close(); }
        }
    }

    void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string action = request.Url.Segments[request.Url.Segments.Length - 1].Trim('/').ToLowerInvariant();
        if (request.HttpMethod != "POST" || (action != "login" && action != "register" && action != "saveinfo"))
        {
            context.Response.StatusCode = 404;
            return;
        }
        string body;
        using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8)) body = reader.ReadToEnd();
        var form = System.Web.HttpUtility.ParseQueryString(body);
        string answer;
        lock (m_lock) answer = action == "login" ? Login(form) : action == "register" ? Register(form) : SaveInfo(form);
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = 200;
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    string Register(System.Collections.Specialized.NameValueCollection form)
    {
        string name = form["name"] ?? "", password = form["password"] ?? "";
        if (form["hash"] != Md5(name + password + m_secretKey)) return "Wrong hash";
        if (Find(name) != null) return "A user with this name already exists";
        int id = 1;
        foreach (Account a in m_accounts) id = Math.Max(id, a.Id + 1);
        m_accounts.Add(new Account
        {
            Id = id, Name = name, PasswordHash = PasswordHash(password),
            Kills = Int(form["kills"]), Deaths = Int(form["deaths"]), Score = Int(form["score"]),
            Country = form["cc"] ?? "", Data = form["data"] ?? "",
        });
        Save();
        return "Done";
    }

    string Login(System.Collections.Specialized.NameValueCollection form)
    {
        string name = form["name"] ?? "";
        Account account = Find(name);
        if (account == null) return "User " + name + " does not exist";
        if (account.PasswordHash != PasswordHash(form["password"] ?? "")) return "Password is incorrect";
        return string.Join("|", "Login Done", account.Name, account.Kills, account.Deaths, account.Score, account.Status, account.Id, account.Data);
    }

    string SaveInfo(System.Collections.Specialized.NameValueCollection form)
    {
        string name = form["name"] ?? "";
        if (form["hash"] != Md5(name + m_secretKey)) return "Wrong hash";
        Account account = Find(name);
        if (account == null) return "User " + name + " does not exist";
        account.Kills = Int(form["kills"]);
        account.Deaths = Int(form["deaths"]);
        account.Score = Int(form["score"]);
        account.Data = form["data"] ?? "";
        Save();
        return "Done";
    }

    Account Find(string name)
    {
        return m_accounts.Find(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    void Save()
    {
        string dir = Path.GetDirectoryName(Path.GetFullPath(m_accountsFile));
        Directory.CreateDirectory(dir);
        string temp = m_accountsFile + ".tmp";
        File.WriteAllText(temp, JsonSerializer.Serialize(m_accounts, new JsonSerializerOptions { WriteIndented = true }));
        File.Move(temp, m_accountsFile, true);
    }

    static int Int(string value)
    {
        int result;
        return int.TryParse(value, out result) ? result : 0;
    }

    // As the game computes it: lowercase hex md5 of the ASCII bytes.
    static string Md5(string input) { return Convert.ToHexStringLower(MD5.HashData(Encoding.ASCII.GetBytes(input))); }

    static string PasswordHash(string password) { return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(password))); }
}
