/*
 * Dialog for adding a subscription: the add button trims both fields, refuses empty ones, stores
 * the entry in the shared Config, saves config.xml, calls refreshSub and closes.
 */
using System;
using System.Windows.Forms;

namespace EasyClash
{
    public class SubSettingForm : Form
    {
        public delegate void RefreshSub();
        /// <summary>
        /// 添加订阅后刷新主界面的订阅列表
        /// </summary>
        public RefreshSub refreshSub;
        private Config config;

        public SubSettingForm(ref Config config)
        {
            InitializeComponent();
            // Keeps the caller's Config object itself, so the added entry is visible to the caller
            // without copying back.
            this.config = config;
        }

        private void button_add_Click(object sender, EventArgs e)
        {
            string name = textBox_name.Text.Trim();
            string url = textBox_url.Text.Trim();
            if (ConfigHandler.IsNullOrEmpty(name) || ConfigHandler.IsNullOrEmpty(url))
            {
                MessageBox.Show("名称和订阅地址不能为空！");
                return;
            }
            // 同名订阅使用新的地址
            config.urlList[name] = url;
            ConfigHandler.SaveConfig(ref config);
            // refreshSub has to be assigned before the click, or invoking the null delegate
            // throws.
            refreshSub();
            this.Close();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_url = new System.Windows.Forms.TextBox();
            this.button_add = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "名称：";
            // 
            // textBox_name
            // 
            this.textBox_name.Location = new System.Drawing.Point(83, 12);
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(266, 21);
            this.textBox_name.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "订阅地址：";
            // 
            // textBox_url
            // 
            this.textBox_url.Location = new System.Drawing.Point(83, 39);
            this.textBox_url.Name = "textBox_url";
            this.textBox_url.Size = new System.Drawing.Size(266, 21);
            this.textBox_url.TabIndex = 3;
            // 
            // button_add
            // 
            this.button_add.Location = new System.Drawing.Point(143, 68);
            this.button_add.Name = "button_add";
            this.button_add.Size = new System.Drawing.Size(75, 23);
            this.button_add.TabIndex = 4;
            this.button_add.Text = "添加";
            this.button_add.UseVisualStyleBackColor = true;
            this.button_add.Click += new System.EventHandler(this.button_add_Click);
            // 
            // SubSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 101);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_name);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_url);
            this.Controls.Add(this.button_add);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubSettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "订阅管理";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_url;
        private System.Windows.Forms.Button button_add;

        #endregion
    }
}
