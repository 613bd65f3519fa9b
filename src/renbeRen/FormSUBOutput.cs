/*
 * Presents and edits the subwoofer output. The level and filter controls and the embedded EQ form
 * are bound to the subOutput module. The delay, mute and work option controls write straight into
 * that module and the music module. The constructor builds the controls and EQForm. Load then
 * embeds EQForm in panel1, hooks the change handlers, copies module state into every control and
 * loads the texts. Outside callers resync the page through InitUIFormData, UpdateWorkStatus and
 * UpdateFFTStatus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace renbeRen
{
    public class FormSUBOutput : Form
    {
        public lmUI.lmAUX7BandEQ EQForm;

        private System.ComponentModel.IContainer components;
        private renbeRen.lmUI.lmOutput1 lmOutput11;
        private renbeRen.lmUI.lmOutput2 lmOutput21;
        private System.Windows.Forms.Panel panel1;

        private lmUI.lmDelay lmDelay1;
        private AudioAnalysis.AudioRTAPanel audioRTAPanel;

        /// <summary>
        /// Field initializers run before the constructor body, so both module references are ready
        /// when EQForm and the output controls are bound to them.
        /// </summary>
        private lmCore.lmAUX _output = lmCore.lmModules.GetInstance().subOutput;
        private lmCore.lmMusicModule _music = lmCore.lmModules.GetInstance().music;
        /// <summary>
        /// InitializeComponent has to run before EQForm is built and the outputs are bound, because
        /// lmOutput11 and lmOutput21 stay null until it creates them.
        /// </summary>
        public FormSUBOutput(lmUI.lmEQPanel panel)
        {
            this.BackColor = lmUI.SkinManager.CurrentSkin.ThemeColor;

            InitializeComponent();

            EQForm = new lmUI.lmAUX7BandEQ(panel, _output);
            EQForm.RegisterWorkSelectChangedHandler(new EventHandler(WorkSelectChanged));


            lmOutput11.BindingOutputBase(_output);
            lmOutput21.BindingOutputBase(_output);
        }

        private renbeRen.lmUI.Controls.MuteCheckBox chkMute;
        private lmUI.OutputOption outputOption;


        /// <summary>
        /// EQForm needs TopLevel false before it goes into panel1's Controls, because Windows Forms
        /// rejects a top-level form as a child control. The handlers are hooked before
        /// InitUIFormData copies the module values, and the texts are loaded last.
        /// </summary>
        private void FormAUX_Load(object sender, EventArgs e)
        {
            EQForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            EQForm.TopLevel = false;
            EQForm.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(EQForm);
            EQForm.Show();

            lmDelay1.lmSliderTime1.RegisterValueChanged(new EventHandler(SliderValueChanged));

            chkMute.CheckedChanged += new EventHandler(checkBox_CheckedChanged);

            outputOption.RegisterEventHandler(new EventHandler(OptionChanged));

            InitUIFormData();

            LoadLanguage();
        }

        /// <summary>
        /// Expects EQOptionEventArgs, since any other argument type leaves ne null. Manual and Auto
        /// change only workMode, while Sing and Disco change only workSelect, so one event never
        /// sets both. Levels are refreshed for every option, even the ones the switch ignores.
        /// </summary>
        private void OptionChanged(object sender, EventArgs e)
        {
            lmUtility.EQOptionEventArgs ne = e as lmUtility.EQOptionEventArgs;

            switch (ne.option)
            {
                case lmUtility.lmEQOptions.Manual:
                    _music.workMode = lmCore.lmWorkMode.Manual;
                    break;
                case lmUtility.lmEQOptions.Auto:
                    _music.workMode = lmCore.lmWorkMode.Auto;
                    break;
                case lmUtility.lmEQOptions.Sing:
                    _music.workSelect = lmCore.lmWorkSelect.Sing;
                    break;
                case lmUtility.lmEQOptions.Disco:
                    _music.workSelect = lmCore.lmWorkSelect.Disco;
                    break;
                default:
                    break;
            }

            lmOutput11.UpdateLevelParams();
        }
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Object.Equals(sender, chkMute))
            {
                _output.mute = chkMute.Checked;
            }
        }

        /// <summary>
        /// The slider index is stored as delay unchanged, and UpdateAUXUI writes it back as
        /// currIndex. A slider moved to index 12 stores 12 and reopens at index 12.
        /// </summary>
        private void SliderValueChanged(object sender, EventArgs e)
        {
            lmUtility.lmSliderValueEventArgs ne = e as lmUtility.lmSliderValueEventArgs;

            if (Object.Equals(sender, lmDelay1.lmSliderTime1))
            {
                _output.delay = ne._value;
            }
        }

        public void BandingPanel(lmUI.lmEQPanel panel)
        {
            EQForm.BandingPanel(panel);
        }


        public bool isActive
        {
            get { return this.EQForm.isActive; }
            set { this.EQForm.isActive = value; }
        }

        /// <summary>
        /// Refreshes the EQ and both output controls first, then this page's delay, mute and option
        /// controls, and the analyser last.
        /// </summary>
        public void InitUIFormData()
        {
            EQForm.InitUIFormData();
            lmOutput11.InitUIFormData();
            lmOutput21.InitUIFormData();

            UpdateAUXUI();
            audioRTAPanel.InitUIFromData();
        }
        /// <summary>
        /// Reads the music module's _workMode and _workSelect fields, whereas OptionChanged writes
        /// through workMode and workSelect.
        /// </summary>
        private void UpdateAUXUI()
        {
            lmDelay1.lmSliderTime1.currIndex = _output.delay;
            chkMute.isMute = _output.mute;

            outputOption.workMode = _music._workMode;
            outputOption.workSelect = _music._workSelect;
        }
        private void WorkSelectChanged(object sender, EventArgs e)
        {
            lmOutput11.UpdateLevelParams(); // !!我不敢断言这句是必须的，但是这句的存在肯定没有坏处!!
        }
        /// <summary>
        /// Narrower than InitUIFormData: it refreshes the levels, the EQ and the two option values,
        /// and leaves delay, mute, lmOutput21 and the analyser as they are.
        /// </summary>
        public void UpdateWorkStatus()
        {
            lmOutput11.UpdateLevelParams();
            EQForm.InitUIFormData();

            outputOption.workMode = _music._workMode;
            outputOption.workSelect = _music._workSelect;
        }

        /// <summary>
        /// lmOutput21 handles the panel's filter changes after being bound to it. This form keeps
        /// no reference to the panel.
        /// </summary>
        public void RegisterFilterChangedHandler(lmUI.lmEQPanel panel)
        {
            lmOutput21.BindingEQPanel(panel);
            panel.RegisterFilterChangeEventHandler(new EventHandler(lmOutput21.FilterChanged));
        }

        /// <summary>
        /// Each failure shows its own error box and loading continues, so a page can end up partly
        /// translated. The message texts come from the LoadLanguageFailed and LoadLanguage entries.
        /// </summary>
        public void LoadLanguage()
        {
            string strLog;
            if (!lmMultiLanguage.LoadLanguage(this, out strLog))
            {
                MessageBox.Show(strLog + Environment.NewLine + lmCore.lmResource.GetInstance()._strDict["LoadLanguageFailed"],
                    lmCore.lmResource.GetInstance()._strDict["LoadLanguage"],
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            if (!lmMultiLanguage.LoadLanguage(EQForm, out strLog))
            {
                MessageBox.Show(strLog + Environment.NewLine + lmCore.lmResource.GetInstance()._strDict["LoadLanguageFailed"],
                    lmCore.lmResource.GetInstance()._strDict["LoadLanguage"],
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            this.EQForm.LoadLanguage();
            this.audioRTAPanel.LoadLanguage();

            
            return;
        }

        public void UpdateFFTStatus()
        {
            this.audioRTAPanel.InitUIFromData();
        }

        /// <summary>
        /// Read from lmOutput21, the control bound to the EQ panel.
        /// </summary>
        public int activeFilterIndex
        {
            get { return lmOutput21.activeFilterIndex; }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 控件初始化

        /// <summary>
        /// The start values set here (Auto, Sing, unmuted) are replaced from the modules by
        /// InitUIFormData when the form loads.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSUBOutput));
            this.panel1 = new System.Windows.Forms.Panel();
            this.outputOption = new renbeRen.lmUI.OutputOption();
            this.audioRTAPanel = new renbeRen.AudioAnalysis.AudioRTAPanel();
            this.lmDelay1 = new renbeRen.lmUI.lmDelay();
            this.lmOutput21 = new renbeRen.lmUI.lmOutput2();
            this.lmOutput11 = new renbeRen.lmUI.lmOutput1();
            this.chkMute = new renbeRen.lmUI.Controls.MuteCheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.outputOption);
            this.panel1.Location = new System.Drawing.Point(622, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(436, 252);
            this.panel1.TabIndex = 2;
            // 
            // outputOption
            // 
            this.outputOption.Location = new System.Drawing.Point(177, 222);
            this.outputOption.Name = "outputOption";
            this.outputOption.Size = new System.Drawing.Size(256, 28);
            this.outputOption.TabIndex = 23;
            this.outputOption.workMode = lmCore.lmWorkMode.Auto;
            this.outputOption.workSelect = lmCore.lmWorkSelect.Sing;
            // 
            // audioRTAPanel
            // 
            this.audioRTAPanel.BackColor = System.Drawing.Color.Transparent;
            this.audioRTAPanel.Location = new System.Drawing.Point(1064, 228);
            this.audioRTAPanel.Name = "audioRTAPanel";
            this.audioRTAPanel.Size = new System.Drawing.Size(164, 24);
            this.audioRTAPanel.TabIndex = 9;
            // 
            // lmDelay1
            // 
            this.lmDelay1.BackColor = System.Drawing.Color.White;
            this.lmDelay1.Location = new System.Drawing.Point(324, 184);
            this.lmDelay1.Name = "lmDelay1";
            this.lmDelay1.Size = new System.Drawing.Size(262, 22);
            this.lmDelay1.TabIndex = 3;
            // 
            // lmOutput21
            // 
            this.lmOutput21.BackColor = System.Drawing.Color.White;
            this.lmOutput21.cornerWidth = 130;
            this.lmOutput21.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lmOutput21.Location = new System.Drawing.Point(302, 4);
            this.lmOutput21.Name = "lmOutput21";
            this.lmOutput21.Size = new System.Drawing.Size(319, 253);
            this.lmOutput21.TabIndex = 1;
            // 
            // lmOutput11
            // 
            this.lmOutput11.BackColor = System.Drawing.Color.White;
            this.lmOutput11.isHideEffectLevel = true;
            this.lmOutput11.Location = new System.Drawing.Point(2, 4);
            this.lmOutput11.Name = "lmOutput11";
            this.lmOutput11.Size = new System.Drawing.Size(296, 254);
            this.lmOutput11.TabIndex = 0;
            // 
            // chkMute
            // 
            this.chkMute.BackColor = System.Drawing.Color.Transparent;
            this.chkMute.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkMute.BackgroundImage")));
            this.chkMute.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chkMute.Checked = false;
            this.chkMute.FlatAppearance.BorderSize = 0;
            this.chkMute.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.chkMute.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.chkMute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkMute.isMute = false;
            this.chkMute.Location = new System.Drawing.Point(422, 217);
            this.chkMute.Name = "chkMute";
            this.chkMute.Size = new System.Drawing.Size(75, 24);
            this.chkMute.TabIndex = 22;
            this.chkMute.Text = "Mute";
            this.chkMute.UseVisualStyleBackColor = false;
            // 
            // FormSUBOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1259, 272);
            this.Controls.Add(this.audioRTAPanel);
            this.Controls.Add(this.chkMute);
            this.Controls.Add(this.lmDelay1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lmOutput21);
            this.Controls.Add(this.lmOutput11);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormSUBOutput";
            this.Text = "FormAUX";
            this.Load += new System.EventHandler(this.FormAUX_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
