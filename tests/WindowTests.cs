/*
 * Checks that Form1 shows and stores its settings: text boxes and menus filled from a saved
 * config.xml or from defaults, the About and subscription dialogs driven through queued Steps
 * while their modal loops run, recent-file menu clicks, and the autorun checkbox's registry value.
 * Each test opens a fresh window with Open and invokes its handlers by name through Call, then
 * reads controls and the saved config back by reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace EasyClash.Tests
{
    public class WindowTests : UiTest
    {
        /// <summary>
        /// Returns each drop-down item's caption in menu order, so a whole menu can be compared to
        /// one array.
        /// </summary>
        static string[] Texts(ToolStripMenuItem menu)
        {
            return menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void WindowShowsWhatConfigXmlHolds()
        {
            Open(new Config
            {
                yamlPath = @"C:\cfg\a.yaml",
                ctlPort = "9191",
                mixedPort = "7999",
                changeProxy = true,
                yamlPathList = new List<string> { @"C:\cfg\a.yaml", @"D:\b.yaml" },
                urlList = new Dictionary<string, string> { { "sub1", "http://127.0.0.1/sub1" } }
            });
            Assert.Equal(@"C:\cfg\a.yaml", Control<TextBox>("textBox_yaml").Text);
            Assert.Equal("9191", Control<TextBox>("textBox_ctl").Text);
            Assert.Equal("7999", Control<TextBox>("textBox_mixedport").Text);
            Assert.True(Control<CheckBox>("checkBox1").Checked);
            // Menu captions number the paths from 1 and show only the file name, so D:\b.yaml as
            // the second entry becomes "2.b.yaml".
            Assert.Equal(new[] { "1.a.yaml", "2.b.yaml" }, Texts(Form.localYamlFile));
            Assert.Equal(new[] { "sub1" }, Texts(Form.suburl));
        }

        [Fact]
        public void MissingConfigXmlGivesDefaults()
        {
            Open(null);
            Assert.Equal("9090", Control<TextBox>("textBox_ctl").Text);
            Assert.Equal("7788", Control<TextBox>("textBox_mixedport").Text);
            Assert.Equal(ConfigHandler.GetPath("clash.exe"), Form1.config.clashCorePath);
            // With no stored paths or subscriptions, each menu holds one placeholder item rather
            // than being empty.
            Assert.Equal(new[] { "没有记录" }, Texts(Form.localYamlFile));
            Assert.Equal(new[] { "没有记录" }, Texts(Form.suburl));
        }

        [Fact]
        public void AboutDialogOpensAndCloses()
        {
            Open(null);
            string title = null;
            // The step returns false on every tick until the About window exists; clicking its OK
            // button ends the modal loop, so Call returns only after the title was read.
            Steps.Enqueue(() =>
            {
                AboutForm about = Application.OpenForms.OfType<AboutForm>().FirstOrDefault();
                if (about == null) return false;
                title = about.Text;
                ((Button)about.Controls["button_ok"]).PerformClick();
                return true;
            });
            Call("button_about_Click", null, null);
            Assert.Equal("关于", title);
            Assert.Empty(Application.OpenForms.OfType<AboutForm>());
        }

        [Fact]
        public void SubscriptionAddedInSubSettingFormIsListedAndSaved()
        {
            Open(null);
            // Starts true so the assertion fails if the first step never ran.
            bool savedAfterEmptyName = true;
            SubSettingForm dialog = null;
            Steps.Enqueue(() =>
            {
                dialog = Application.OpenForms.OfType<SubSettingForm>().FirstOrDefault();
                if (dialog == null) return false;
                dialog.Controls["textBox_url"].Text = "http://127.0.0.1/sub1";
                ((Button)dialog.Controls["button_add"]).PerformClick();
                // config.xml was deleted by UiTest, so it exists here only if the empty-name click
                // saved something; the dialog must also still be open.
                savedAfterEmptyName = File.Exists(ConfigHandler.GetPath("config.xml")) || !dialog.Visible;
                return true;
            });
            // Runs on a later tick, after the message box from the first click has been answered
            // with Reply.
            Steps.Enqueue(() =>
            {
                dialog.Controls["textBox_name"].Text = "sub1";
                ((Button)dialog.Controls["button_add"]).PerformClick();
                return true;
            });
            Call("添加订阅地址ToolStripMenuItem_Click", null, null);
            Assert.False(savedAfterEmptyName);
            // Exactly one message box appears across both clicks.
            Assert.Single(Boxes);
            Assert.Equal(new[] { "sub1" }, Texts(Form.suburl));
            Assert.Equal("http://127.0.0.1/sub1", Saved().urlList["sub1"]);
        }

        [Fact]
        public void RecentFilesMenuFillsTheBoxAndDeletesOnRightClick()
        {
            Open(new Config { yamlPathList = new List<string> { @"C:\cfg\a.yaml", @"D:\b.yaml" } });
            // A left click copies the chosen item's full path into the path box.
            Call("localYamlFile_MouseClick", Form.localYamlFile.DropDownItems[1], new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.Equal(@"D:\b.yaml", Control<TextBox>("textBox_yaml").Text);

            // A right click removes the item; the remaining entry is renumbered from 1 and the
            // shorter list is saved.
            Call("localYamlFile_MouseClick", Form.localYamlFile.DropDownItems[0], new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
            Assert.Equal(new[] { "1.b.yaml" }, Texts(Form.localYamlFile));
            Assert.Equal(new[] { @"D:\b.yaml" }, Saved().yamlPathList);
        }

        [Fact]
        public void AutoRunCheckBoxWritesAndRemovesTheRunValue()
        {
            // The Run value is named after the executable's file name.
            string name = Path.GetFileName(ConfigHandler.GetExePath());
            string runKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run";
            Open(null);
            Control<CheckBox>("menuAutoRun").Checked = true;
            Call("menuAutoRun_CheckedChanged", null, null);
            Assert.Equal(ConfigHandler.GetPath(name) + " -autostart", Registry.GetValue(runKey, name, null));

            // Reopening checks that a new Form1 shows the checkbox as set.
            CloseForm();
            Open(null);
            Assert.True(Control<CheckBox>("menuAutoRun").Checked);

            Control<CheckBox>("menuAutoRun").Checked = false;
            Call("menuAutoRun_CheckedChanged", null, null);
            // Unchecking deletes the value, so GetValue falls back to its null default.
            Assert.Null(Registry.GetValue(runKey, name, null));
        }
    }
}
