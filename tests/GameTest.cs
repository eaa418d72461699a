// Test helper: each test gets the server stand-in (started once, in-process, on a free loopback
// port, reached through HttpClient.DefaultProxy, its certificate trusted by the game's HTTP client),
// fresh PlayerPrefs, fresh singletons, the example's scene and the log that the game prints.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;
using Stubs.Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    private static WebApplication server;
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        if (server == null)
        {
            server = ServerStub.Start("http://127.0.0.1:0");
            HttpClient.DefaultProxy = new WebProxy("127.0.0.1", new Uri(ServerStub.BaseUrl(server)).Port);
            SocketsHttpHandler handler = new SocketsHttpHandler();
            handler.SslOptions.CertificateChainPolicy = new X509ChainPolicy { TrustMode = X509ChainTrustMode.CustomRootTrust };
            handler.SslOptions.CertificateChainPolicy.CustomTrustStore.Add(ServerStub.Certificate);
            SetStatic(typeof(MyHttpClient), "client", new HttpClient(handler));
        }
        Console.SetOut(log);
        Player.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        Resources.Unregister("config");
        SetStatic(typeof(AdwSwitchListEntity), "instance", null);
        SetStatic(typeof(UserInfoEntity), "instance", null);
        com.nativecall.Event.wxInstalled = false;
        UserData.dicRegBag.Clear();
        MTAAPI.getInstance().remoteProperties.Clear();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.FilePath);
    }

    /// <summary>What the game printed so far.</summary>
    protected string Log
    {
        get { return log.ToString(); }
    }

    /// <summary>Hands Resources another config (production, channel) and reads it.</summary>
    protected static void UseConfig(string production, string channelId = "default")
    {
        Resources.Register("config", new TextAsset("{\"channelId\":\"" + channelId + "\",\"production\":\"" + production + "\",\"privacyUrl\":\"http://privacy.example/p\",\"agreementUrl\":\"http://privacy.example/a\"}"));
        Config.Init();
    }

    /// <summary>The example's scene, after its first frame.</summary>
    protected static GameObject BuildScene()
    {
        GameObject root = SceneBuilder.Build();
        Player.RunFrame();
        return root;
    }

    /// <summary>An active panel under the UI root by name (opened prefabs end in "(Clone)").</summary>
    protected static T Panel<T>(string name) where T : Component
    {
        Transform t = UIManager.Instance.transform.Find(name + "(Clone)") ?? UIManager.Instance.transform.Find(name);
        return t ? t.GetComponent<T>() : null;
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }
}
