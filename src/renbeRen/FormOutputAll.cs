/*
 * Edits one output channel's high-pass frequency index, left and right delay and mute, and the
 * shared music module's work mode and style. The constructor builds an embedded EQ form
 * and binds the level control to the output object. On Load, the form docks the EQ form into
 * panel1, wires the slider, checkbox and option handlers, then pushes model values into the
 * controls and applies language text. After an EQ panel is registered, the two stay in step:
 * moving the slider updates the graph's filter point, and dragging the graph's high-pass point
 * updates the slider and the output.
 */
namespace renbeRen
{
    using renbeRen.AudioAnalysis;
    using renbeRen.lmUI;
    using renbeRen.lmUI.Controls;
    using lmCore;
    using lmEQ;
    using lmUtility;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormOutput : Form
    {
        /// <summary>
        /// Hosted as a child of panel1 from Load onward; isActive and BandingPanel both forward to
        /// it.
        /// </summary>
        public lmOutput7BandEQ EQForm;
        private lmOutput _output;
        private AudioRTAPanel audioRTAPanel;
        private IContainer components;
        private MuteCheckBox chkLCHMute;
        private MuteCheckBox chkRCHMute;
        /// <summary>
        /// Stays null until RegisterFilterChangedHandler runs, so every use checks for null first.
        /// </summary>
        private lmEQPanel EQPanel;
        protected Label labelHPF;
        protected Label labelHPFSlope;
        private lmCHDelay lmCHDelay1;
        private lmOutput1 lmOutput11;
        private lmPanelWithLabel lmPanelWithLabel1;
        private lmSliderFreq lmSliderFreq1;
        /// <summary>
        /// Field initialisers run before the constructor body, so the music module singleton is
        /// read once, at construction.
        /// </summary>
        private lmMusicModule _music = lmModules.GetInstance().music;
        private Panel panel1;
        private OutputOption outputOption;

        /// <summary>
        /// InitializeComponent must run first, because the following lines use lmOutput11 and
        /// lmSliderFreq1.
        /// </summary>
        public FormOutput(lmEQPanel panel, lmOutput output)
        {
            base.BackColor = SkinManager.CurrentSkin.ThemeColor;
            this.InitializeComponent();
            this._output = output;
            this.EQForm = new lmOutput7BandEQ(panel, output);
            this.EQForm.RegisterWorkSelectChangedHandler(new EventHandler(this.WorkSelectChanged));
            this.lmOutput11.BindingOutputBase(output);
            // The slider steps through OUTPUT_HPFFreqs, and its index, not a frequency, is what
            // gets stored as hpfFreq.
            this.lmSliderFreq1.BindingList(lmOutputBase.OUTPUT_HPFFreqs);
        }

        private void FormOutput_Load(object sender, EventArgs e)
        {
            this.EQForm.FormBorderStyle = FormBorderStyle.None;
            // A Form must have TopLevel set to false before it can be added to another control's
            // Controls collection.
            this.EQForm.TopLevel = false;
            this.EQForm.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(this.EQForm);
            this.EQForm.Show();
            this.lmSliderFreq1.RegisterValueChanged(new EventHandler(this.SliderValueChanged));
            this.lmSliderFreq1.GotFocusHandler += new EventHandler(this.lmSliderFilter_GotFocus);
            this.lmCHDelay1.lmSliderTime1.RegisterValueChanged(new EventHandler(this.SliderValueChanged));
            this.lmCHDelay1.lmSliderTime2.RegisterValueChanged(new EventHandler(this.SliderValueChanged));
            this.chkLCHMute.RegisterCheckedChangedHandler(new EventHandler(this.checkBox_CheckedChanged));
            this.chkRCHMute.RegisterCheckedChangedHandler(new EventHandler(this.checkBox_CheckedChanged));
            outputOption.RegisterEventHandler(new EventHandler(this.OptionChanged));
            // Model values are pushed only after the handlers are wired, and language loads last
            // so its label texts win.
            InitUIFormData();
            LoadLanguage();
        }

        private void WorkSelectChanged(object sender, EventArgs e)
        {
            this.lmOutput11.UpdateLevelParams();
        }

        /// <summary>
        /// Both mute boxes share this handler, and the sender decides which channel field is
        /// written.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (object.Equals(sender, this.chkLCHMute))
            {
                this._output.leftChMute = this.chkLCHMute.Checked;
            }
            else if (object.Equals(sender, this.chkRCHMute))
            {
                this._output.rightChMute = this.chkRCHMute.Checked;
            }
        }

