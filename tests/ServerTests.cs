/*
 * Tests of the scripts that post to the HTTP server. Each instance starts its own StandInServers
 * and points WWW_HOST at it. Sent rebuilds each received form as field=value pairs joined by & in
 * received order, so a whole post, field order included, is compared as one string. Until plays
 * frames without moving game time, which lets a request finish without disturbing the timed
 * behaviour that Host.Play advances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Redeclaring IDisposable maps the interface to the new Dispose below, so xunit's call also stops
/// this class's server after the base reset.
/// </summary>
public class ServerTests : EngineTest, IDisposable
{
    /// <summary>
    /// Field initialisers run before EngineTest's constructor, which resets WWW_HOST. The
    /// constructor body below then points it back at this server.
    /// </summary>
    StandInServers server = StandInServers.Start();
    string id = SystemInfo.deviceUniqueIdentifier;

    public ServerTests() { Point(server.Port); }

    public new void Dispose()
    {
        base.Dispose();
        server.Dispose();
    }

    static void Point(int port) { Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + port); }

    /// <summary>The forms the server got at path, each as its url-encoded fields in order.</summary>
    List<string> Sent(string path)
    {
        return server.FormsSnapshot().Where(f => f.Key == path)
            .Select(f => string.Join("&", f.Value.Select(v => v.Key + "=" + v.Value))).ToList();
    }

    /// <summary>Plays frames that move no game time until the condition holds.</summary>
    static bool Until(Func<bool> condition) { return Host.PlayUntil(condition, 10, 0); }

    [Fact]
    public void TelemetrySendsDeviceInfoMarkAndHandleInAfterOneSecondAndResendsFailedPosts()
    {
        SystemInfo.operatingSystem = "Android OS 7.1.2 / API-25 (N2G47O)";
        Load("Menu", () =>
        {
            GameObject go = Make("Server", null, typeof(ServerManager), typeof(CreatData));
            go.GetComponent<CreatData>().gameOBJ_Server = go;
            Add<ConnectServer>("ConnectServer");
            Add<ServerMark>("Mark").dataType = DataType.ShowRoom;
        });
        const string data = "/Daydream/MarsData/UpdateData.php";
        // By 0.9 s the DeviceID and ShowRoom posts have gone out. Crossing one second adds
        // HandleCorrection_In as the second UpdateData form.
        Host.Play(0.9f);
        Assert.True(Until(() => Sent("/Daydream/MarsData/DeviceID.php").Count == 1 && Sent(data).Count == 1));
        Assert.Equal("VersionNum=" + Application.version + "&DeviceID=" + id + "&AndroidVersion=7.1.2&PhoneModel="
            + SystemInfo.deviceModel, Sent("/Daydream/MarsData/DeviceID.php")[0]);
        Assert.Equal("DataName=ShowRoom&DeviceID=" + id + "&DataValue=1", Sent(data)[0]);
        Host.Play(0.2f);
        Assert.True(Until(() => Sent(data).Count == 2));
        Assert.Equal("DataName=HandleCorrection_In&DeviceID=" + id + "&DataValue=1", Sent(data)[1]);

        // Pointing WWW_HOST away from the server makes the Quality_Low post fail. One error is
        // logged, and no second one appears within PlayUntil's 0.5 limit.
        Point(9);
        ServerManager.Instance.Server_UpdateData(DataType.Quality_Low, "0");
        Func<int> errors = () => Host.Logs.Count(l => l.StartsWith("error is"));
        Assert.True(Until(() => errors() == 1));
        Assert.False(Host.PlayUntil(() => errors() > 1, 0.5f, 0));
        // Once WWW_HOST points back at the server, the failed post is still absent after 29.9 s
        // more but has arrived as the third form by 30.1 s.
        Point(server.Port);
        Host.Play(29.9f);
        Assert.Equal(2, Sent(data).Count);
        Host.Play(0.2f);
        Assert.True(Until(() => Sent(data).Count == 3));
        Assert.Equal("DataName=Quality_Low&DeviceID=" + id + "&DataValue=0", Sent(data)[2]);
    }

    [Fact]
    public void ServerCheckEvery30SecondsSaysWhetherTheServerAnsweredAndOutputDataReadsTheLimit()
    {
        Load("Menu", () =>
        {
            Make("Server", null, typeof(CreatData), typeof(TransforData));
            Add<UpdateServer>("Player");
        });
        TransforData data = TransforData.Instance;
        // Through 29.9 s no form arrives. 0.2 s later the welcome.php check has been sent and
        // answered, with isConnected true.
        Host.Play(29.9f);
        Assert.False(Host.PlayUntil(() => server.FormsSnapshot().Any(), 0.3f, 0));
        Host.Play(0.2f);
        Assert.True(Until(() => data.is_GetBack));
        Assert.True(data.isConnected);
        Assert.Equal("/Daydream/MarsData/welcome.php", server.FormsSnapshot().Single().Key);

        data.OutputData("Score", new Dictionary<string, string> { { "Time", "42" } });
        Assert.True(Until(() => data.is_OutPutBack));
        Assert.Equal("0", data.str_OutPutBack);
        Assert.Equal("Time=42", Sent("/Daydream/MarsData/Score.php").Single());

        server.Dispose();
        Host.Play(30f);
        Assert.True(Until(() => data.is_GetBack));
        Assert.False(data.isConnected);
    }

    [Fact]
    public void LockIsRefusedBeforeEndTimeTimesOutAfterItAndIdlesWithTheClockSetBack()
    {
        const string licence = "/Phone_ID/content1.php";
        Host.RegisterScene("Menu", () => { });
        // Each run clears the logs, loads Lock with the given EndTime and plays one more frame, so
        // the logs hold only that run's output.
        Action<int> run = end =>
        {
            Host.Logs.Clear();
            Load("Lock", () =>
            {
                Lock l = Add<Lock>("Lock");
                l.NextLevelName = "Menu";
                l.StartTime = 20170101;
                l.EndTime = end;
            });
            Host.Frame();
        };

        // With a far EndTime the licence form is posted, the reply is logged as not pass, and the
        // scene stays Lock.
        run(99991231);
        Assert.True(Until(() => Host.Logs.Contains("not pass")));
        Host.Play(0.1f);
        Assert.Equal("Lock", SceneManager.GetActiveScene().name);
        Assert.Equal("paw=YOUR_PASSWORD&PhoneNumber=" + id, Sent(licence).Single());

        // PlayerPrefs are cleared first. An EndTime just past StartTime then logs nothing but
        // Timeout.
        PlayerPrefs.DeleteAll();
        run(20170102);
        Assert.Equal(new[] { "Timeout" }, Host.Logs);

        // With starttime stored ahead, the run logs nothing, posts no further licence form and
        // leaves the stored value unchanged.
        PlayerPrefs.SetString("starttime", "99990101000000");
        run(99991231);
        Assert.Empty(Host.Logs);
        Assert.False(Host.PlayUntil(() => Sent(licence).Count > 1, 0.5f));
        Assert.Equal("99990101000000", PlayerPrefs.GetString("starttime"));
    }
}
