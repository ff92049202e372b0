using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the host starts it: PlayerPrefs and the login server's accounts in a temporary folder,
/// the login server on a free port of 127.0.0.1, the engine, the stand-ins and the game's statics reset first.
/// </summary>
public sealed class Play : IDisposable
{
    /// <summary>
    /// A new folder per run, so runs never share prefs or accounts.
    /// </summary>
    public readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    LoginServer m_server;

    public Play(bool start = true, string prefs = null)
    {
        // The environment is set before the reset and the server start, because both the game and
        // the server read it.
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs ?? Path.Combine(folder, "prefs.json"));
        Environment.SetEnvironmentVariable("LOGIN_ACCOUNTS_FILE", Path.Combine(folder, "accounts.json"));
        // Port 0 asks the system for a free port. Stopping the listener frees it for the login
        // server.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("LOGIN_SERVER_URL", "http://127.0.0.1:" + port + "/");
        Reset();
        m_server = LoginServer.FromSettings();
        m_server.Start();
        // With start false, a test can prepare before the host starts.
        if (start) Host.Start();
    }

    /// <summary>Engine, stand-ins and the game's statics back to a fresh process.</summary>
    public static void Reset()
    {
        Engine.Reset();
        // Clears every delegate field, every GameData static and every bool static. Consts,
        // readonly fields and open generic types are skipped. For bool fields, null becomes false.
        foreach (Type type in typeof(GameData).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!type.ContainsGenericParameters && !field.IsLiteral && !field.IsInitOnly && (typeof(Delegate).IsAssignableFrom(field.FieldType) || type == typeof(GameData) || field.FieldType == typeof(bool)))
                    field.SetValue(null, null);
    }

    /// <summary>Restarts the program on the same files, as a user starting it again.</summary>
    public void Restart()
    {
        Reset();
        Host.Start();
    }

    public void Do(params string[] commands) { foreach (string c in commands) Host.Command(c); }
    public string Screen { get { return Host.Show(); } }
    public GameObject Find(string name) { return Host.Find(name); }
    public T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    public static string Text(string key) { return SmartLocalization.LanguageManager.Instance.GetTextValue(key); }

    /// <summary>
    /// The wait lets the lobby scene load.
    /// </summary>
    public void Guest() { Do("click GuestButton"); Do("wait 1"); }

    public void Register(string name, string password = "secret", string flag = "Flag_PL")
    {
        // The flag is clicked before submitting, because registration refuses a missing country.
        Do("click RegisterButton", "type RegisterName " + name, "type RegisterPassword " + password, "type RegisterPassword2 " + password, "click " + flag, "click RegisterSubmit", "wait 1");
    }

    public void Dispose()
    {
        // The server is stopped before the folder holding its accounts file is deleted.
        m_server.Stop();
        Reset();
        // A file that is still held open must not fail the test.
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }
}