        /// <summary>
        /// Shared by the HPF slider and both delay sliders, and it expects lmSliderValueEventArgs.
        /// For example, the HPF slider reporting _value 5 stores hpfFreq = 5, then moves the
        /// graph's filter point to match.
        /// </summary>
        private void SliderValueChanged(object sender, EventArgs e)
        {
            lmSliderValueEventArgs args = e as lmSliderValueEventArgs;
            if (object.Equals(sender, this.lmSliderFreq1))
            {
                this.lmSliderFreq1.Focused = true;
                this._output.hpfFreq = args._value;
                if (this.EQPanel != null)
                {
                    this.EQPanel.UpdateFilterPoint();
                    this.EQPanel.UpdateDisplay();
                }
            }
            else if (object.Equals(sender, this.lmCHDelay1.lmSliderTime1))
            {
                this._output.leftChDelay = args._value;
            }
            else if (object.Equals(sender, this.lmCHDelay1.lmSliderTime2))
            {
                this._output.rightChDelay = args._value;
            }
        }

        /// <summary>
        /// Focusing the HPF slider selects filter 0 on the graph, the same index that
        /// activeFilterIndex always reports.
        /// </summary>
        private void lmSliderFilter_GotFocus(object sender, EventArgs e)
        {
            if ((this.EQPanel != null) && sender.Equals(this.lmSliderFreq1))
            {
                this.EQPanel.ActiveFilter(lmOutputBase.HPF_INDEX);
            }
        }

        /// <summary>
        /// Manual and Auto set workMode, while Sing and Disco set workSelect. Any other option
        /// leaves the music module unchanged, but level parameters are refreshed in every case.
        /// </summary>
        private void OptionChanged(object sender, EventArgs e)
        {
            EQOptionEventArgs args = e as EQOptionEventArgs;
            switch (args.option)
            {
                case lmEQOptions.Manual:
                    this._music.workMode = lmWorkMode.Manual;
                    break;

                case lmEQOptions.Auto:
                    this._music.workMode = lmWorkMode.Auto;
                    break;

                case lmEQOptions.Sing:
                    this._music.workSelect = lmWorkSelect.Sing;
                    break;

                case lmEQOptions.Disco:
                    this._music.workSelect = lmWorkSelect.Disco;
                    break;
            }
            this.lmOutput11.UpdateLevelParams();
        }

        /// <summary>
        /// Passes the panel to the EQ form only; EQPanel, used for high-pass syncing, is not
        /// changed here.
        /// </summary>
        public void BandingPanel(lmEQPanel panel)
        {
            this.EQForm.BandingPanel(panel);
        }

        public bool isActive
        {
            get
            {
                return this.EQForm.isActive;
            }
            set
            {
                this.EQForm.isActive = value;
            }
        }

        /// <summary>
        /// Refreshes the EQ form, the level control, this form's own controls and the spectrum
        /// panel, in that order.
        /// </summary>
        public void InitUIFormData()
        {
            this.EQForm.InitUIFormData();
            this.lmOutput11.InitUIFormData();
            this.UpdateOutputUI();
            this.audioRTAPanel.InitUIFromData();
        }

        /// <summary>
        /// One-way copy from model to controls, reading the music module's _workMode and
        /// _workSelect fields directly.
        /// </summary>
        private void UpdateOutputUI()
        {
            this.lmSliderFreq1.currIndex = this._output.hpfFreq;
            this.lmCHDelay1.lmSliderTime1.currIndex = this._output.leftChDelay;
            this.lmCHDelay1.lmSliderTime2.currIndex = this._output.rightChDelay;
            this.chkLCHMute.isMute = this._output.leftChMute;
            this.chkRCHMute.isMute = this._output.rightChMute;
            this.outputOption.workMode = this._music._workMode;
            this.outputOption.workSelect = this._music._workSelect;
        }

        /// <summary>
        /// Used when the work mode or style changes elsewhere. It refreshes level, options and the
        /// EQ form, but not the sliders or mute boxes.
        /// </summary>
        public void UpdateWorkStatus()
        {
            this.lmOutput11.UpdateLevelParams();
            outputOption.workMode = this._music._workMode;
            outputOption.workSelect = this._music._workSelect;
            this.EQForm.InitUIFormData(); 
        }

        /// <summary>
        /// Each call adds another subscription, so registering the same panel twice runs
        /// FilterChanged twice per change.
        /// </summary>
        public void RegisterFilterChangedHandler(lmEQPanel panel)
        {
            this.EQPanel = panel;
            panel.RegisterFilterChangeEventHandler(new EventHandler(this.FilterChanged));
        }

