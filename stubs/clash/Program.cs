// Stand-in for the proxy core clash.exe, which can't be had here. It proxies nothing: it takes
// the core's flags (-d DIR, -f FILE, -ext-ctl HOST:PORT), holds a TCP listener on the mixed port
// and answers the REST controller calls that EasyClash makes (PATCH and PUT /configs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

static class Program
{
    static TcpListener mixed;

    static int Main(string[] args)
    {
        string dir = ".", file = null, controller = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "-d") dir = args[i + 1];
            else if (args[i] == "-f") file = args[i + 1];
            else if (args[i] == "-ext-ctl") controller = args[i + 1];
        }
        if (file != null && !File.Exists(file))
        {
            Console.Error.WriteLine("configuration file " + file + " does not exist");
            return 1;
        }
        string fileController;
        string error = Load(file ?? Path.Combine(dir, "config.yaml"), out fileController);
        if (error != null)
        {
            Console.Error.WriteLine(error);
            return 1;
        }
        HttpListener http = new HttpListener();
        http.Prefixes.Add("http://" + (controller ?? fileController ?? "127.0.0.1:9090") + "/");
        http.Start();
        while (true)
        {
            HttpListenerContext ctx = http.GetContext();
            Handle(ctx.Request, ctx.Response);
        }
    }

    // Reads the top-level mixed-port and external-controller lines of a config file (none when
    // the file is missing) and moves the mixed-port listener. Returns an error message or null.
    static string Load(string path, out string controller)
    {
        controller = null;
        int port = 7890;
        if (File.Exists(path))
        {
            string text;
            try { text = File.ReadAllText(path); }
            catch (Exception ex) { return ex.Message; }
            // Only these two top-level keys are read, by regex. The real core parses the whole
            // YAML and exits on an invalid file, which this stub accepts.
            Match m = Regex.Match(text, @"^mixed-port:\s*(\d+)", RegexOptions.Multiline);
            if (m.Success) port = int.Parse(m.Groups[1].Value);
            m = Regex.Match(text, @"^external-controller:\s*'?""?([^'""\s]+)", RegexOptions.Multiline);
            if (m.Success) controller = m.Groups[1].Value;
        }
        return Listen(port);
    }

    static string Listen(int port)
    {
        TcpListener next = new TcpListener(IPAddress.Loopback, port);
        try
        {
            if (mixed != null && ((IPEndPoint)mixed.LocalEndpoint).Port == port) return null;
            next.Start();
        }
        catch (Exception ex) { return ex.Message; }
        if (mixed != null) mixed.Stop();
        mixed = next;
        Accept(next);
        return null;
    }

    static void Accept(TcpListener listener)
    {
        listener.BeginAcceptTcpClient(ar =>
        {
            try
            {
                // Each connection is closed at once and nothing is forwarded, whereas the real
                // core proxies traffic on its mixed port.
                listener.EndAcceptTcpClient(ar).Close();
                Accept(listener);
            }
            catch (Exception) { } // the listener was stopped
        }, null);
    }

    static void Handle(HttpListenerRequest req, HttpListenerResponse res)
    {
        string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
        int status = 404;
        string error = null;
        if (req.Url.AbsolutePath == "/configs" && (req.HttpMethod == "PATCH" || req.HttpMethod == "PUT"))
        {
            Dictionary<string, object> json = null;
            try { json = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(body); }
            catch (Exception) { }
            object value = null;
            // Only mixed-port is read from a PATCH and only path from a PUT; the real core also
            // takes other settings such as mode.
            if (json == null || !json.TryGetValue(req.HttpMethod == "PATCH" ? "mixed-port" : "path", out value))
                error = "invalid body: " + body;
            else if (req.HttpMethod == "PATCH")
                error = value is int ? Listen((int)value) : "mixed-port is not a number";
            else
            {
                string ignored;
                error = File.Exists(value as string) ? Load((string)value, out ignored) : "file " + value + " not found";
            }
            status = error == null ? 204 : 400;
        }
        Console.WriteLine(req.HttpMethod + " " + req.Url.AbsolutePath + " " + status + (error == null ? "" : " " + error));
        res.StatusCode = status;
        if (error != null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(new Dictionary<string, string> { { "message", error } }));
            res.ContentType = "application/json";
            res.OutputStream.Write(bytes, 0, bytes.Length);
        }
        res.Close();
    }
}
