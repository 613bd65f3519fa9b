using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using lmCore;
using lmUtility;

namespace renbeRen.lmUI
{
    /// <summary>
    /// EQ 选项条：复位、直通、手动/自动、唱歌/迪士高。
    /// 只有用户点击才发出 EQOptionEventArgs；代码设置 isPass、workMode、workSelect 不发事件。
    /// </summary>
    public class lmEQOption : UserControl
    {
        private EventHandler OptionChangedHandler = null;
        private bool _onlyShowResetAndPass = false;

        protected Button btnReset;
        protected CheckBox chkPass;
        protected Panel panelMode = new Panel();
        protected Panel panelSelect = new Panel();
        private RadioButton rdoManual, rdoAuto, rdoSing, rdoDisco;

        #region init

        public lmEQOption()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            Size = new Size(502, 29);

            btnReset = new Button();
            InitButton(btnReset, this, "btnReset", "Reset", 0);
            chkPass = new CheckBox();
            chkPass.Appearance = Appearance.Button;
            chkPass.CheckedChanged += new EventHandler(chkPass_CheckedChanged);
            InitButton(chkPass, this, "chkPass", "Pass", 64);

            panelMode.Bounds = new Rectangle(136, 0, 128, 29);
            panelSelect.Bounds = new Rectangle(272, 0, 128, 29);
            Controls.Add(panelMode);
            Controls.Add(panelSelect);
            rdoManual = AddRadio(panelMode, "rdoManual", "Manual", 0);
            rdoAuto = AddRadio(panelMode, "rdoAuto", "Auto", 64);
            rdoSing = AddRadio(panelSelect, "rdoSing", "Sing", 0);
            rdoDisco = AddRadio(panelSelect, "rdoDisco", "Disco", 64);
            rdoManual.Checked = true;
            rdoSing.Checked = true;
            ResumeLayout(false);
        }

        private void InitButton(ButtonBase btn, Control parent, string name, string text, int left)
        {
            btn.Name = name;
            btn.Text = text;
            btn.Bounds = new Rectangle(left, 2, 60, 25);
            btn.FlatStyle = FlatStyle.Flat;
            btn.TextAlign = ContentAlignment.MiddleCenter;
            btn.Click += new EventHandler(button_Click);
            parent.Controls.Add(btn);
        }

        private RadioButton AddRadio(Control parent, string name, string text, int left)
        {
            RadioButton rdo = new RadioButton();
            rdo.Appearance = Appearance.Button;
            rdo.FlatAppearance.CheckedBackColor = Color.LightGreen;
            InitButton(rdo, parent, name, text, left);
            return rdo;
        }

        #endregion

        #region properties

        /// <summary>
        /// 为 true 时只显示复位和直通
        /// </summary>
        [DefaultValue(false)]
        public bool onlyShowResetAndPass
        {
            get { return _onlyShowResetAndPass; }
            set
            {
                _onlyShowResetAndPass = value;
                panelMode.Visible = !value;
                panelSelect.Visible = !value;
            }
        }

        public bool isPass
        {
            get { return chkPass.Checked; }
            set { chkPass.Checked = value; }
        }

        public lmWorkMode workMode
        {
            get { return rdoAuto.Checked ? lmWorkMode.Auto : lmWorkMode.Manual; }
            set
            {
                rdoManual.Checked = (value == lmWorkMode.Manual);
                rdoAuto.Checked = (value == lmWorkMode.Auto);
            }
        }

        public lmWorkSelect workSelect
        {
            get { return rdoDisco.Checked ? lmWorkSelect.Disco : lmWorkSelect.Sing; }
            set
            {
                rdoSing.Checked = (value == lmWorkSelect.Sing);
                rdoDisco.Checked = (value == lmWorkSelect.Disco);
            }
        }

        #endregion

        #region handler

        /// <summary>
        /// Mono 把复选按钮的 FlatAppearance.CheckedBackColor 画在有焦点时而不是选中时，所以直通的状态由背景色显示
        /// </summary>
        private void chkPass_CheckedChanged(object sender, EventArgs e)
        {
            chkPass.BackColor = chkPass.Checked ? Color.LightGreen : Color.Empty;
        }

        /// <summary>
        /// 同一个处理函数只登记一次，所以派生页面和 lmFormBase 都调用 InitEQOption 时每次点击仍只处理一次
        /// </summary>
        public void RegisterEvent(EventHandler handler)
        {
            OptionChangedHandler -= handler;
            OptionChangedHandler += handler;
        }

        /// <summary>
        /// Click 只由用户操作引发（代码设置 Checked 不会），此时 Checked 已是新值
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            lmEQOptions option;
            if (sender == btnReset) option = lmEQOptions.EQReset;
            else if (sender == chkPass) option = lmEQOptions.EQPass;
            else if (sender == rdoManual) option = lmEQOptions.Manual;
            else if (sender == rdoAuto) option = lmEQOptions.Auto;
            else if (sender == rdoSing) option = lmEQOptions.Sing;
            else option = lmEQOptions.Disco;

            if (OptionChangedHandler != null)
            {
                OptionChangedHandler(this, new EQOptionEventArgs(option));
            }
        }

        #endregion
    }
}
