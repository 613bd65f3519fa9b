/*
 * Presents and edits the center output. One level control and the embedded EQ form are
 * bound to the centerOutput module, and the delay, mute, work option and high-pass frequency
 * controls write into that module and the music module. The HPF frequency is kept in step both
 * ways with the EQ panel given to RegisterFilterChangedHandler. A slider move updates the module
 * and redraws the panel's filter point, and a high-pass point change on the panel updates the
 * slider and the module. Load embeds EQForm, hooks the handlers, copies module state into the
 * controls and loads the texts, in that order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace renbeRen
{
    public class FormCenterOutput : Form
    {
        public lmUI.lmAUX7BandEQ EQForm;
        /// <summary>
        /// Null until RegisterFilterChangedHandler runs. Every use checks for null, so before that
        /// the HPF slider changes only the module.
        /// </summary>
        private lmUI.lmEQPanel EQPanel;

        private System.ComponentModel.IContainer components;
        private renbeRen.lmUI.lmOutput1 lmOutput11;
        private System.Windows.Forms.Panel panel1;

        private lmUI.lmDelay lmDelay1;
        private AudioAnalysis.AudioRTAPanel audioRTAPanel;

        private lmCore.lmAUX _output = lmCore.lmModules.GetInstance().centerOutput;
        private lmCore.lmMusicModule _music = lmCore.lmModules.GetInstance().music;
        /// <summary>
        /// InitializeComponent must come first because it creates lmOutput11 and lmSliderFreq1. The
        /// slider is bound to OUTPUT_HPFFreqs, so its index and hpfFreq are positions in that list,
        /// not frequencies.
        /// </summary>
        public FormCenterOutput(lmUI.lmEQPanel panel)
        {
            this.BackColor = lmUI.SkinManager.CurrentSkin.ThemeColor;

            InitializeComponent();

            EQForm = new lmUI.lmAUX7BandEQ(panel, _output);
            EQForm.RegisterWorkSelectChangedHandler(new EventHandler(WorkSelectChanged));

            
            lmOutput11.BindingOutputBase(_output);
            lmSliderFreq1.BindingList(lmCore.lmOutputBase.OUTPUT_HPFFreqs);
        }
        private renbeRen.lmUI.Controls.MuteCheckBox chkMute;
        private lmUI.OutputOption outputOption;
        private renbeRen.lmUI.Controls.lmPanelWithLabel lmPanelWithLabel1;
        private System.Windows.Forms.Label labelHPFSlope;
        private System.Windows.Forms.Label labelHPF;
        private renbeRen.lmUI.lmSliderFreq lmSliderFreq1;


        /// <summary>
        /// Both sliders share SliderValueChanged, which tells them apart by sender.
        /// </summary>
        private void FormAUX_Load(object sender, EventArgs e)
        {
            EQForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            EQForm.TopLevel = false;
            EQForm.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(EQForm);
            EQForm.Show();

            lmSliderFreq1.RegisterValueChanged(new EventHandler(SliderValueChanged));
            lmSliderFreq1.GotFocusHandler += new EventHandler(lmSliderFilter_GotFocus);
            lmDelay1.lmSliderTime1.RegisterValueChanged(new EventHandler(SliderValueChanged));

            chkMute.CheckedChanged += new EventHandler(checkBox_CheckedChanged);

            outputOption.RegisterEventHandler(new EventHandler(OptionChanged));

            InitUIFormData();

            LoadLanguage();
        }



        /// <summary>
        /// Manual and Auto set only workMode, while Sing and Disco set only workSelect. An argument
        /// that is not EQOptionEventArgs leaves ne null.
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
        /// The HPF branch stores the list index as hpfFreq, then moves and redraws the panel's
        /// filter point from it. It returns early, so the delay branch never runs for that slider.
        /// Delay is stored as the raw slider index.
        /// </summary>
        private void SliderValueChanged(object sender, EventArgs e)
        {
            lmUtility.lmSliderValueEventArgs ne = e as lmUtility.lmSliderValueEventArgs;

            if (Object.Equals(sender, lmSliderFreq1))
            {
                lmSliderFreq1.Focused = true;
                _output.hpfFreq = ne._value;
                if (EQPanel != null)
                {
                    EQPanel.UpdateFilterPoint();
                    EQPanel.UpdateDisplay();
                }
                return;
            }
            else if (Object.Equals(sender, lmDelay1.lmSliderTime1))
            {
                _output.delay = ne._value;
            }
        }

        /// <summary>
        /// Focusing the HPF slider makes filter 0 the panel's active filter, which is the index
        /// activeFilterIndex always reports for this page.
        /// </summary>
        private void lmSliderFilter_GotFocus(object sender, EventArgs e)
        {
            if (EQPanel != null && sender.Equals(lmSliderFreq1))
            {
                EQPanel.ActiveFilter(lmCore.lmOutputBase.HPF_INDEX);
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
        /// Unlike the subwoofer page, there is only one output control to refresh here.
        /// </summary>
        public void InitUIFormData()
        {
            EQForm.InitUIFormData();
            lmOutput11.InitUIFormData();

            UpdateAUXUI();
            audioRTAPanel.InitUIFromData();
        }
        /// <summary>
        /// Setting currIndex from hpfFreq replaces the start value of -1 set in
        /// InitializeComponent.
        /// </summary>
        private void UpdateAUXUI()
        {
            lmSliderFreq1.currIndex = _output.hpfFreq;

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
        /// Refreshes the levels, the EQ and the option values only. The HPF slider, delay, mute and
        /// analyser keep their current state.
        /// </summary>
        public void UpdateWorkStatus()
        {
            lmOutput11.UpdateLevelParams();
            EQForm.InitUIFormData();

            outputOption.workMode = _music._workMode;
            outputOption.workSelect = _music._workSelect;
        }

        /// <summary>
        /// Keeps the panel so that later HPF slider moves can update its filter point, and
        /// subscribes FilterChanged to the panel's filter changes.
        /// </summary>
        public void RegisterFilterChangedHandler(lmUI.lmEQPanel panel)
        {
            EQPanel = panel;
            panel.RegisterFilterChangeEventHandler(new EventHandler(FilterChanged));
        }

        /// <summary>
        /// Only high-pass points are mirrored: the point's freqIndex becomes both the slider index
        /// and hpfFreq. A point moved to index 5 sets the slider and the module to 5. Other filter
        /// types leave this page unchanged. Expects FilterChangedEventArgs.
        /// </summary>
        public void FilterChanged(object sender, EventArgs e)
        {
            lmUtility.FilterChangedEventArgs ne = e as lmUtility.FilterChangedEventArgs;

            if (ne._fPoint.fType == lmEQ.lmFPointType.Highpass)
            {
                this.lmSliderFreq1.currIndex = ne._fPoint.EQ.freqIndex;
                _output.hpfFreq = ne._fPoint.EQ.freqIndex;
                lmSliderFreq1.Focused = true;
            }

        }


        /// <summary>
        /// Each failure shows its own error box and loading continues, so the EQ form is still
        /// translated after the page fails.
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
        /// Always 0, matching the filter that the HPF slider activates when it gets focus.
        /// </summary>
        public int activeFilterIndex
        {
            get { return lmCore.lmOutputBase.HPF_INDEX; }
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
        /// Puts the delay, mute and HPF controls inside lmPanelWithLabel1. The 24dB/oct slope label
        /// is set here and is not read from the module.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCenterOutput));
            this.panel1 = new System.Windows.Forms.Panel();
            this.outputOption = new renbeRen.lmUI.OutputOption();
            this.audioRTAPanel = new renbeRen.AudioAnalysis.AudioRTAPanel();
            this.lmDelay1 = new renbeRen.lmUI.lmDelay();
            this.lmOutput11 = new renbeRen.lmUI.lmOutput1();
            this.chkMute = new renbeRen.lmUI.Controls.MuteCheckBox();
            this.lmPanelWithLabel1 = new renbeRen.lmUI.Controls.lmPanelWithLabel();
            this.labelHPFSlope = new System.Windows.Forms.Label();
            this.labelHPF = new System.Windows.Forms.Label();
            this.lmSliderFreq1 = new renbeRen.lmUI.lmSliderFreq();
            this.panel1.SuspendLayout();
            this.lmPanelWithLabel1.SuspendLayout();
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
            this.audioRTAPanel.Size = new System.Drawing.Size(169, 24);
            this.audioRTAPanel.TabIndex = 9;
            // 
            // lmDelay1
            // 
            this.lmDelay1.BackColor = System.Drawing.Color.White;
            this.lmDelay1.Location = new System.Drawing.Point(28, 83);
            this.lmDelay1.Name = "lmDelay1";
            this.lmDelay1.Size = new System.Drawing.Size(268, 22);
            this.lmDelay1.TabIndex = 3;
            // 
            // lmOutput11
            // 
            this.lmOutput11.BackColor = System.Drawing.Color.White;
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
            this.chkMute.Location = new System.Drawing.Point(108, 121);
            this.chkMute.Name = "chkMute";
            this.chkMute.Size = new System.Drawing.Size(83, 24);
            this.chkMute.TabIndex = 22;
            this.chkMute.Text = "Mute";
            this.chkMute.UseVisualStyleBackColor = false;
            // 
            // lmPanelWithLabel1
            // 
            this.lmPanelWithLabel1.BackColor = System.Drawing.Color.White;
            this.lmPanelWithLabel1.Controls.Add(this.labelHPFSlope);
            this.lmPanelWithLabel1.Controls.Add(this.labelHPF);
            this.lmPanelWithLabel1.Controls.Add(this.lmSliderFreq1);
            this.lmPanelWithLabel1.Controls.Add(this.chkMute);
            this.lmPanelWithLabel1.Controls.Add(this.lmDelay1);
            this.lmPanelWithLabel1.LabelLayout = renbeRen.lmUI.Controls.lmLabelLayout.TopLeft;
            this.lmPanelWithLabel1.Location = new System.Drawing.Point(305, 5);
            this.lmPanelWithLabel1.Name = "lmPanelWithLabel1";
            this.lmPanelWithLabel1.Size = new System.Drawing.Size(311, 249);
            this.lmPanelWithLabel1.TabIndex = 24;
            // 
            // labelHPFSlope
            // 
            this.labelHPFSlope.AutoSize = true;
            this.labelHPFSlope.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.labelHPFSlope.Location = new System.Drawing.Point(14, 49);
            this.labelHPFSlope.Name = "labelHPFSlope";
            this.labelHPFSlope.Size = new System.Drawing.Size(143, 12);
            this.labelHPFSlope.TabIndex = 26;
            this.labelHPFSlope.Text = "Filter Slope : 24dB/oct";
            // 
            // labelHPF
            // 
            this.labelHPF.AutoSize = true;
            this.labelHPF.Location = new System.Drawing.Point(16, 22);
            this.labelHPF.Name = "labelHPF";
            this.labelHPF.Size = new System.Drawing.Size(47, 12);
            this.labelHPF.TabIndex = 25;
            this.labelHPF.Text = "    HPF";
            // 
            // lmSliderFreq1
            // 
            this.lmSliderFreq1.currIndex = -1;
            this.lmSliderFreq1.Location = new System.Drawing.Point(72, 17);
            this.lmSliderFreq1.Name = "lmSliderFreq1";
            this.lmSliderFreq1.Size = new System.Drawing.Size(224, 22);
            this.lmSliderFreq1.TabIndex = 24;
            // 
            // FormCenterOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1259, 272);
            this.Controls.Add(this.audioRTAPanel);
            this.Controls.Add(this.lmPanelWithLabel1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lmOutput11);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormCenterOutput";
            this.Text = "FormAUX";
            this.Load += new System.EventHandler(this.FormAUX_Load);
            this.panel1.ResumeLayout(false);
            this.lmPanelWithLabel1.ResumeLayout(false);
            this.lmPanelWithLabel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
