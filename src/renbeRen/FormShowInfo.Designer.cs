using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using renbeRen.lmUI;
using renbeRen.lmUI.Controls;

using lmComm;

namespace renbeRen
{
    public partial class FormShowInfo : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox textBox;
        private renbeRen.lmUI.Controls.lmButton btnConfirm;

        public FormShowInfo()
        {
            //现在是通过直接切换皮肤来实现
            this.BackColor = SkinManager.CurrentSkin.ThemeColor;
          
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            this.textBox.Clear();
            this.btnConfirm.Visible = false;
        }

        public void ShowConfirmBtn()
        {
            this.btnConfirm.Visible = true;
        }

        public void ShowInfo()
        {
            Init();
            this.Visible = true;
        }

        private void FormShowInfo_Load(object sender, EventArgs e)
        {
            string err;
            if (!lmMultiLanguage.LoadLanguage(this, out err))
            {
                MessageBox.Show(err + Environment.NewLine + lmCore.lmResource.GetInstance()._strDict["LoadLanguageFailed"], lmCore.lmResource.GetInstance()._strDict["LoadLanguage"], MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            Init();
            this.Hide();
        }

        public void AppendInfo(string info)
        {
            this.textBox.AppendText(info + Environment.NewLine);
        }

        /// <summary>
        /// 根据进度绑定不同的属性
        /// </summary>
        public lmCommProcess currProcess
        {
            set
            {
                switch (value)
                {
                    case lmCommProcess.Connect:
                        this.Text = lmCore.lmResource.GetInstance()._strDict["ConnectStatus"];
                        break;
                    case lmCommProcess.CallDeviceMode:
                        this.Text = lmCore.lmResource.GetInstance()._strDict["LoadDeviceMode"];
                        break;
                    case lmCommProcess.DownloadData:
                        this.Text = lmCore.lmResource.GetInstance()._strDict["DownloadData"];
                        break;
                    default:
                        break;
                }              
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormShowInfo));
            this.textBox = new System.Windows.Forms.TextBox();
            this.btnConfirm = new renbeRen.lmUI.Controls.lmButton();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.BackColor = System.Drawing.Color.White;
            this.textBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBox.Font = new System.Drawing.Font("宋体", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox.Size = new System.Drawing.Size(423, 182);
            this.textBox.TabIndex = 7;
            // 
            // btnConfirm
            // 
            this.btnConfirm.CornerRadius = 3;
            this.btnConfirm.FlatAppearance.BorderSize = 0;
            this.btnConfirm.Font = new System.Drawing.Font("宋体", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnConfirm.Image = null;
            this.btnConfirm.Location = new System.Drawing.Point(327, 189);
            this.btnConfirm.Margin = new System.Windows.Forms.Padding(0);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(87, 28);
            this.btnConfirm.TabIndex = 6;
            this.btnConfirm.Text = "OK";
            this.btnConfirm.UseVisualStyleBackColor = false;
            this.btnConfirm.Visible = false;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // FormShowInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(423, 225);
            this.ControlBox = false;
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.btnConfirm);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormShowInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Connection Status";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormShowInfo_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
