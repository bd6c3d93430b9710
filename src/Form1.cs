/*
 * Main window of a tray controller for a Clash core process. On Load it fills the shared static
 * config and the form's controls, and it starts or stops the core through
 * ConfigHandler.ClashStart. While the core runs, it sends PATCH and PUT requests to the core's
 * /configs endpoint on the control port, to change the mixed port or to load another YAML file. A
 * YAML source can be a local path (typed, dropped, or picked from a recent-file menu) or an
 * http(s) address; downloadYaml fetches an address on a separate thread into a yaml folder and
 * then points the core at the saved copy. IsStart decides whether an edit goes straight to the
 * running core or waits for the next start. Changes are saved with SaveConfig, and when
 * changeProxy is set the system proxy is pointed at the local mixed port.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Diagnostics;

namespace EasyClash
{
    public class Form1 : Form
    {
        /// <summary>
        /// Only builds the controls; settings are read into config later, in Form1_Load.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            // Turned off for downloadYaml, which runs on its own thread. Its changes to textBox_yaml
            // and the recent-file menu still go through Invoke: a control changed from two threads
            // at once breaks, under Mono while it is painted.
            CheckForIllegalCrossThreadCalls = false;
        }
        /// <summary>
        /// Fallback source used when the YAML box is empty. downloadYaml compares against it to
        /// pick the fixed file name EasyClash.yaml and to keep config.yamlPath as this address.
        /// </summary>
        protected static String BRIDENIA = "https://api.subscription.example/easyclash";
        /// <summary>
        /// Key of the subscription last clicked in the subscription menu; downloadYaml checks this
        /// key first when naming the downloaded file.
        /// </summary>
        protected static String SUBKEY = String.Empty;
        /// <summary>
        /// Settings shared by every handler and by the download thread: filled by
        /// ConfigHandler.LoadXML in Form1_Load, passed by ref to ClashStart and SaveConfig.
        /// </summary>
        public static Config config;
        /// <summary>
        /// Holds what ConfigHandler.ClashStart returned on the last successful start; the stop and
        /// close paths check HasExited on it before Kill.
        /// </summary>
        protected static Process P;

        /// <summary>
        /// True between a successful start and the next stop. Port, YAML, drop and proxy handlers
        /// act on the core only while it is set.
        /// </summary>
        protected static bool IsStart = false;

        /// <summary>
        /// Opens the UI that the core serves under /ui/ on the control port; the link is enabled
        /// only while the core runs.
        /// </summary>
        private void linkLabel4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://127.0.0.1:" + config.ctlPort + "/ui/");
        }

        /// <summary>
        /// Toggles the core. When stopped, it copies the form's values into config, starts the core
        /// and applies them; when started, it clears the proxy, kills the process and resets the
        /// controls.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // This text and the disabled box are exactly what downloadYaml shows while
            // downloading, so a start or stop is refused until that thread restores the box.
            if (textBox_yaml.Text == "正在下载配置文件，请等待..." && textBox_yaml.Enabled == false)
            {
                MessageBox.Show(@"请等待当前任务完成再操作！");
                return;
            }
            if (!IsStart)
            {
                // An empty or blank box is replaced by BRIDENIA, so a start always has a source to
                // load.
                if (ConfigHandler.IsNullOrEmpty(textBox_yaml.Text.Trim()))
                {
                    //自动填充默认订阅地址
                    textBox_yaml.Text = BRIDENIA;
                }
                // These fields must be set before ClashStart, which gets config by ref and reads
                // them to launch the core.
                config.yamlPath = textBox_yaml.Text;
                config.ctlPort = textBox_ctl.Text;
                config.mixedPort = textBox_mixedport.Text;
                config.changeProxy = checkBox1.Checked;

                // A null result means the start failed; nothing below runs, so IsStart stays false
                // and the controls keep their stopped state.
                P = ConfigHandler.ClashStart(ref config);
                if (P != null)
                {
                    button_start.Text = "停止Clash";
                    toolStripMenuItem4.Text = "停止Clash";
                    // The settings are saved only after a successful start, so a failed start
                    // leaves config.xml as it was.
                    ConfigHandler.SaveConfig(ref config);
                    //处理配置文件列表
                    if (!config.yamlPath.StartsWith("http"))
                    {
                        // Move-to-front list: the path is removed, then inserted at index 0, so
                        // each path appears once, most recent first. For example, [a, b, c] with b
                        // started becomes [b, a, c]; loadYamlList then renumbers the menu.
                        if (config.yamlPathList.Contains(config.yamlPath))
                        {
                            config.yamlPathList.Remove(config.yamlPath);
                        }
                        config.yamlPathList.Insert(0, config.yamlPath);
                        loadYamlList();
                    }
                    linkLabel4.Enabled = true;
                    linkLabel1.Enabled = true;
                    linkLabel2.Enabled = true;
                    toolStripMenuItem3.Enabled = true;
                    // Set after the links and menu are enabled, so every handler gated on IsStart
                    // sees a running core.
                    IsStart = true;

                    //如果是http网络地址
                    if (config.yamlPath.StartsWith("http://") || config.yamlPath.StartsWith("https://"))
                    {
                        //开始下载配置文件
                        startDownloadYaml();
                    }
                    else
                    {
                        // A local file is already loaded by the core, so the proxy is set now. For
                        // an address, downloadYaml sets the proxy only after the downloaded copy
                        // is switched in.
                        if (config.changeProxy)
                        {
                            if (!ProxySetting.SetProxy("127.0.0.1:" + config.mixedPort))
                            {
                                MessageBox.Show("设置系统代理失败,请检查端口是否被占用");
                            }
                        }
                    }
                    // Clash启动之后指定设置混合端口
                    string data = "{\"mixed-port\":" + config.mixedPort + "}";
                    // For an http(s) source this request runs while the download thread may still
                    // be working. A reply other than "204" counts as failure; the return then
                    // leaves the core running and IsStart true.
                    string urlPort = "http://127.0.0.1:" + config.ctlPort + "/configs";
                    string returnStr = ConfigHandler.sendReq(data, urlPort, "PATCH");
                    if (returnStr != "204")
                    {
                        MessageBox.Show(@"混合端口设置失败！请确认端口未被占用，或尝试停止后再启动Clash，返回异常内容：" + "\r\n" + returnStr, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                }
            }
            else
            {
                // The stop path clears the proxy before killing the core, and only when
                // changeProxy is set.
                if (config.changeProxy)
                {
                    if (!ProxySetting.UnsetProxy())
                    {
                        MessageBox.Show("取消系统代理失败,请尝试手动关闭");
                    }
                }
                // Kill is called only on a process that has not exited yet.
                if (!P.HasExited)
                {
                    P.Kill();
                }
                // Resets the button, the tray item and the UI links together with IsStart, so the
                // next click takes the start branch.
                button_start.Text = "启动Clash";
                toolStripMenuItem4.Text = "启动Clash";
                linkLabel4.Enabled = false;
                linkLabel1.Enabled = false;
                linkLabel2.Enabled = false;
                toolStripMenuItem3.Enabled = false;
                IsStart = false;
            }
        }

        /// <summary>
        /// Allows only digits and backspace (code 8). Enter while the core runs sends the box's
        /// port to the core first; Enter is then also marked handled because '\r' is not a digit,
        /// so no character reaches the box.
        /// </summary>
        private void textBox_mixedport_KeyPress(object sender, KeyPressEventArgs e)
        {
            //int 8 键代表回退
            if (e.KeyChar != 8)
            {
                //如果启动了Clash，回车时立即应用新端口
                if (IsStart && e.KeyChar == '\r')
                {
                    // The previous port is kept so that a rejected PATCH can put both config and
                    // the box back.
                    string oldPort = config.mixedPort;
                    config.mixedPort = textBox_mixedport.Text;
                    string data = "{\"mixed-port\":" + config.mixedPort + "}";
                    string urlPort = "http://127.0.0.1:" + config.ctlPort + "/configs";
                    string returnStr = ConfigHandler.sendReq(data, urlPort, "PATCH");
                    if (returnStr != "204")
                    {
                        MessageBox.Show(@"混合端口设置失败！请确认端口未被占用，或尝试停止后再启动Clash，返回异常内容：" + "\r\n" + returnStr, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // As on Leave: the core keeps its port, so the box and config go back to it,
                        // and the rejected port is neither saved nor given to the system proxy.
                        config.mixedPort = oldPort;
                        textBox_mixedport.Text = oldPort;
                        e.Handled = true;
                        return;
                    }
                    // Saving and setting the proxy happen only after the core replied "204", so
                    // the saved port and the proxy match the core.
                    ConfigHandler.SaveConfig(ref config);
                    if (config.changeProxy)
                    {
                        if (!ProxySetting.SetProxy("127.0.0.1:" + config.mixedPort))
                        {
                            MessageBox.Show("设置代理失败,请检查端口是否被占用");
                        }
                    }
                }
                // Any key outside '0' to '9' is swallowed here; backspace passed the outer test
                // and is never swallowed.
                if ((e.KeyChar < '0') || (e.KeyChar > '9'))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same digit-only rule as the mixed port box; the control port is read into config only on
        /// start.
        /// </summary>
        private void textBox_ctl_KeyPress(object sender, KeyPressEventArgs e)
        {
            //int 8 键代表回退
            if (e.KeyChar != 8)
            {
                if ((e.KeyChar < '0') || (e.KeyChar > '9'))
                {
                    e.Handled = true;
                }
            }
        }

        private void textBox_yaml_DragEnter(object sender, DragEventArgs e)
        {

        }

        private void textBox_yaml_DragDrop(object sender, DragEventArgs e)
        {

        }

        /// <summary>
        /// Load order: config must be filled by LoadXML before the menus and text boxes are built
        /// from it, and before an autostart run calls button1_Click.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // 初始化
            ConfigHandler.LoadXML(ref config);
            loadYamlList();
            loadUrlList();
            textBox_yaml.Text = config.yamlPath;
            // With no stored core path, it defaults to clash.exe, resolved by
            // ConfigHandler.GetPath.
            if (ConfigHandler.IsNullOrEmpty(config.clashCorePath))
            {
                config.clashCorePath = ConfigHandler.GetPath("clash.exe");
            }
            textBox_ctl.Text = config.ctlPort;
            textBox_mixedport.Text = config.mixedPort;
            checkBox1.Checked = config.changeProxy;
            //获取当前程序配置文件的开机自启状态
            string exeName = Path.GetFileName(ConfigHandler.GetExePath());
            // The registered command is this path plus " -autostart", the same string SetAutoRun
            // writes, so the check box reflects whether this exact entry exists.
            string exePath = ConfigHandler.GetPath(exeName);
            menuAutoRun.Checked = SystemHelper.IsAutoRun(exePath + @" -autostart", exeName);
            //静默启动
            string[] arguments = Environment.GetCommandLineArgs();
            // Only the first command-line argument is checked; a run started with -autostart hides
            // the window and starts the core right away.
            if (arguments.Length > 1 && arguments[1].Trim() == @"-autostart")
            {
                // Hide() in Load is undone when Application.Run shows the window, so it runs once
                // the window is shown; hidden, it has no taskbar entry. Changing ShowInTaskbar here
                // recreates the window, and Mono then raises Load again, which stopped the core.
                this.BeginInvoke(new Action(this.Hide));
                //自动启动Clash
                button1_Click(null, null);
            }
        }

        /// <summary>
        /// Rebuilds the subscription submenu from config.urlList. Each item's text is a urlList
        /// key, which suburl_MouseClick later uses to look the address up; an empty list shows one
        /// disabled placeholder item.
        /// </summary>
        void loadUrlList()
        {
            if (config.urlList.Count != 0)
            {
                // Index 1 of contextMenuStrip2 is the subscription entry in the designer's item
                // order; changing that order breaks this lookup and the one in loadYamlList.
                suburl = (ToolStripMenuItem)this.contextMenuStrip2.Items[1];
                suburl.DropDownItems.Clear();
                for (int i = 0; i < config.urlList.Count; i++)
                {
                    ToolStripItem subItem = new ToolStripMenuItem(config.urlList.ElementAt(i).Key);
                    suburl.DropDownItems.Add(subItem);
                    // MouseUp rather than Click is used so that the handler also sees the right
                    // button, which deletes the entry.
                    subItem.MouseUp += new MouseEventHandler(suburl_MouseClick);
                }
            }
            else
            {
                suburl = (ToolStripMenuItem)this.contextMenuStrip2.Items[1];
                suburl.DropDownItems.Clear();
                ToolStripItem subItem = new ToolStripMenuItem("没有记录");
                subItem.Enabled = false;
                suburl.DropDownItems.Add(subItem);
            }
        }
        /// <summary>
        /// Rebuilds the recent-file submenu from config.yamlPathList, numbering items from 1, and
        /// trims the list to 20 entries. Callers that change the list call it so that numbers keep
        /// matching list positions.
        /// </summary>
        void loadYamlList()
        {

            if (config.yamlPathList.Count != 0)
            {
                localYamlFile = (ToolStripMenuItem)this.contextMenuStrip2.Items[0];
                localYamlFile.DropDownItems.Clear();
                for (int i = 0; i < config.yamlPathList.Count; i++)
                {
                    // Only the first 20 entries get menu items. An entry at position 20 or later
                    // is removed from config.yamlPathList instead of being shown; i steps back so
                    // that the entry moved into its place is removed too.
                    if (20 <= i)
                    {
                        // With 22 entries: at i = 20 the entry is removed and i goes back to 19,
                        // the loop step brings it to 20 again, the next entry is removed, and
                        // Count 20 ends the loop.
                        config.yamlPathList.RemoveAt(i--);
                        continue;
                    }
                    // The label is the position plus the last path segment: "C:\cfg\a.yaml" at
                    // index 0 becomes "1.a.yaml". localYamlFile_MouseClick reads the number before
                    // the first dot.
                    ToolStripItem subItem = new ToolStripMenuItem($"{i + 1}.{config.yamlPathList[i].Split('\\').Last()}");
                    localYamlFile.DropDownItems.Add(subItem);
                    subItem.MouseUp += new MouseEventHandler(localYamlFile_MouseClick);
                }
            }
            else
            {
                localYamlFile = (ToolStripMenuItem)this.contextMenuStrip2.Items[0];
                localYamlFile.DropDownItems.Clear();
                ToolStripItem subItem = new ToolStripMenuItem("没有记录");
                subItem.Enabled = false;
                localYamlFile.DropDownItems.Add(subItem);
            }

        }

        /// <summary>
        /// Closing also comes from the tray exit item. Only after the user confirms does it kill a
        /// running core, clear the proxy if it was set, and save.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show("确认退出程序？", "提示信息", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                e.Cancel = false;
                //如果启动了Clash，退出前结束进程
                if (IsStart && !P.HasExited)
                {
                    P.Kill();
                }
                if (config.changeProxy)
                {
                    if (!ProxySetting.UnsetProxy())
                    {
                        MessageBox.Show("取消系统代理失败,请尝试手动关闭");
                    }
                }
                ConfigHandler.SaveConfig(ref config);
            }
            else
            {
                // Cancelling keeps the window and the core running, with nothing saved.
                e.Cancel = true;
            }
        }

        private void button_about_Click(object sender, EventArgs e)
        {
            var aboutForm = new AboutForm() { Owner = this };
            aboutForm.ShowDialog();
        }

        /// <summary>
        /// Minimizing hides the window and removes its taskbar button, leaving only the tray icon;
        /// any other size change restores the taskbar button.
        /// </summary>
        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
                //隐藏任务栏区图标
                this.ShowInTaskbar = false;
            }
            else
            {
                this.ShowInTaskbar = true;
            }
        }

        /// <summary>
        /// Tray item that brings the hidden window back, restores it from minimized and focuses it.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Activate();
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only the left button restores the window; the right button is left to the tray icon's
        /// context menu.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.Visible = true;
                //还原窗体显示    
                WindowState = FormWindowState.Normal;
                //激活窗体并给予它焦点
                this.Activate();
            }
        }

        /// <summary>
        /// Runs after a confirmed close. Environment.Exit ends the process even while a
        /// downloadYaml thread, which is a foreground thread, is still running.
        /// </summary>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Under Mono a tray icon still shown at Exit is removed by its finalizer after the X
            // connection is gone, which crashes or hangs the exit.
            notifyIcon1.Visible = false;
            this.Dispose();
            System.Environment.Exit(0);


        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://clash.razord.top");
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://yacd.haishan.me");
        }

        private void UIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://127.0.0.1:" + config.ctlPort + "/ui/");
        }

        private void wEBUI1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://clash.razord.top");
        }

        private void wEBUI2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://yacd.haishan.me");
        }
        /// <summary>
        /// The download runs on a foreground thread, so the UI stays responsive; the thread alone
        /// keeps the process alive until it finishes.
        /// </summary>
        void startDownloadYaml()
        {
            Thread myThread = new Thread(new ThreadStart(downloadYaml));
            myThread.Priority = ThreadPriority.Highest;
            myThread.IsBackground = false;
            myThread.Start();
        }

        /// <summary>
        /// 下载云端配置文件并应用
        /// </summary>
        public void downloadYaml()
        {
            // This placeholder text together with the disabled box is the busy state that
            // button1_Click checks for before starting or stopping.
            this.Invoke(new Action(() =>
            {
                textBox_yaml.Enabled = false;
                textBox_yaml.Text = "正在下载配置文件，请等待...";
            }));
            // The source is read once, so later changes to config.yamlPath on the UI thread do not
            // change which address is downloaded or how it is named.
            string yamlPath = config.yamlPath;
            // Downloads go to a yaml folder under the startup path, which is created on first use.
            string defPath = ConfigHandler.StartupPath() + @"\yaml\";
            if (!Directory.Exists(defPath))
            {
                Directory.CreateDirectory(defPath);
            }
            string subPath = string.Empty;
            // File name choice: BRIDENIA gives EasyClash.yaml; a source equal to the address of
            // the clicked subscription SUBKEY gives SUBKEY.yaml; another saved subscription gives
            // its key plus ".yaml"; any other address gets a time-stamp name.
            if (yamlPath == BRIDENIA)
            {
                subPath = defPath + "EasyClash.yaml";
            }
            else
            {
                if (config.urlList.ContainsKey(SUBKEY) && config.urlList[SUBKEY] == yamlPath)
                {
                    subPath = defPath + SUBKEY + ".yaml";
                }
                else
                {
                    if (config.urlList.ContainsValue(yamlPath))
                    {
                        // With two keys holding the same address, the first key found names the
                        // file.
                        foreach (string key in config.urlList.Keys)
                        {
                            if (config.urlList[key].Equals(yamlPath))
                            {
                                subPath = defPath + key + ".yaml";
                                break;
                            }
                        }
                    }
                    else
                    {
                        // An address that is not in urlList gets a new time-stamp name on each
                        // download, so repeated downloads of it add new files and new list
                        // entries.
                        subPath = defPath + ConfigHandler.GetTimeStamp() + ".yaml";
                    }
                }
            }
            //下载yaml配置文件
            string res = ConfigHandler.downloadYaml(yamlPath, subPath);
            // ConfigHandler.downloadYaml returns an empty string on success and anything else is
            // shown as the error. On failure the core keeps its current file and the box shows
            // config.yamlPath again.
            if (res != "")
            {
                MessageBox.Show(@"下载配置文件失败，返回异常内容：" + "\r\n" + res, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Invoke(new Action(() =>
                {
                    textBox_yaml.Enabled = true;
                    //恢复原先的yaml文件显示
                    textBox_yaml.Text = config.yamlPath;
                }));
                return;
            }
            // 切换至最新的yaml文件
            string data = "{\"path\":\"" + subPath.Replace("\\", "\\\\") + "\"}";
            // Backslashes are doubled for the JSON body: the path C:\x\y.yaml is sent as
            // "C:\\x\\y.yaml" in a PUT to /configs, which tells the core to load that file.
            string urlPort = "http://127.0.0.1:" + config.ctlPort + "/configs";
            string returnStr = ConfigHandler.sendReq(data, urlPort, "PUT");
            // On a reply other than "204" the list, config and proxy stay unchanged; the box is
            // still re-enabled below.
            if (returnStr != "204")
            {
                MessageBox.Show(@"切换YAML配置文件失败，请检查配置文件是否正确，或尝试停止后再启动Clash，返回异常内容：" + "\r\n" + returnStr, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // The UI thread changes the list, its menu and config.xml too: this is done there.
                this.Invoke(new Action(() =>
                {
                    // Same move-to-front update as in button1_Click, applied to the downloaded
                    // copy's path; it runs on the UI thread, where the menu lives.
                    if (config.yamlPathList.Contains(subPath))
                    {
                        config.yamlPathList.Remove(subPath);
                    }
                    config.yamlPathList.Insert(0, subPath);
                    loadYamlList();
                    //更改配置文件地址
                    if (yamlPath != BRIDENIA)
                    {
                        // Other addresses are replaced by the downloaded file, so the box then
                        // shows a local path and a later Enter loads that file without
                        // downloading. BRIDENIA stays as the source and is downloaded again each
                        // time.
                        config.yamlPath = subPath;
                    }
                    ConfigHandler.SaveConfig(ref config);
                }));
                // The proxy is set from this worker thread after the UI update has finished.
                if (config.changeProxy)
                {

                    if (!ProxySetting.SetProxy("127.0.0.1:" + config.mixedPort))
                    {
                        MessageBox.Show("设置系统代理失败,请检查端口是否被占用");
                    }

                }
            }
            // Reached after both a successful and a failed PUT, so the box is always re-enabled
            // and the busy state ends.
            this.Invoke(new Action(() =>
            {
                textBox_yaml.Enabled = true;
                //恢复原先的yaml文件显示
                textBox_yaml.Text = config.yamlPath;
            }));
        }

        /// <summary>
        /// Applies the port only when it differs from config.mixedPort, so leaving the box after an
        /// Enter that already applied it sends nothing.
        /// </summary>
        private void textBox_mixedport_Leave(object sender, EventArgs e)
        {
            //如果启动了Clash，离开输入框时应用新端口
            if (IsStart && config.mixedPort != textBox_mixedport.Text)
            {
                string oldPort = config.mixedPort;
                config.mixedPort = textBox_mixedport.Text;
                string data = "{\"mixed-port\":" + config.mixedPort + "}";
                string urlPort = "http://127.0.0.1:" + config.ctlPort + "/configs";
                string returnStr = ConfigHandler.sendReq(data, urlPort, "PATCH");
                if (returnStr != "204")
                {
                    MessageBox.Show(@"混合端口设置失败！请确认端口未被占用，或尝试停止后再启动Clash，返回异常内容：" + "\r\n" + returnStr, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // When the core rejects the port, it keeps the one it has: the box and config go
                    // back to it, so the rejected port is neither saved nor given to the system proxy.
                    config.mixedPort = oldPort;
                    textBox_mixedport.Text = oldPort;
                    return;
                }
                ConfigHandler.SaveConfig(ref config);
                if (config.changeProxy)
                {
                    if (!ProxySetting.SetProxy("127.0.0.1:" + config.mixedPort))
                    {
                        MessageBox.Show("设置代理失败,请检查端口是否被占用");
                    }
                }
            }
        }

        /// <summary>
        /// Tray item that shares the start and stop logic of the main button; button1_Click keeps
        /// its text in step with the button.
        /// </summary>
        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {
            this.button1_Click(null, null);
        }

        /// <summary>
        /// Left click loads a recent file, right click removes it from the list.
        /// </summary>
        private void localYamlFile_MouseClick(object sender, MouseEventArgs e)
        {
            string text = ((ToolStripMenuItem)sender).Text;
            //左键读取yaml配置列表项
            if (e.Button == MouseButtons.Left)
            {
                // The number before the first dot gives the position: "3.b.yaml" gives "3", so
                // index 2 of config.yamlPathList.
                int index = int.Parse(text.Split('.')[0]) - 1;
                textBox_yaml.Text = config.yamlPathList[index];
                // A simulated Enter reuses the YAML box logic, which acts only while the core
                // runs; otherwise the path just waits in the box for the next start.
                textBox_yaml_KeyPress(null, new KeyPressEventArgs('\r'));
            }
            //右键删除yaml子项
            else if (e.Button == MouseButtons.Right)
            {
                int index = int.Parse(text.Split('.')[0]) - 1;
                // Uses the same index as above; the menu is rebuilt at once so the remaining items
                // are renumbered to match the shortened list.
                config.yamlPathList.RemoveAt(index);
                refreshYaml();
                ConfigHandler.SaveConfig(ref config);
            }
        }
        void refreshYaml()
        {
            loadYamlList();
        }
        /// <summary>
        /// Passed to SubSettingForm as a callback, so that dialog can rebuild the subscription menu
        /// after changing config.urlList.
        /// </summary>
        void refreshSub()
        {
            loadUrlList();
        }
        /// <summary>
        /// Left click puts the subscription's address in the box and applies it like Enter; right
        /// click removes the entry from urlList.
        /// </summary>
        private void suburl_MouseClick(object sender, MouseEventArgs e)
        {
            string text = ((ToolStripMenuItem)sender).Text;
            //左键读取订阅列表项
            if (e.Button == MouseButtons.Left)
            {
                textBox_yaml.Text = config.urlList[text];
                // Remembered so that downloadYaml names the downloaded file after this key.
                SUBKEY = text;
                textBox_yaml_KeyPress(null, new KeyPressEventArgs('\r'));
            }
            //右键删除订阅子项
            else if (e.Button == MouseButtons.Right)
            {
                config.urlList.Remove(text);
                refreshSub();
                ConfigHandler.SaveConfig(ref config);
            }
        }
        /// <summary>
        /// Enter while the core runs applies the box's source: an http(s) address goes through the
        /// download thread, anything else is sent straight to the core with a PUT.
        /// </summary>
        private void textBox_yaml_KeyPress(object sender, KeyPressEventArgs e)
        {
            //如果启动了Clash，回车时切换配置文件
            if (IsStart && e.KeyChar == '\r')
            {
                if (ConfigHandler.IsNullOrEmpty(textBox_yaml.Text.Trim()))
                {
                    //自动填充默认订阅地址
                    textBox_yaml.Text = BRIDENIA;
                }
                // config.yamlPath is set before the branch because downloadYaml reads it from
                // config, not from the box.
                config.yamlPath = textBox_yaml.Text;

                //如果是http网络地址
                if (config.yamlPath.StartsWith("http://") || config.yamlPath.StartsWith("https://"))
                {
                    //开始下载配置文件
                    startDownloadYaml();
                }
                else
                {
                    //直接对Clash进行切换yaml操作
                    string data = "{\"path\":\"" + config.yamlPath.Replace("\\", "\\\\") + "\"}";
                    string urlPort = "http://127.0.0.1:" + config.ctlPort + "/configs";
                    string returnStr = ConfigHandler.sendReq(data, urlPort, "PUT");
                    if (returnStr != "204")
                    {
                        MessageBox.Show(@"切换YAML配置文件失败，请检查配置文件是否正确，或尝试停止后再启动Clash，返回异常内容：" + "\r\n" + returnStr, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                //处理配置文件列表
                ConfigHandler.SaveConfig(ref config);
                // Only non-address sources enter the recent-file list here; downloaded copies are
                // added by downloadYaml. config is saved before this insert, so the new list
                // position is written on the next save.
                if (!config.yamlPath.StartsWith("http"))
                {
                    if (config.yamlPathList.Contains(config.yamlPath))
                    {
                        config.yamlPathList.Remove(config.yamlPath);
                    }
                    config.yamlPathList.Insert(0, config.yamlPath);
                    loadYamlList();
                }
                // For an address the proxy is set here before the download ends, and downloadYaml
                // sets it again after a successful switch.
                if (config.changeProxy)
                {
                    if (!ProxySetting.SetProxy("127.0.0.1:" + config.mixedPort))
                    {
                        MessageBox.Show("设置代理失败,请检查端口是否被占用");
                    }
                }
            }
        }

        /// <summary>
        /// Opens the subscription dialog modally on the shared config, with refreshSub so that its
        /// changes show up in the menu.
        /// </summary>
        private void 添加订阅地址ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var setForm = new SubSettingForm(ref config)
            {
                Owner = this,
                refreshSub = new SubSettingForm.RefreshSub(refreshSub)
            };
            setForm.ShowDialog();
        }

        /// <summary>
        /// Writes or removes the autostart entry for this executable, matching the " -autostart"
        /// argument that Form1_Load looks for.
        /// </summary>
        private void SetAutoRun()
        {
            string exeName = Path.GetFileName(ConfigHandler.GetExePath());
            string exePath = ConfigHandler.GetPath(exeName);
            try
            {
                SystemHelper.SetAutoRun(exePath + @" -autostart", exeName, menuAutoRun.Checked);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message + "\n请尝试使用管理员权限运行！", @"错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // If the entry could not be written, the check box is flipped back so that it
                // still shows the entry's real state.
                menuAutoRun.Checked = !menuAutoRun.Checked;
            }
        }

        /// <summary>
        /// Wired to the check box's Click event, at which point Checked already holds the new state
        /// that SetAutoRun applies.
        /// </summary>
        private void menuAutoRun_CheckedChanged(object sender, EventArgs e)
        {
            SetAutoRun();
        }

        /// <summary>
        /// Checked already holds the new state when Click fires. While stopped, nothing happens
        /// here: the state is copied into config.changeProxy on the next start.
        /// </summary>
        private void checkBox1_Click(object sender, EventArgs e)
        {
            if (IsStart)
            {
                if (checkBox1.Checked)
                {
                    if (!ProxySetting.SetProxy("127.0.0.1:" + config.mixedPort))
                    {
                        MessageBox.Show("设置系统代理失败,请检查端口是否被占用");
                        // A failed proxy change flips the box back, and config.changeProxy keeps
                        // its old value.
                        checkBox1.Checked = !checkBox1.Checked;
                    }
                    else
                    {
                        config.changeProxy = checkBox1.Checked;
                        ConfigHandler.SaveConfig(ref config);
                    }
                }
                else
                {
                    if (!ProxySetting.UnsetProxy())
                    {
                        MessageBox.Show("取消系统代理失败,请尝试手动关闭");
                        checkBox1.Checked = !checkBox1.Checked;
                    }
                    else
                    {
                        config.changeProxy = checkBox1.Checked;
                        ConfigHandler.SaveConfig(ref config);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first dropped file is used. It always lands in the box; while the core runs and
        /// the file differs from the current source, it is loaded at once.
        /// </summary>
        private void Form1_DragDrop(object sender, DragEventArgs e)
        {
            String[] path = (String[])(e.Data.GetData(DataFormats.FileDrop));
            textBox_yaml.Text = path[0];
            //如果启动了Clash，直接切换为拖入的配置文件
            if (IsStart && config.yamlPath != path[0])
            {
                config.yamlPath = path[0];
                //直接对Clash进行切换yaml操作
                string data = "{\"path\":\"" + path[0].Replace("\\", "\\\\") + "\"}";
                string urlPort = "http://127.0.0.1:" + config.ctlPort + "/configs";
                string returnStr = ConfigHandler.sendReq(data, urlPort, "PUT");
                // On failure, config.yamlPath already holds the dropped path, but the list, the
                // saved settings and the proxy are left unchanged.
                if (returnStr != "204")
                {
                    MessageBox.Show(@"切换YAML配置文件失败，请检查配置文件是否正确，或尝试停止后再启动Clash", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                //处理配置文件列表
                if (config.yamlPathList.Contains(config.yamlPath))
                {
                    config.yamlPathList.Remove(config.yamlPath);
                }
                config.yamlPathList.Insert(0, config.yamlPath);
                loadYamlList();
                ConfigHandler.SaveConfig(ref config);
                if (config.changeProxy)
                {
                    if (!ProxySetting.SetProxy("127.0.0.1:" + config.mixedPort))
                    {
                        MessageBox.Show("设置代理失败,请检查端口是否被占用");
                    }
                }
            }
        }

        /// <summary>
        /// Only file drops are accepted; anything else shows the no-drop cursor, and DragDrop is
        /// not raised for it.
        /// </summary>
        private void Form1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the tray icon and both context
        /// menus.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.button_start = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_ctl = new System.Windows.Forms.TextBox();
            this.textBox_yaml = new System.Windows.Forms.TextBox();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.本地配置文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.没有记录ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.网络订阅地址ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.没有记录ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加订阅地址ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.配置订阅管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.button_about = new System.Windows.Forms.Button();
            this.textBox_mixedport = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.UIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wEBUI1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wEBUI2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.menuAutoRun = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_start
            // 
            this.button_start.Location = new System.Drawing.Point(89, 105);
            this.button_start.Name = "button_start";
            this.button_start.Size = new System.Drawing.Size(75, 23);
            this.button_start.TabIndex = 20;
            this.button_start.Text = "启动Clash";
            this.button_start.UseVisualStyleBackColor = true;
            this.button_start.Click += new System.EventHandler(this.button1_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(182, 40);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(96, 16);
            this.checkBox1.TabIndex = 13;
            this.checkBox1.Text = "更改系统代理";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.Click += new System.EventHandler(this.checkBox1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 69);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "外部控制端口：";
            // 
            // textBox_ctl
            // 
            this.textBox_ctl.Location = new System.Drawing.Point(101, 66);
            this.textBox_ctl.Name = "textBox_ctl";
            this.textBox_ctl.Size = new System.Drawing.Size(52, 21);
            this.textBox_ctl.TabIndex = 15;
            this.textBox_ctl.Text = "9090";
            this.textBox_ctl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ctl_KeyPress);
            // 
            // textBox_yaml
            // 
            this.textBox_yaml.ContextMenuStrip = this.contextMenuStrip2;
            this.textBox_yaml.Location = new System.Drawing.Point(101, 6);
            this.textBox_yaml.Name = "textBox_yaml";
            this.textBox_yaml.Size = new System.Drawing.Size(266, 21);
            this.textBox_yaml.TabIndex = 5;
            this.textBox_yaml.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_yaml_KeyPress);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.本地配置文件ToolStripMenuItem,
            this.网络订阅地址ToolStripMenuItem,
            this.添加订阅地址ToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.ShowCheckMargin = true;
            this.contextMenuStrip2.ShowImageMargin = false;
            this.contextMenuStrip2.Size = new System.Drawing.Size(125, 70);
            // 
            // 本地配置文件ToolStripMenuItem
            // 
            this.本地配置文件ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.没有记录ToolStripMenuItem});
            this.本地配置文件ToolStripMenuItem.Name = "本地配置文件ToolStripMenuItem";
            this.本地配置文件ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.本地配置文件ToolStripMenuItem.Text = "使用记录";
            // 
            // 没有记录ToolStripMenuItem
            // 
            this.没有记录ToolStripMenuItem.Enabled = false;
            this.没有记录ToolStripMenuItem.Name = "没有记录ToolStripMenuItem";
            this.没有记录ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.没有记录ToolStripMenuItem.Text = "没有记录";
            this.没有记录ToolStripMenuItem.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            // 
            // 网络订阅地址ToolStripMenuItem
            // 
            this.网络订阅地址ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.没有记录ToolStripMenuItem1});
            this.网络订阅地址ToolStripMenuItem.Name = "网络订阅地址ToolStripMenuItem";
            this.网络订阅地址ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.网络订阅地址ToolStripMenuItem.Text = "订阅列表";
            // 
            // 没有记录ToolStripMenuItem1
            // 
            this.没有记录ToolStripMenuItem1.Enabled = false;
            this.没有记录ToolStripMenuItem1.Name = "没有记录ToolStripMenuItem1";
            this.没有记录ToolStripMenuItem1.Size = new System.Drawing.Size(180, 22);
            this.没有记录ToolStripMenuItem1.Text = "没有记录";
            // 
            // 添加订阅地址ToolStripMenuItem
            // 
            this.添加订阅地址ToolStripMenuItem.Name = "添加订阅地址ToolStripMenuItem";
            this.添加订阅地址ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.添加订阅地址ToolStripMenuItem.Text = "订阅管理";
            this.添加订阅地址ToolStripMenuItem.Click += new System.EventHandler(this.添加订阅地址ToolStripMenuItem_Click);
            // 
            // 配置订阅管理ToolStripMenuItem
            // 
            this.配置订阅管理ToolStripMenuItem.DropDown = this.contextMenuStrip2;
            this.配置订阅管理ToolStripMenuItem.Name = "配置订阅管理ToolStripMenuItem";
            this.配置订阅管理ToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.配置订阅管理ToolStripMenuItem.Text = "订阅管理";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "Yaml配置文件：";
            // 
            // button_about
            // 
            this.button_about.Location = new System.Drawing.Point(203, 105);
            this.button_about.Name = "button_about";
            this.button_about.Size = new System.Drawing.Size(75, 23);
            this.button_about.TabIndex = 25;
            this.button_about.Text = "关于";
            this.button_about.UseVisualStyleBackColor = true;
            this.button_about.Click += new System.EventHandler(this.button_about_Click);
            // 
            // textBox_mixedport
            // 
            this.textBox_mixedport.Location = new System.Drawing.Point(101, 38);
            this.textBox_mixedport.Name = "textBox_mixedport";
            this.textBox_mixedport.Size = new System.Drawing.Size(52, 21);
            this.textBox_mixedport.TabIndex = 12;
            this.textBox_mixedport.Text = "7788";
            this.textBox_mixedport.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_mixedport_KeyPress);
            this.textBox_mixedport.Leave += new System.EventHandler(this.textBox_mixedport_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 41);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 9;
            this.label4.Text = "混合代理端口：";
            // 
            // linkLabel4
            // 
            this.linkLabel4.AutoSize = true;
            this.linkLabel4.Enabled = false;
            this.linkLabel4.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel4.Location = new System.Drawing.Point(180, 72);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.Size = new System.Drawing.Size(49, 14);
            this.linkLabel4.TabIndex = 17;
            this.linkLabel4.TabStop = true;
            this.linkLabel4.Text = "本地UI";
            this.linkLabel4.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkLabel4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel4_LinkClicked);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "EasyClash";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem4,
            this.toolStripMenuItem3,
            this.配置订阅管理ToolStripMenuItem,
            this.toolStripMenuItem2});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(138, 114);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(137, 22);
            this.toolStripMenuItem1.Text = "显示主界面";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(137, 22);
            this.toolStripMenuItem4.Text = "启动Clash";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuItem4_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.UIToolStripMenuItem,
            this.wEBUI1ToolStripMenuItem,
            this.wEBUI2ToolStripMenuItem});
            this.toolStripMenuItem3.Enabled = false;
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(137, 22);
            this.toolStripMenuItem3.Text = "打开UI界面";
            // 
            // UIToolStripMenuItem
            // 
            this.UIToolStripMenuItem.Name = "UIToolStripMenuItem";
            this.UIToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.UIToolStripMenuItem.Text = "本地UI";
            this.UIToolStripMenuItem.Click += new System.EventHandler(this.UIToolStripMenuItem_Click);
            // 
            // wEBUI1ToolStripMenuItem
            // 
            this.wEBUI1ToolStripMenuItem.Name = "wEBUI1ToolStripMenuItem";
            this.wEBUI1ToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.wEBUI1ToolStripMenuItem.Text = "WEB UI1";
            this.wEBUI1ToolStripMenuItem.Click += new System.EventHandler(this.wEBUI1ToolStripMenuItem_Click);
            // 
            // wEBUI2ToolStripMenuItem
            // 
            this.wEBUI2ToolStripMenuItem.Name = "wEBUI2ToolStripMenuItem";
            this.wEBUI2ToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.wEBUI2ToolStripMenuItem.Text = "WEB UI2";
            this.wEBUI2ToolStripMenuItem.Click += new System.EventHandler(this.wEBUI2ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(137, 22);
            this.toolStripMenuItem2.Text = "退出程序";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Enabled = false;
            this.linkLabel1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel1.Location = new System.Drawing.Point(240, 72);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(56, 14);
            this.linkLabel1.TabIndex = 26;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "WEB UI1";
            this.linkLabel1.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Enabled = false;
            this.linkLabel2.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel2.Location = new System.Drawing.Point(302, 72);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(56, 14);
            this.linkLabel2.TabIndex = 27;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "WEB UI2";
            this.linkLabel2.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // menuAutoRun
            // 
            this.menuAutoRun.AutoSize = true;
            this.menuAutoRun.Location = new System.Drawing.Point(293, 40);
            this.menuAutoRun.Name = "menuAutoRun";
            this.menuAutoRun.Size = new System.Drawing.Size(72, 16);
            this.menuAutoRun.TabIndex = 28;
            this.menuAutoRun.Text = "开机自启";
            this.menuAutoRun.UseVisualStyleBackColor = true;
            this.menuAutoRun.Click += new System.EventHandler(this.menuAutoRun_CheckedChanged);
            // 
            // Form1
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(377, 138);
            this.Controls.Add(this.menuAutoRun);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.linkLabel4);
            this.Controls.Add(this.textBox_mixedport);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.button_about);
            this.Controls.Add(this.textBox_yaml);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_ctl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.button_start);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EasyClash";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.contextMenuStrip2.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button_start;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_ctl;
        private System.Windows.Forms.TextBox textBox_yaml;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button_about;
        private System.Windows.Forms.TextBox textBox_mixedport;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel linkLabel4;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem UIToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wEBUI1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wEBUI2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem 本地配置文件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 网络订阅地址ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 添加订阅地址ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 没有记录ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 没有记录ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 配置订阅管理ToolStripMenuItem;
        private System.Windows.Forms.CheckBox menuAutoRun;
        /// <summary>
        /// Set by loadYamlList to item 0 of contextMenuStrip2, the recent-file entry, each time its
        /// submenu is rebuilt.
        /// </summary>
        public System.Windows.Forms.ToolStripMenuItem localYamlFile;
        /// <summary>
        /// Set by loadUrlList to item 1 of contextMenuStrip2, the subscription entry.
        /// </summary>
        public System.Windows.Forms.ToolStripMenuItem suburl;
        /// <summary>
        /// Serves both as the YAML box's right-click menu and as the dropdown of the tray menu's
        /// subscription item, so both show the same lists.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip contextMenuStrip2;

        #endregion
    }
}
