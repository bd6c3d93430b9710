/*
 * Drives Form1 against the clash.exe beside the program. Each test builds a Config on its own free
 * controller and mixed ports, opens the form with it and calls event handlers by name. It then
 * checks the entries in Boxes, the saved config.xml, the listening ports and the current user's
 * Internet Settings values. The autostart test instead launches the program as a separate process
 * and has to find and kill the core it leaves running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace EasyClash.Tests
{
    /// <summary>Jobs that run through the stand-in core, clash.exe beside the program.</summary>
    public class CoreTests : UiTest
    {
        const string proxyKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings";
        /// <summary>
        /// xUnit creates a new instance for each test, so every test uses its own pair of ports.
        /// </summary>
        readonly int ctlPort = FreePort(), mixedPort = FreePort();

        /// <summary>
        /// clashCorePath keeps its empty default. The tests that start a core expect that default
        /// to reach clash.exe beside the program, which ClashStart by itself would refuse.
        /// </summary>
        Config Local(string yamlPath)
        {
            return new Config { yamlPath = yamlPath, ctlPort = ctlPort.ToString(), mixedPort = mixedPort.ToString() };
        }

        /// <summary>
        /// '\r' is the KeyChar that WinForms delivers in KeyPress for the Enter key.
        /// </summary>
        void Enter(string handler)
        {
            Call(handler, null, new KeyPressEventArgs('\r'));
        }

        /// <summary>
        /// A DWord comes back boxed as an int, so it compares equal to the 1 or 0 that ProxySetting
        /// writes; a missing value gives null.
        /// </summary>
        static object ProxyEnable => Registry.GetValue(proxyKey, "ProxyEnable", null);

        [Fact]
        public void StartAndStopWithLocalFile()
        {
            string yaml = Yaml("a.yaml", FreePort());
            Open(Local(yaml));
            Call("button1_Click", null, null);
            Assert.Empty(Boxes);
            Assert.True((bool)Static("IsStart"));
            // The core is expected on Config.mixedPort rather than on the port written into
            // a.yaml, so starting must also push the configured mixed port to the core.
            Assert.True(Listening(mixedPort));
            Assert.Equal(yaml, Form1.config.yamlPathList[0]);
            Assert.Equal(yaml, Saved().yamlPath);
            Assert.Equal("停止Clash", Control<Button>("button_start").Text);

            Call("toolStripMenuItem4_Click", null, null);
            // toolStripMenuItem4_Click is expected to stop the core within 5 s and turn the button
            // text back to start.
            Assert.True(Core.WaitForExit(5000));
            Assert.False((bool)Static("IsStart"));
            Assert.Equal("启动Clash", Control<Button>("button_start").Text);
        }

        [Fact]
        public void AutostartStartsTheCoreAndKeepsItRunning()
        {
            Config config = Local(Yaml("a.yaml", FreePort()));
            // Saved to the program's config.xml first, because the separately launched program
            // reads its settings from there and not from this test.
            ConfigHandler.SaveConfig(ref config);
            Process program = Process.Start(new ProcessStartInfo(ConfigHandler.GetExePath(), "-autostart") { UseShellExecute = false });
            try
            {
                Pump(() => Listening(mixedPort));
                // The extra second checks that the core stays up after autostart, rather than
                // being started and then stopped.
                Thread.Sleep(1000);
                Assert.True(Listening(mixedPort));
            }
            finally
            {
                program.Kill();
                // the core outlives the killed program: find it by its controller address
                foreach (string proc in Directory.GetDirectories("/proc"))
                {
                    int pid;
                    try
                    {
                        if (int.TryParse(Path.GetFileName(proc), out pid) && File.ReadAllText(proc + "/cmdline").Contains("127.0.0.1:" + ctlPort))
                            Process.GetProcessById(pid).Kill();
                    }
                    catch (IOException) { } // a process that ended meanwhile
                }
            }
        }

        [Fact]
        public void StartRefusedWithoutCoreConfigFileOrController()
        {
            Config config = Local(Yaml("a.yaml", FreePort()));
            config.clashCorePath = Path.Combine(Temp, "none.exe");
            Open(config);
            // Three refusals follow, each expected to add one entry to Boxes: a missing core, a
            // missing YAML, and a core that exits on its controller port.
            Call("button1_Click", null, null);
            // Points back at the real core so that the next refusal comes from the YAML check,
            // which ClashStart runs second.
            Form1.config.clashCorePath = ConfigHandler.GetPath("clash.exe");
            Control<TextBox>("textBox_yaml").Text = Path.Combine(Temp, "none.yaml");
            Call("button1_Click", null, null);
            // a controller port that is taken: the core can't listen and exits
            TcpListener taken = new TcpListener(IPAddress.Loopback, ctlPort);
            taken.Start();
            Control<TextBox>("textBox_yaml").Text = config.yamlPath;
            Call("button1_Click", null, null);
            taken.Stop();
            Assert.Equal(3, Boxes.Count);
            Assert.Contains("none.exe", Boxes[0]);
            Assert.Contains("none.yaml", Boxes[1]);
            Assert.Contains("退出", Boxes[2]);
            Assert.False((bool)Static("IsStart"));
            Assert.Null(Core);
        }

        [Fact]
        public void SubscriptionIsDownloadedAndSwitchedTo()
        {
            int subPort = FreePort(), served = FreePort();
            string url = "http://127.0.0.1:" + subPort + "/";
            HttpListener server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            new Thread(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = server.GetContext(); } catch (HttpListenerException) { return; }
                    byte[] body = Encoding.UTF8.GetBytes("mixed-port: " + served + "\n");
                    // Every request gets the same body, but only /sub gets 200; the missing URL at
                    // the end relies on the 404.
                    ctx.Response.StatusCode = ctx.Request.Url.AbsolutePath == "/sub" ? 200 : 404;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            // yamlPath is the URL itself, so ClashStart leaves out -f and the form must download
            // the file and switch to it.
            Config config = Local(url + "sub");
            config.urlList = new Dictionary<string, string> { { "mysub", url + "sub" } };
            Open(config);
            TextBox box = Control<TextBox>("textBox_yaml");
            string subPath = ConfigHandler.StartupPath() + @"\yaml\mysub.yaml";
            Call("button1_Click", null, null);
            // Waits until the box is enabled again and yamlPath names the local copy, i.e. until
            // the download and the switch are done.
            Pump(() => box.Enabled && Form1.config.yamlPath == subPath);
            Assert.Empty(Boxes);
            Assert.True(File.Exists(ConfigHandler.GetPath("yaml/mysub.yaml")));
            Assert.True(Listening(served));
            Assert.Equal(subPath, Saved().yamlPathList[0]);

            // the default subscription keeps its URL as config.yamlPath
            string bridenia = (string)Static("BRIDENIA");
            // BRIDENIA is pointed at the test server and restored below; with the box empty, Enter
            // is expected to fetch it.
            Static("BRIDENIA", url + "sub");
            box.Text = "";
            Enter("textBox_yaml_KeyPress");
            string defaultPath = ConfigHandler.StartupPath() + @"\yaml\EasyClash.yaml";
            Pump(() => box.Enabled && Form1.config.yamlPathList[0] == defaultPath);
            Static("BRIDENIA", bridenia);
            Assert.Equal(url + "sub", Form1.config.yamlPath);

            box.Text = url + "missing";
            Enter("textBox_yaml_KeyPress");
            Pump(() => box.Enabled && Boxes.Count == 1);
            Assert.Contains("404", Boxes[0]);
            server.Stop();
        }

        [Fact]
        public void RunningCoreSwitchesConfig()
        {
            int portB = FreePort(), portC = FreePort();
            string a = Yaml("a.yaml", FreePort()), b = Yaml("b.yaml", portB), c = Yaml("c.yaml", portC);
            Open(Local(a));
            Call("button1_Click", null, null);
            Control<TextBox>("textBox_yaml").Text = b;
            // Checked straight after Enter, so the switch on a running core is expected to finish
            // synchronously.
            Enter("textBox_yaml_KeyPress");
            Assert.True(Listening(portB));

            Call("Form1_DragDrop", Form, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { c }), 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
            Assert.True(Listening(portC));
            Assert.Equal(new[] { c, b, a }, Saved().yamlPathList);

            // Item 1 of the recent menu is expected to be b after the drop, so clicking it
            // switches back to portB.
            Call("localYamlFile_MouseClick", Form.localYamlFile.DropDownItems[1], new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.True(Listening(portB));
            Assert.Empty(Boxes);

            Control<TextBox>("textBox_yaml").Text = Path.Combine(Temp, "none.yaml");
            Enter("textBox_yaml_KeyPress");
            // The message is expected to carry the core's own reply to PUT /configs, which for a
            // missing file says file ... not found.
            Assert.Contains("none.yaml not found", Assert.Single(Boxes));
        }

        [Fact]
        public void MixedPortChangesWhileRunning()
        {
            int next = FreePort(), last = FreePort();
            Open(Local(Yaml("a.yaml", FreePort())));
            Call("button1_Click", null, null);
            TextBox box = Control<TextBox>("textBox_mixedport");
            box.Text = next.ToString();
            Enter("textBox_mixedport_KeyPress");
            Assert.True(Listening(next));
            Assert.Equal(next.ToString(), Saved().mixedPort);

            box.Text = last.ToString();
            Call("textBox_mixedport_Leave", null, null);
            Assert.True(Listening(last));
            Assert.Equal(last.ToString(), Saved().mixedPort);

            // a port the core can't bind, on Leave and on Enter: its message is shown, nothing is saved or kept
            TcpListener taken = new TcpListener(IPAddress.Loopback, FreePort());
            taken.Start();
            string rejected = ((IPEndPoint)taken.LocalEndpoint).Port.ToString();
            box.Text = rejected;
            Call("textBox_mixedport_Leave", null, null);
            box.Text = rejected;
            Enter("textBox_mixedport_KeyPress");
            taken.Stop();
            Assert.Equal(2, Boxes.Count);
            Assert.Equal(last.ToString(), Saved().mixedPort);
            Assert.Equal(last.ToString(), Form1.config.mixedPort);
        }

        [Fact]
        public void SystemProxyFollowsTheCheckBox()
        {
            Config config = Local(Yaml("a.yaml", FreePort()));
            config.changeProxy = true;
            Open(config);
            Call("button1_Click", null, null);
            Assert.Equal(1, ProxyEnable);
            Assert.Equal("127.0.0.1:" + mixedPort, Registry.GetValue(proxyKey, "ProxyServer", null));

            CheckBox check = Control<CheckBox>("checkBox1");
            // Checked is set first because calling the Click handler directly does not toggle the
            // box.
            check.Checked = false;
            Call("checkBox1_Click", null, null);
            Assert.Equal(0, ProxyEnable);
            Assert.False(Saved().changeProxy);

            check.Checked = true;
            Call("checkBox1_Click", null, null);
            Assert.Equal(1, ProxyEnable);
            Call("button1_Click", null, null);
            Assert.Equal(0, ProxyEnable);
        }

        [Fact]
        public void ExitEndsCoreOnlyWhenAnsweredOk()
        {
            Config config = Local(Yaml("a.yaml", FreePort()));
            config.changeProxy = true;
            Open(config);
            Call("button1_Click", null, null);
            // Reply is the answer the exit confirmation is expected to get; Cancel must leave the
            // form open, the core running and the proxy on.
            Reply = DialogResult.Cancel;
            FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            Call("Form1_FormClosing", Form, closing);
            Assert.True(closing.Cancel);
            Assert.False(Core.HasExited);
            Assert.Equal(1, ProxyEnable);

            Reply = DialogResult.OK;
            // Deleted first so that the last check shows that closing writes config.xml again.
            File.Delete(ConfigHandler.GetPath("config.xml"));
            closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            Call("Form1_FormClosing", Form, closing);
            Assert.False(closing.Cancel);
            Assert.True(Core.WaitForExit(5000));
            Assert.Equal(0, ProxyEnable);
            Assert.Equal(config.yamlPath, Saved().yamlPath);
        }
    }
}
