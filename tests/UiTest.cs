using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using EasyClash;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EasyClash.Tests
{
    /// <summary>
    /// Drives one Form1 through its own handlers, starting from an empty program folder.
    /// MessageBoxes are answered with Reply and their texts kept in Boxes; Steps run one by one
    /// from a timer while a dialog is open.
    /// </summary>
    public abstract class UiTest : IDisposable
    {
        protected const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        protected Form1 Form;
        protected readonly List<string> Boxes = new List<string>();
        protected DialogResult Reply = DialogResult.OK;
        protected readonly Queue<Func<bool>> Steps = new Queue<Func<bool>>();
        protected readonly string Temp = Path.Combine(Path.GetTempPath(), "easyclash-" + Guid.NewGuid().ToString("N"));
        readonly Timer timer = new Timer { Interval = 50 };
        bool busy;

        protected UiTest()
        {
            File.Delete(ConfigHandler.GetPath("config.xml"));
            if (Directory.Exists(ConfigHandler.GetPath("yaml"))) Directory.Delete(ConfigHandler.GetPath("yaml"), true);
            Directory.CreateDirectory(Temp);
            Static("IsStart", false);
            Static("SUBKEY", "");
            timer.Tick += (s, e) => Tick();
            timer.Start();
        }

        void Tick()
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.DialogResult == DialogResult.None);
            if (box != null)
            {
                Boxes.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                box.DialogResult = Reply;
            }
            else if (!busy && Steps.Count > 0)
            {
                // Run outside the timer's own Tick: a MessageBox opened by the step must let it tick.
                busy = true;
                Form.BeginInvoke((Action)(() =>
                {
                    if (Steps.Peek()()) Steps.Dequeue();
                    busy = false;
                }));
            }
        }

        /// <summary>Saves config (when given) as config.xml, then opens the window as the program does.</summary>
        protected void Open(Config config)
        {
            if (config != null) ConfigHandler.SaveConfig(ref config);
            Form = new Form1();
            Form.FormClosed -= (FormClosedEventHandler)Delegate.CreateDelegate(typeof(FormClosedEventHandler), Form, "Form1_FormClosed");
            Form.Show();
        }

        protected object Call(string handler, params object[] args)
        {
            return typeof(Form1).GetMethod(handler, Any).Invoke(Form, args);
        }

        protected T Control<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, Any).GetValue(Form);
        }

        protected static object Static(string name)
        {
            return typeof(Form1).GetField(name, Any).GetValue(null);
        }

        protected static void Static(string name, object value)
        {
            typeof(Form1).GetField(name, Any).SetValue(null, value);
        }

        protected static Process Core => (Process)Static("P");

        protected static Config Saved()
        {
            Config saved = null;
            ConfigHandler.LoadXML(ref saved);
            return saved;
        }

        /// <summary>Runs the message loop until done() holds, at most ten seconds.</summary>
        protected static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 10) Application.DoEvents();
            Assert.True(done());
        }

        protected static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        protected static bool Listening(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port)) return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>Writes a core config file naming its mixed port.</summary>
        protected string Yaml(string name, int mixedPort)
        {
            string path = Path.Combine(Temp, name);
            File.WriteAllText(path, "mixed-port: " + mixedPort + "\n");
            return path;
        }

        /// <summary>Disposes the window without the exit question, its tray icon hidden first as Form1_FormClosed does.</summary>
        protected void CloseForm()
        {
            Control<NotifyIcon>("notifyIcon1").Visible = false;
            Form.FormClosing -= (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), Form, "Form1_FormClosing");
            Form.Dispose();
        }

        public void Dispose()
        {
            timer.Dispose();
            if (Core != null && !Core.HasExited) Core.Kill();
            Static("P", null);
            if (Form != null) CloseForm();
            Directory.Delete(Temp, true);
        }
    }
}
