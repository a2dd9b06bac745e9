// Stand-in for the two web servers the scripts post to: the telemetry server under
// /Daydream/MarsData/ and the licence server /Phone_ID/content1.php. For local runs and tests,
// on 127.0.0.1 only. It records every form it is sent and prints one line for each request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class StandInServers : IDisposable
{
    public int Port { get; }
    readonly List<KeyValuePair<string, Dictionary<string, string>>> Forms = new List<KeyValuePair<string, Dictionary<string, string>>>();

    HttpListener listener;

    StandInServers(HttpListener listener, int port)
    {
        this.listener = listener;
        Port = port;
    }

    public static StandInServers Start(int port = 0)
    {
        for (int attempt = 0; ; attempt++)
        {
            int p = port != 0 ? port : FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException)
            {
                listener.Close();
                if (port != 0 || attempt >= 4) throw;
                continue;
            }
            var servers = new StandInServers(listener, p);
            Task.Run(servers.Serve);
            return servers;
        }
    }

    static int FreePort()
    {
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        int p = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        return p;
    }

    public List<KeyValuePair<string, Dictionary<string, string>>> FormsSnapshot()
    {
        lock (Forms) return new List<KeyValuePair<string, Dictionary<string, string>>>(Forms);
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; } // stopped
            try { Answer(context); }
            catch (Exception e) { Console.WriteLine("error " + e.Message); }
        }
    }

    void Answer(HttpListenerContext context)
    {
        var request = context.Request;
        string path = request.Url.AbsolutePath;
        var fields = new Dictionary<string, string>();
        if (request.HttpMethod == "POST" && request.ContentType != null
            && request.ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                fields[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
            }
        }
        lock (Forms) Forms.Add(new KeyValuePair<string, Dictionary<string, string>>(path, fields));

        var line = new StringBuilder(request.HttpMethod + " " + path);
        foreach (var field in fields) line.Append(" " + field.Key + "=" + field.Value);
        Console.WriteLine(line);

        int status = 200;
        string text;
        if (path.StartsWith("/Daydream/MarsData/"))
        {
            if (request.HttpMethod == "POST") text = "ok isLimit+0";
            else if (path == "/Daydream/MarsData/welcome.php") text = "welcome";
            else { status = 404; text = "not found"; }
        }
        else if (path == "/Phone_ID/content1.php" && request.HttpMethod == "POST")
        {
            text = "refused";
        }
        else
        {
            status = 404;
            text = "not found";
        }

        byte[] bytes = Encoding.UTF8.GetBytes(text);
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    public void Dispose()
    {
        if (listener.IsListening) listener.Stop();
        listener.Close();
    }

    static void Main(string[] args)
    {
        int port;
        if (args.Length < 1 || !int.TryParse(args[0], out port))
        {
            Console.WriteLine("usage: Servers PORT");
            Environment.Exit(1);
            return;
        }
        using (var servers = Start(port))
        {
            Console.WriteLine("listening on 127.0.0.1:" + servers.Port);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
    }
}
