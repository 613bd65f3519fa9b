/*
 * The main window: the one EQ graph across the top, the six pages below it as child forms chosen
 * by a button row, the file commands (open and save a preset) and the device commands (connect,
 * download, call and save a device mode, disconnect), each of which shows its progress in
 * FormShowInfo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using renbeRen.lmUI;
using lmComm;
using lmCore;

namespace renbeRen
{
    public class FormMain : Form
    {
        /// <summary>
        /// One graph shared by all six pages; each page form receives it at construction, and the
        /// output pages rebind it when shown.
        /// </summary>
        public lmEQPanel EQPanel = new lmEQPanel();
        public FormMusic formMusic;
        public FormMIC formMIC;
        public FormMainOutput formMainOutput;
        public FormSUBOutput formSUBOutput;
        public FormCenterOutput formCenterOutput;
        public FormSUROutput formSUROutput;
        public Form[] pages;
        /// <summary>
        /// Stays −1 until the first page is chosen; RefreshPage does nothing while it is −1.
        /// </summary>
        public int currPage = -1;

        /// <summary>
        /// The shared service, so isConnected here reflects a connection dropped by any command.
        /// </summary>
        private lmCommService commSvc = lmCommService.GetInstance();
        /// <summary>
        /// One progress window reused by every device command.
        /// </summary>
        private FormShowInfo formShowInfo = new FormShowInfo();
        private FlowLayoutPanel panelCommands = new FlowLayoutPanel();
        private FlowLayoutPanel panelPages = new FlowLayoutPanel();
        private Panel panelHost = new Panel();
        private ComboBox cmbDeviceMode = new ComboBox();
        private TextBox txtModeName = new TextBox();
        private Button btnConnect, btnDownload, btnCallMode, btnSaveMode, btnDisconnect;

        public FormMain()
        {
            this.Name = "FormMain";
            this.Text = "renbeRen";
            this.BackColor = SkinManager.CurrentSkin.ThemeColor;
            this.ClientSize = new Size(1440, 700);

            #region 命令
            panelCommands.Dock = DockStyle.Top;
            panelCommands.Height = 34;
            AddButton(panelCommands, "btnOpen", "Open", btnOpen_Click);
            AddButton(panelCommands, "btnSave", "Save", btnSave_Click);
            btnConnect = AddButton(panelCommands, "btnConnect", "Connect", btnConnect_Click);
            btnDownload = AddButton(panelCommands, "btnDownload", "Download", btnDownload_Click);
            cmbDeviceMode.Name = "cmbDeviceMode";
            cmbDeviceMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDeviceMode.Width = 160;
            panelCommands.Controls.Add(cmbDeviceMode);
            btnCallMode = AddButton(panelCommands, "btnCallMode", "Call mode", btnCallMode_Click);
            txtModeName.Name = "txtModeName";
            txtModeName.Width = 140;
            txtModeName.MaxLength = 20;
            panelCommands.Controls.Add(txtModeName);
            btnSaveMode = AddButton(panelCommands, "btnSaveMode", "Save mode", btnSaveMode_Click);
            btnDisconnect = AddButton(panelCommands, "btnDisconnect", "Disconnect", btnDisconnect_Click);
            #endregion

            #region 页面
            formMusic = new FormMusic(EQPanel);
            formMIC = new FormMIC(EQPanel);
            formMainOutput = new FormMainOutput(EQPanel);
            formSUBOutput = new FormSUBOutput(EQPanel);
            formCenterOutput = new FormCenterOutput(EQPanel);
            formSUROutput = new FormSUROutput(EQPanel);
            // Filter changes on the graph go to the MIC page's handler, while each output page
            // registers its own handler on the graph.
            EQPanel.RegisterFilterChangeEventHandler(new EventHandler(formMIC.FilterChanged));
            formMainOutput.RegisterFilterChangedHandler(EQPanel);
            formSUBOutput.RegisterFilterChangedHandler(EQPanel);
            formCenterOutput.RegisterFilterChangedHandler(EQPanel);
            formSUROutput.RegisterFilterChangedHandler(EQPanel);
            // This order fixes each page's index: the button Tags, currPage, the isActive lines in
            // ShowPage and the cases in RefreshPage all rely on it.
            pages = new Form[] { formMusic, formMIC, formMainOutput, formSUBOutput, formCenterOutput, formSUROutput };

            panelPages.Dock = DockStyle.Top;
            panelPages.Height = 34;
            string[] names = { "Music", "MIC", "Main", "SUB", "Center", "Surround" };
            for (int i = 0; i < pages.Length; i++)
            {
                RadioButton rdo = new RadioButton();
                rdo.Name = "rdoPage" + names[i];
                rdo.Text = names[i];
                // The page index that rdoPage_CheckedChanged passes to ShowPage.
                rdo.Tag = i;
                rdo.Appearance = Appearance.Button;
                rdo.TextAlign = ContentAlignment.MiddleCenter;
                rdo.Size = new Size(100, 28);
                rdo.CheckedChanged += rdoPage_CheckedChanged;
                panelPages.Controls.Add(rdo);
            }

            panelHost.Dock = DockStyle.Fill;
            panelHost.AutoScroll = true;
            foreach (Form page in pages)
            {
                // A Form must stop being top level before it can be added to another control's
                // Controls, or WinForms throws.
                page.TopLevel = false;
                page.FormBorderStyle = FormBorderStyle.None;
                page.Location = new Point(0, 0);
                panelHost.Controls.Add(page);
            }
            #endregion

            EQPanel.Dock = DockStyle.Top;
            EQPanel.Height = 240;
            // Docking is laid out from the last added control inward: the command bar takes the
            // very top, then the graph, then the page buttons, and the host fills the rest, so
            // reordering these lines moves the panels.
            this.Controls.Add(panelHost);
            this.Controls.Add(panelPages);
            this.Controls.Add(EQPanel);
            this.Controls.Add(panelCommands);
            this.Load += FormMain_Load;
        }

        private Button AddButton(Control parent, string name, string text, EventHandler click)
        {
            Button btn = new Button();
            btn.Name = name;
            btn.Text = text;
            btn.AutoSize = true;
            btn.Click += click;
            parent.Controls.Add(btn);
            return btn;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            string err;
            if (!lmMultiLanguage.LoadLanguage(this, out err))
            {
                // A failed language load is only reported; the window carries on with its built-in
                // texts.
                MessageBox.Show(err + Environment.NewLine + lmResource.GetInstance()._strDict["LoadLanguageFailed"], lmResource.GetInstance()._strDict["LoadLanguage"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Show 触发每个页面的 Load（控件绑定和语言）
            foreach (Form page in pages)
            {
                page.Show();
            }
            // Fills the mode list and sets the button states before the first page is shown.
            UpdateDeviceCommands();
            ((RadioButton)panelPages.Controls[0]).Checked = true;
        }

        #region 页面切换
        private void rdoPage_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdo = sender as RadioButton;
            // Radio buttons in one panel uncheck each other, so this handler fires twice per
            // switch; only the newly checked button shows its page.
            if (rdo.Checked)
            {
                ShowPage((int)rdo.Tag);
            }
        }

        /// <summary>
        /// 只有选中的页面 isActive，刷新后图形显示该页面的曲线
        /// </summary>
        public void ShowPage(int index)
        {
            currPage = index;
            for (int i = 0; i < pages.Length; i++)
            {
                // Pages stay created and loaded; switching only hides the others.
                pages[i].Visible = (i == index);
            }
            formMusic.isActive = (index == 0);
            formMIC.isActive = (index == 1);
            formMainOutput.isActive = (index == 2);
            formSUBOutput.isActive = (index == 3);
            formCenterOutput.isActive = (index == 4);
            formSUROutput.isActive = (index == 5);
            RefreshPage();
        }

        /// <summary>
        /// 工作模式、工作选择和分析器状态在页面间共享，显示前从模块刷新
        /// </summary>
        public void RefreshPage()
        {
            // Output pages rebind the shared graph before loading their data, because the previous
            // page held it.
            switch (currPage)
            {
                case 0:
                    formMusic.UpdateWorkStatus();
                    formMusic.UpdateFFTStatus();
                    break;
                case 1:
                    formMIC.InitUIFormData();
                    formMIC.UpdateFFTStatus();
                    break;
                case 2:
                    formMainOutput.BandingPanel(EQPanel);
                    formMainOutput.InitUIFormData();
                    break;
                case 3:
                    formSUBOutput.BandingPanel(EQPanel);
                    formSUBOutput.InitUIFormData();
                    break;
                case 4:
                    formCenterOutput.BandingPanel(EQPanel);
                    formCenterOutput.InitUIFormData();
                    break;
                case 5:
                    formSUROutput.BandingPanel(EQPanel);
                    formSUROutput.InitUIFormData();
                    break;
            }
        }

        /// <summary>
        /// 模块数据整体改变后（打开文件、连接、调用模式）刷新所有页面
        /// </summary>
        public void RefreshAllPages()
        {
            formMusic.InitUIFormData();
            formMIC.InitUIFormData();
            formMainOutput.InitUIFormData();
            formSUBOutput.InitUIFormData();
            formCenterOutput.InitUIFormData();
            formSUROutput.InitUIFormData();
            // Followed by RefreshPage so the current page also repeats its page-specific steps,
            // such as rebinding the graph.
            RefreshPage();
        }
        #endregion

        #region 文件
        public bool OpenFile(string filePath)
        {
            string err;
            if (!lmDataStorage.Load(filePath, out err))
            {
                // On failure the pages are not refreshed.
                MessageBox.Show(err);
                return false;
            }
            RefreshAllPages();
            return true;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XML|*.xml";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                OpenFile(dlg.FileName);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML|*.xml";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                lmDataStorage.Save(dlg.FileName);
            }
        }
        #endregion

        #region 设备
        /// <summary>
        /// 在 FormShowInfo 中显示进度，结束时显示确认按钮
        /// </summary>
        private bool RunDeviceCommand(lmCommProcess process, Func<Action<string>, bool> command)
        {
            formShowInfo.ShowInfo();
            formShowInfo.currProcess = process;
            // The command runs on the UI thread, so Refresh forces each progress line to paint at
            // once instead of after the command returns.
            bool ok = command(info =>
            {
                formShowInfo.AppendInfo(info);
                formShowInfo.Refresh();
            });
            formShowInfo.ShowConfirmBtn();
            // Runs after every command, because a failed send may have closed the connection and a
            // saved mode may have a new name.
            UpdateDeviceCommands();
            return ok;
        }

        private void UpdateDeviceCommands()
        {
            bool online = commSvc.isConnected;
            btnConnect.Enabled = !online;
            btnDownload.Enabled = online;
            btnCallMode.Enabled = online;
            btnSaveMode.Enabled = online;
            btnDisconnect.Enabled = online;
            // Keeps the chosen mode across the rebuild; with nothing selected (−1) it falls back
            // to the first entry.
            int selected = Math.Max(0, cmbDeviceMode.SelectedIndex);
            cmbDeviceMode.Items.Clear();
            string[] names = lmModules.GetInstance().system._deviceModeNames;
            for (int i = 0; i < names.Length; i++)
            {
                // A name that is still null shows only its number, since string concatenation
                // treats null as empty.
                cmbDeviceMode.Items.Add((i + 1) + ". " + names[i]);
            }
            cmbDeviceMode.SelectedIndex = selected;
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            if (RunDeviceCommand(lmCommProcess.Connect, commSvc.Connect))
            {
                RefreshAllPages();
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            RunDeviceCommand(lmCommProcess.DownloadData, commSvc.Download);
        }

        private void btnCallMode_Click(object sender, EventArgs e)
        {
            // The list index is the mode index, 0..14, which is the range CallDeviceMode and
            // SaveDeviceMode expect.
            short mode = (short)cmbDeviceMode.SelectedIndex;
            if (RunDeviceCommand(lmCommProcess.CallDeviceMode, report => commSvc.CallDeviceMode(mode, report)))
            {
                RefreshAllPages();
            }
        }

        private void btnSaveMode_Click(object sender, EventArgs e)
        {
            short mode = (short)cmbDeviceMode.SelectedIndex;
            string name = txtModeName.Text;
            // Mode and name are read before the command runs; the text box limits the name to 20
            // characters.
            RunDeviceCommand(lmCommProcess.DownloadData, report => commSvc.SaveDeviceMode(mode, name, report));
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            // No progress window: the offline command is sent without a report.
            commSvc.Disconnect();
            UpdateDeviceCommands();
        }
        #endregion
    }
}