        /// <summary>
        /// Only high-pass points are handled. Their freqIndex is written to both the slider and the
        /// output, so the graph and slider share the OUTPUT_HPFFreqs index scale.
        /// </summary>
        public void FilterChanged(object sender, EventArgs e)
        {
            FilterChangedEventArgs args = e as FilterChangedEventArgs;
            if (args._fPoint.fType == lmFPointType.Highpass)
            {
                this.lmSliderFreq1.currIndex = args._fPoint.EQ.freqIndex;
                this._output.hpfFreq = args._fPoint.EQ.freqIndex;
                this.lmSliderFreq1.Focused = true;
            }
        }

        /// <summary>
        /// This form and the EQ form are translated separately. A failure shows an error box but
        /// does not stop the remaining steps, and subclasses set the HPF label after this runs.
        /// </summary>
        public virtual void LoadLanguage()
        {
            string text;
            if (!lmMultiLanguage.LoadLanguage(this, out text))
            {
                MessageBox.Show(text + Environment.NewLine + lmResource.GetInstance()._strDict["LoadLanguageFailed"], lmResource.GetInstance()._strDict["LoadLanguage"], MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            if (!lmMultiLanguage.LoadLanguage(this.EQForm, out text))
            {
                MessageBox.Show(text + Environment.NewLine + lmResource.GetInstance()._strDict["LoadLanguageFailed"], lmResource.GetInstance()._strDict["LoadLanguage"], MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.EQForm.LoadLanguage();
            this.audioRTAPanel.LoadLanguage();
        }

        /// <summary>
        /// Re-reads the spectrum panel's state from its data.
        /// </summary>
        public void UpdateFFTStatus()
        {
            this.audioRTAPanel.InitUIFromData();
        }

        /// <summary>
        /// Always 0, the index that lmSliderFilter_GotFocus activates.
        /// </summary>
        public int activeFilterIndex
        {
            get
            {
                return lmOutputBase.HPF_INDEX;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// outputOption sits inside panel1, where Load later docks EQForm to fill the panel. Its
        /// Auto/Sing defaults here are replaced by UpdateOutputUI.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FormOutput));
            this.panel1 = new Panel();
            this.audioRTAPanel = new AudioRTAPanel();
            this.lmPanelWithLabel1 = new lmPanelWithLabel();
            this.labelHPFSlope = new Label();
            this.labelHPF = new Label();
            this.lmSliderFreq1 = new lmSliderFreq();
            this.lmCHDelay1 = new lmCHDelay();
            this.chkLCHMute = new MuteCheckBox();
            this.chkRCHMute = new MuteCheckBox();
            this.lmOutput11 = new lmOutput1();
            this.outputOption= new OutputOption();
            this.panel1.SuspendLayout();
            this.lmPanelWithLabel1.SuspendLayout();
            base.SuspendLayout();
            
            this.panel1.BackColor = Color.Transparent;
            this.panel1.Controls.Add(outputOption);
            this.panel1.Location = new Point(622, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(436, 252);
            this.panel1.TabIndex = 3;

            this.audioRTAPanel.BackColor = Color.Transparent;
            this.audioRTAPanel.Location = new Point(1064, 228);
            this.audioRTAPanel.Name = "audioRTAPanel";
            this.audioRTAPanel.Size = new Size(169, 24);
            this.audioRTAPanel.TabIndex = 8;
            
            this.lmPanelWithLabel1.BackColor = Color.White;
            this.lmPanelWithLabel1.Controls.Add(this.labelHPFSlope);
            this.lmPanelWithLabel1.Controls.Add(this.labelHPF);
            this.lmPanelWithLabel1.Controls.Add(this.lmSliderFreq1);
            this.lmPanelWithLabel1.Controls.Add(this.lmCHDelay1);
            this.lmPanelWithLabel1.Controls.Add(this.chkLCHMute);
            this.lmPanelWithLabel1.Controls.Add(this.chkRCHMute);
            this.lmPanelWithLabel1.LabelLayout = lmLabelLayout.TopLeft;
            this.lmPanelWithLabel1.Location = new Point(304, 4);
            this.lmPanelWithLabel1.Name = "lmPanelWithLabel1";
            this.lmPanelWithLabel1.Size = new Size(312, 250);
            this.lmPanelWithLabel1.TabIndex = 23;
            
            this.labelHPFSlope.AutoSize = true;
            this.labelHPFSlope.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.labelHPFSlope.Location = new Point(20, 50);
            this.labelHPFSlope.Name = "labelHPFSlope";
            this.labelHPFSlope.Size = new Size(143, 12);
            this.labelHPFSlope.TabIndex = 23;
            this.labelHPFSlope.Text = "Filter Slope : 12dB/oct";
            
            this.labelHPF.AutoSize = true;
            this.labelHPF.Location = new Point(21, 23);
            this.labelHPF.Name = "labelHPF";
            this.labelHPF.Size = new Size(47, 12);
            this.labelHPF.TabIndex = 23;
            this.labelHPF.Text = "    HPF";
            
            this.lmSliderFreq1.currIndex = -1;
            this.lmSliderFreq1.Location = new Point(80, 18);
            this.lmSliderFreq1.Name = "lmSliderFreq1";
            this.lmSliderFreq1.Size = new Size(220, 22);
            this.lmSliderFreq1.TabIndex = 22;
            
            this.lmCHDelay1.BackColor = Color.White;
            this.lmCHDelay1.Location = new Point(5, 81);
            this.lmCHDelay1.Name = "lmCHDelay1";
            this.lmCHDelay1.Size = new Size(302, 45);
            this.lmCHDelay1.TabIndex = 6;
            
            this.chkLCHMute.BackColor = Color.Transparent;
            this.chkLCHMute.BackgroundImage = (Image) manager.GetObject("chkLCHMute.BackgroundImage");
            this.chkLCHMute.BackgroundImageLayout = ImageLayout.Stretch;
            this.chkLCHMute.Checked = false;
            this.chkLCHMute.FlatAppearance.BorderSize = 0;
            this.chkLCHMute.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.chkLCHMute.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.chkLCHMute.FlatStyle = FlatStyle.Flat;
            this.chkLCHMute.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.chkLCHMute.isMute = false;
            this.chkLCHMute.Location = new Point(39, 140);
            this.chkLCHMute.Name = "chkLCHMute";
            this.chkLCHMute.Size = new Size(98, 24);
            this.chkLCHMute.TabIndex = 21;
            this.chkLCHMute.Text = "L CH Mute";
            this.chkLCHMute.UseVisualStyleBackColor = false;
            
            this.chkRCHMute.BackColor = Color.Transparent;
            this.chkRCHMute.BackgroundImage = (Image) manager.GetObject("chkRCHMute.BackgroundImage");
            this.chkRCHMute.BackgroundImageLayout = ImageLayout.Stretch;
            this.chkRCHMute.Checked = false;
            this.chkRCHMute.FlatAppearance.BorderSize = 0;
            this.chkRCHMute.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.chkRCHMute.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.chkRCHMute.FlatStyle = FlatStyle.Flat;
            this.chkRCHMute.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.chkRCHMute.isMute = false;
            this.chkRCHMute.Location = new Point(169, 140);
            this.chkRCHMute.Name = "chkRCHMute";
            this.chkRCHMute.Size = new Size(98, 24);
            this.chkRCHMute.TabIndex = 20;
            this.chkRCHMute.Text = "R CH Mute";
            this.chkRCHMute.UseVisualStyleBackColor = false;
            
            this.lmOutput11.BackColor = Color.White;
            this.lmOutput11.Location = new Point(2, 3);
            this.lmOutput11.Name = "lmOutput11";
            this.lmOutput11.Size = new Size(296, 254);
            this.lmOutput11.TabIndex = 4;

            this.outputOption.Location = new Point(177, 222);
            this.outputOption.Name = "outputOption";
            this.outputOption.Size = new Size(256, 28);
            this.outputOption.TabIndex = 22;
            this.outputOption.workMode = lmWorkMode.Auto;
            this.outputOption.workSelect = lmWorkSelect.Sing;

            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(1253, 272);
            base.Controls.Add(this.audioRTAPanel);
            base.Controls.Add(this.lmPanelWithLabel1);
            base.Controls.Add(this.lmOutput11);
            base.Controls.Add(this.panel1);
            this.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "FormOutput";
            this.Text = "FormMainOutput";
            base.Load += new EventHandler(this.FormOutput_Load);
            this.panel1.ResumeLayout(false);
            this.lmPanelWithLabel1.ResumeLayout(false);
            this.lmPanelWithLabel1.PerformLayout();
            base.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Binds the main output and shows the fixed slope label.
    /// </summary>
    public class FormMainOutput : FormOutput
    {
        public FormMainOutput(lmEQPanel panel) : base(panel, lmModules.GetInstance().mainOutput)
        {
        }

        public override void LoadLanguage()
        {
            base.LoadLanguage();
            this.labelHPFSlope.Visible = true;
            this.labelHPF.Text = lmResource.GetInstance()._strDict["mainHPF"];
        }
    }

    /// <summary>
    /// Binds the surround output and hides the slope label.
    /// </summary>
    public class FormSUROutput : FormOutput
    {
        public FormSUROutput(lmEQPanel panel) : base(panel, lmModules.GetInstance().surOutput)
        {
        }

        public override void LoadLanguage()
        {
            base.LoadLanguage();
            this.labelHPFSlope.Visible = false;
            this.labelHPF.Text = lmResource.GetInstance()._strDict["surHPF"];
        }
    }
}
