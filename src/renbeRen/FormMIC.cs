/*
 * Shows and edits the microphone channel settings held in the shared mic module from the lmModules
 * singleton. Radio buttons and sliders write to that module through their change handlers.
 * UpdateMIC copies the module's values back into the controls, with those handlers detached while
 * it does so. The equaliser part fills the base class hooks with the module's EQ array and handles
 * reset and bypass events from EQOption. The high-pass slider and filter point 0 on the EQ panel
 * are kept in step from both sides: slider changes redraw the panel, and FilterChanged moves the
 * slider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using lmCore;
using lmUtility;
using renbeRen.lmUI;
using renbeRen.lmUI.lmMyStyle;

namespace renbeRen 
{
    public partial class FormMIC : lmFormBase 
    {
        /// <summary>
        /// Taken from the singleton when the form is built, so every edit here changes the same
        /// module object that other holders of lmModules.GetInstance().mic see.
        /// </summary>
        public lmMICModule micModule = lmModules.GetInstance().mic;
        micfsDT micfs_dt = new micfsDT();
        noiseGateDT noisegate_dt = new noiseGateDT();
        /// <summary>
        /// Its RowCount is the upper bound UpdateMIC uses before it copies hpf into the frequency
        /// slider.
        /// </summary>
        micHPFDT michpf_dt = new micHPFDT();

        #region init
        /// <summary>
        /// InitializeComponent must run first, because every later step uses controls it creates.
        /// The change handlers are attached at the end, after the slider range and frequency list
        /// are set up.
        /// </summary>
        public FormMIC(lmEQPanel panel)
        {
            InitializeComponent();
            this.EQOption.onlyShowResetAndPass = true;
            Init(panel);

            lmSliderTL1.SetLabel("dBu");
            // The threshold slider spans -34 to 0 dBu, and MICValueChanged stores its currIndex in
            // al.
            lmSliderTL1.SetMinAndMax(-34,0);

            RegisterRdoChangedHandler();
            lmSliderFreq.BindingList(lmMICModule.MIC_HPFFreqs);

            _currModuleIndex = micModule.ModuleIndex;

            RegisterMICChangedHandler();
        }

        private void FormMIC_Load(object sender, EventArgs e)
        {
            LoadLanguage();
            // Focusing the high-pass slider marks filter 0 as active on the EQ panel, the same
            // index MICValueChanged and FilterChanged use.
            lmSliderFreq.GotFocusHandler += new EventHandler(lmSliderFilter_GotFocus);
        }

        private void RegisterRdoChangedHandler()
        {
            this.rdoFBEOff.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoFBE1.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoFBE2.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoFBE3.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
        }

        private void RemoveRdoChangedHandler()
        {
            this.rdoFBEOff.CheckedChanged -= new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoFBE1.CheckedChanged -= new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoFBE2.CheckedChanged -= new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoFBE3.CheckedChanged -= new System.EventHandler(this.rdo_CheckedChanged);
        }

        /// <summary>
        /// Maps the clicked button to fbe: Off gives 0, and buttons 1 to 3 give 1 to 3. UpdateMIC
        /// uses the same mapping in reverse to check a button.
        /// </summary>
        private void rdo_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdo = sender as RadioButton;
            if (rdo.Equals(this.rdoFBEOff))
            {
                micModule.fbe = 0;
            }
            else if (rdo.Equals(this.rdoFBE1))
            {
                micModule.fbe = 1;
            }
            else if (rdo.Equals(this.rdoFBE2))
            {
                micModule.fbe = 2;
            }
            else if (rdo.Equals(this.rdoFBE3))
            {
                micModule.fbe = 3;
            }
        }

        private void RegisterMICChangedHandler()
        {
            this.lmSliderFreq.RegisterValueChanged(new System.EventHandler(this.MICValueChanged));
            this.lmSliderTL1.RegisterEventHandler(new System.EventHandler(this.MICValueChanged));
            this.lmSliderAT1.RegisterEventHandler(new System.EventHandler(this.MICValueChanged));
            this.lmSliderRT1.RegisterEventHandler(new System.EventHandler(this.MICValueChanged));
            this.lmSliderRatio1.RegisterEventHandler(new System.EventHandler(this.MICValueChanged));
        }

        private void RemoveMICChangedHandler()
        {            
            this.lmSliderFreq.RemoveValueChanged(new System.EventHandler(this.MICValueChanged));
            this.lmSliderTL1.RemoveEventHandler(new System.EventHandler(this.MICValueChanged));
            this.lmSliderAT1.RemoveEventHandler(new System.EventHandler(this.MICValueChanged));
            this.lmSliderRT1.RemoveEventHandler(new System.EventHandler(this.MICValueChanged));
            this.lmSliderRatio1.RemoveEventHandler(new System.EventHandler(this.MICValueChanged));
        }

        /// <summary>
        /// Moves the selection one step per wheel notch: up for a positive Delta, down otherwise,
        /// and it stops at both ends. For example, at index 0 a downward turn leaves 0. Setting
        /// Handled stops the control's own wheel handling from also changing the selection.
        /// </summary>
        void comboBox_MouseWheel(object sender, MouseEventArgs e)
        {
            HandledMouseEventArgs arg = e as HandledMouseEventArgs;
            if (arg != null)
            {
                arg.Handled = true;
            }
            ComboBox cmb = sender as ComboBox;
            if (e.Delta > 0)
            {
                if (cmb.SelectedIndex < cmb.Items.Count - 1)
                {
                    cmb.SelectedIndex += 1;
                }
            }
            else
            {
                if (cmb.SelectedIndex > 0)
                {
                    cmb.SelectedIndex -= 1;
                }
            }
        }

        void lmSliderFilter_GotFocus(object sender, EventArgs e)
        {
            if (this.EQPanel != null)
            {
                this.EQPanel.ActiveFilter(lmMICModule.HPF_INDEX);
            }
        }

        /// <summary>
        /// Finds which control fired by comparing the sender with each slider, then stores that
        /// slider's currIndex in the matching module field. The compressor values are narrowed to
        /// short.
        /// </summary>
        void MICValueChanged(object sender, EventArgs e)
        {
            if (Object.Equals(sender, this.lmSliderFreq))
            {
                lmSliderFreq.Focused = true;
                this.activeFilterIndex = lmMICModule.HPF_INDEX;
                micModule.hpf = (short)lmSliderFreq.currIndex;
                // The filter point is moved to the new frequency before the panel is redrawn, so
                // the display shows the new hpf.
                this.EQPanel.UpdateFilterPoint();
                this.EQPanel.UpdateDisplay();
            }
            else if (Object.Equals(sender, this.lmSliderTL1))
            {
                micModule.al = (short)lmSliderTL1.currIndex;
            }
            else if (Object.Equals(sender, this.lmSliderAT1))
            {
                micModule.at = (short)lmSliderAT1.currIndex;
            }
            else if (Object.Equals(sender, this.lmSliderRT1))
            {
                micModule.rt = (short)lmSliderRT1.currIndex;
            }
            else if (Object.Equals(sender, this.lmSliderRatio1))
            {
                micModule.ratio = (short)lmSliderRatio1.currIndex;
            }
        }

        #endregion

        #region override

        /// <summary>
        /// EQs refers to the module's own array, so the base class edits the module's EQ data
        /// directly.
        /// </summary>
        protected override void InitEQs()
        {
            EQNum = micModule.EQCount;
            EQs = micModule.EQs;
        }

        /// <summary>
        /// Creates EQNum parameter columns side by side, each Width+6 pixels from the last. For
        /// example, with Width 40 the column at i=2 sits at x=92. EQNum must be at least 1, because
        /// the scroll steps read EQParams[0].
        /// </summary>
        protected override void InitEQParams()
        {
            //init param
            EQParams = new lmEQParam[EQNum];
            for (int i = 0; i < EQNum; i++)
            {
                EQParams[i] = new lmEQParam();
                Point pos = new Point((EQParams[i].Width + 6) * i, 0);
                EQParams[i].Location = pos;
                EQParams[i].Name = "EQ" + (i + 1).ToString();
                EQParams[i].TabIndex = 1;
            }
            panelEQ.Controls.AddRange(EQParams);

            // One scroll step moves exactly one column.
            panelEQ.HorizontalScroll.LargeChange = EQParams[0].Width + 6;
            panelEQ.HorizontalScroll.SmallChange = EQParams[0].Width + 6;
            base.InitEQParams();
        }

        /// <summary>
        /// Calls base.InitEQParams instead of the override, so the existing columns are refilled
        /// from module data and not created again.
        /// </summary>
        public override void InitUIFormData()
        {
            InitEQs();
            base.InitEQParams();
            ActiveEQParam(micModule._currEQIndex);
            UpdateEQOption();

            // The shared EQ panel is bound to this module only while this page is active.
            if(isActive)
            {
                this.EQPanel.BindingMICModule(micModule);
                this.EQPanel.ActiveEQ(activeEQIndex);
            }

            UpdateMIC();
            audioRTAPanel.InitUIFromData();
        }

        #endregion

        #region EQ

        protected override void InitEQOption()
        {
            EQOption.RegisterEvent(new System.EventHandler(this.EQOptionChanged));
        }

        /// <summary>
        /// Expects EQOptionEventArgs. Only Reset and Pass are handled; other options are ignored.
        /// </summary>
        public void EQOptionChanged(object sender, EventArgs e)
        {
            EQOptionEventArgs arg = e as EQOptionEventArgs;
            switch (arg.option)
            {
                case lmEQOptions.EQReset:
                    ResetEQ();
                    break;
                case lmEQOptions.EQPass:
                    EQPass(EQOption.isPass);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// The module is reset first, so the refreshed columns and panel points show the reset
        /// values. The active EQ is then selected again.
        /// </summary>
        public void ResetEQ()
        {
            micModule.Reset();
            base.InitEQParams();
            this.EQPanel.UpdateAllEQPoints();
            this.EQPanel.ActiveEQ(activeEQIndex);
        }

        /// <summary>
        /// In bypass the EQ columns are disabled, so they cannot be edited while the module is
        /// passing the signal through.
        /// </summary>
        public void EQPass(bool isPass)
        {
            micModule.isPass = isPass;
            this.EQPanel.isEQPass = isPass;
            this.panelEQ.Enabled = !isPass;
        }

        /// <summary>
        /// Shows the module's bypass state on the option control and the panel without going
        /// through EQPass, so nothing is written back to the module.
        /// </summary>
        public void UpdateEQOption()
        {
            EQOption.isPass = micModule.isPass;
            this.panelEQ.Enabled = !micModule.isPass;
        }

        public void UpdateEQPanel()
        {
            this.EQPanel.BindingMICModule(micModule);
        }

        #endregion

        #region MIC

        /// <summary>
        /// Handlers are removed while the controls are set, so each assignment does not call
        /// MICValueChanged, write back to the module or redraw the EQ panel. An hpf outside
        /// 0..RowCount-1, such as -1, leaves the slider where it was. An fbe outside 0 to 3 leaves
        /// the radio buttons unchanged.
        /// </summary>
        public void UpdateMIC()
        {
            RemoveMICChangedHandler();
            if (micModule.hpf >= 0 && micModule.hpf<michpf_dt.RowCount)
            {
                lmSliderFreq.currIndex = micModule.hpf;
            }
            lmSliderTL1.currIndex = micModule.al;
            lmSliderAT1.currIndex = micModule.at;
            lmSliderRT1.currIndex = micModule.rt;
            lmSliderRatio1.currIndex = micModule.ratio;

            RegisterMICChangedHandler();

            RemoveRdoChangedHandler();

            switch (this.micModule.fbe)
            {
                case 0:
                    rdoFBEOff.Checked = true;
                    break;
                case 1:
                    rdoFBE1.Checked = true;
                    break;
                case 2:
                    rdoFBE2.Checked = true;
                    break;
                case 3:
                    rdoFBE3.Checked = true;
                    break;
            }

            RegisterRdoChangedHandler();
        }

        //point change handler
        public void FilterChanged(object sender, EventArgs e)
        {
            // Runs when a filter point is moved on the EQ panel. It takes the point's freqIndex
            // into both the slider and hpf, and makes filter 0 active.
            FilterChangedEventArgs arg = e as FilterChangedEventArgs;
            lmSliderFreq.Focused = true;
            this.activeFilterIndex = lmMICModule.HPF_INDEX;
            lmSliderFreq.currIndex = arg._fPoint.EQ.freqIndex;
            micModule.hpf = arg._fPoint.EQ.freqIndex;                  
        }

        #endregion

        #region Lanuage
        
        /// <summary>
        /// If loading fails, an error box shows the returned message and a localised notice. The
        /// spectrum panel's language is loaded in either case.
        /// </summary>
        public void LoadLanguage()
        {
            string msg = "";
            if (lmMultiLanguage.LoadLanguage(this, out msg) == false)
            {
                System.Windows.Forms.MessageBox.Show(msg + Environment.NewLine + lmResource.GetInstance()._strDict["LoadLanguageFailed"], lmResource.GetInstance()._strDict["LoadLanguage"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            audioRTAPanel.LoadLanguage();
        }

        #endregion

        /// <summary>
        /// Rebuilds the spectrum display from current data, using the same call that InitUIFormData
        /// ends with.
        /// </summary>
        public void UpdateFFTStatus()
        {
            audioRTAPanel.InitUIFromData();
        }
    }
}
