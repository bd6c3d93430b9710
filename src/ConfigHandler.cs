/*
 * Persists Config as XML beside the executable, starts the Clash core and waits for its controller
 * to answer, and sends JSON requests and downloads over HTTP. LoadXML and SaveConfig share the
 * config.xml path that GetPath builds from the assembly's directory. ClashStart uses
 * ControllerAnswers as its readiness probe, and sendReq and downloadYaml return failures as text
 * instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace EasyClash
{
    /// <summary>
    /// 配置文件读写、Clash核心启动与外部控制接口请求
    /// </summary>
    public static class ConfigHandler
    {
        private const string configFile = "config.xml";

        /// <summary>
        /// 读取程序目录下的 config.xml，文件不存在或无法读取时使用默认配置。
        /// DataContractSerializer 能保存 Dictionary，XmlSerializer 不能。
        /// </summary>
        public static void LoadXML(ref Config config)
        {
            try
            {
                using (FileStream fs = File.OpenRead(GetPath(configFile)))
                {
                    // Both this line and the catch overwrite the caller's variable. A missing,
                    // unreadable or malformed file therefore drops whatever the passed object held
                    // and yields a default Config.
                    config = (Config)new DataContractSerializer(typeof(Config)).ReadObject(fs);
                }
            }
            catch (Exception)
            {
                config = new Config();
            }
        }

        /// <summary>
        /// 保存配置到程序目录下的 config.xml
        /// </summary>
        public static void SaveConfig(ref Config config)
        {
            using (FileStream fs = File.Create(GetPath(configFile)))
            {
                new DataContractSerializer(typeof(Config)).WriteObject(fs, config);
            }
        }

        public static bool IsNullOrEmpty(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        /// <summary>
        /// 程序所在目录，末尾不带分隔符
        /// </summary>
        public static string StartupPath()
        {
            return Path.GetDirectoryName(GetExePath());
        }

        /// <summary>
        /// 程序（EasyClash.exe）的完整路径
        /// </summary>
        public static string GetExePath()
        {
            // This is the location of the assembly holding this class, so StartupPath and GetPath
            // resolve files beside the executable whatever the working directory.
            return typeof(ConfigHandler).Assembly.Location;
        }

        public static string GetPath(string name)
        {
            return Path.Combine(StartupPath(), name);
        }

        /// <summary>
        /// 当前Unix时间戳（秒）
        /// </summary>
        public static string GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        }

        /// <summary>
        /// 启动Clash核心并等待外部控制端口响应，失败时提示并返回null
        /// </summary>
        public static Process ClashStart(ref Config config)
        {
            // File.Exists is false for a null or empty path, so clashCorePath must already name a
            // real file.
            if (!File.Exists(config.clashCorePath))
            {
                MessageBox.Show("找不到Clash核心文件：" + config.clashCorePath);
                return null;
            }
            string args = "-d \"" + StartupPath() + "\"";
            // 网络订阅地址不传 -f，Clash先以 -d 目录下的 config.yaml 启动，下载完成后再切换
            if (!config.yamlPath.StartsWith("http://") && !config.yamlPath.StartsWith("https://"))
            {
                if (!File.Exists(config.yamlPath))
                {
                    MessageBox.Show("找不到配置文件：" + config.yamlPath);
                    return null;
                }
                args += " -f \"" + config.yamlPath + "\"";
            }
            args += " -ext-ctl 127.0.0.1:" + config.ctlPort;
            Process p = Process.Start(new ProcessStartInfo(config.clashCorePath, args)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            });
            string url = "http://127.0.0.1:" + config.ctlPort + "/";
            // Up to 50 probes run 100 ms apart. Refused connections fail fast, which gives the
            // core about 5 s, but each probe may also block for its 1 s timeout, so the worst case
            // nears 55 s.
            for (int i = 0; i < 50; i++)
            {
                // Checked first so that a core that dies at once, e.g. on a taken controller port,
                // is reported with its exit code without waiting out the probes.
                if (p.HasExited)
                {
                    MessageBox.Show("Clash核心启动后退出，退出码：" + p.ExitCode);
                    return null;
                }
                if (ControllerAnswers(url))
                {
                    return p;
                }
                Thread.Sleep(100);
            }
            // Killed on timeout so that no unanswering core stays behind; on success the caller
            // owns the returned process.
            p.Kill();
            MessageBox.Show("Clash外部控制端口无响应：" + url);
            return null;
        }

        private static bool ControllerAnswers(string url)
        {
            try
            {
                WebRequest req = WebRequest.Create(url);
                req.Timeout = 1000;
                using (req.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException ex)
            {
                // A response on the exception means the server replied, e.g. with 404, which still
                // proves it is up. Refused connections and timeouts carry no response, and other
                // exception types are not caught.
                return ex.Response != null;
            }
        }

        /// <summary>
        /// 以JSON请求体发送请求，成功时返回状态码文本（如"204"），失败时返回响应内容或异常信息
        /// </summary>
        public static string sendReq(string data, string url, string method)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = method;
                req.ContentType = "application/json";
                byte[] body = Encoding.UTF8.GetBytes(data);
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                {
                    // GetResponse throws on 4xx and 5xx, so only success codes get here: a 204
                    // reply returns "204".
                    return ((int)res.StatusCode).ToString();
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // An error reply returns its body, such as a JSON message, instead of the status
                // code.
                using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 下载文件，成功返回空字符串，失败返回异常信息
        /// </summary>
        public static string downloadYaml(string url, string path)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // DownloadFile overwrites an existing file and needs the target directory to
                    // exist. An HTTP error comes back as a message carrying the code, e.g. "(404)
                    // Not Found".
                    client.DownloadFile(url, path);
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
