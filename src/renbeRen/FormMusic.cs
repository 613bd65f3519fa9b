/*
 * Lets the user edit the music module's EQ bands and EQ options, plus the system module's music
 * input port and gain. The constructor builds the controls, subscribes to EQOption events and
 * attaches the radio handlers; InitUIFormData, also reached through UpdateWorkStatus, then copies
 * module state into the controls. Radio clicks write straight into systemModule. Option events
 * write into musicModule and the shared EQPanel. The base class's EQNum, EQs, EQParams and EQPanel
 * hold the state these methods share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using renbeRen.lmUI;
using renbeRen.AudioAnalysis;

using lmComm;
using lmCore;
using lmUtility;

namespace renbeRen
{
    public partial class FormMusic : renbeRen.lmUI.lmFormBase
    {
        /// <summary>
        /// Both modules are read once, when the form is constructed; CheckPermissions, by contrast,
        /// fetches the system module again on every call.
        /// </summary>
        public lmMusicModule musicModule = lmModules.GetInstance().music;
        public lmSystemModule systemModule = lmModules.GetInstance().system;

        public FormMusic(lmEQPanel panel)
        {
            // InitEQOption subscribes to EQOption, which exists only after InitializeComponent,
            // and the radio handlers are attached last so the designer's settings never trigger
            // them.
            InitializeComponent();                         
            Init(panel);
            InitEQOption();
            RegisterRdoChangedHandler();

            this._currModuleIndex = musicModule.ModuleIndex;
        }

        private void FormMusic_Load(object sender, EventArgs e)
        {
            LoadLanguage();
        }

        public void UpdateEQOption()
        {
            this.EQOption.workMode = this.musicModule.workMode;
            this.EQOption.workSelect = this.musicModule.workSelect;
            this.EQOption.isPass = this.musicModule.isPass;

            // Auto mode always locks EQ editing; in Manual mode, pass decides, so Manual with
            // isPass true is locked and Manual with isPass false is editable.
            if (this.musicModule.workMode == lmWorkMode.Auto)
            {
                this.panelEQs.Enabled = false;
            }
            else
            {
                this.panelEQs.Enabled = !this.musicModule.isPass;
            }
        }

        /// <summary>
        /// 根据类中的属性绑定控件
        /// </summary>
        public override void InitUIFormData()
        {
            // InitEQs must set EQNum and EQs before the base method fills them in; calling
            // base.InitEQParams rather than the override refreshes values without adding a second
            // set of EQParam controls.
            this.InitEQs();
            base.InitEQParams();
            ActiveEQParam(this.musicModule.currEQIndex);

            UpdateEQOption();

            // The shared EQPanel is rebound only while this form is the active one.
            if (this.isActive)
            {
                this.UpdateEQPanel();
            }
            UpdateMusic();
            CheckPermissions();
            this.audioRTAPanel.InitUIFromData();
        }

        /// <summary>
        /// 访客权限下，音乐增益选择失效
        /// </summary>
        public void CheckPermissions()
        {
            lmSystemModule system = lmModules.GetInstance().system;

            // Only lmUser.User loses the gain choice; every other user value gets it enabled.
            if (system.user == lmUser.User)
            {
                this.panel2.Enabled = false;
            }
            else
            {
                this.panel2.Enabled = true;
            }                       
        }

        void rdo_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdo = sender as RadioButton;
            // CheckedChanged fires on both the button losing and the one gaining the check, so
            // skipping the unchecked call means one write per selection.
            if (!rdo.Checked)
            {
                return;
            }

            // Port and gain buttons sit in separate panels, so each group is exclusive on its own
            // and one handler can serve all five.
            if (rdo == this.rdoPort1)
            {
                systemModule.musicInputPort = lmMusicInputPort.Port1;
            }
            else if (rdo == this.rdoPort2)
            {
                systemModule.musicInputPort = lmMusicInputPort.Port2;
            }
            else if (rdo == this.rdoGain0)
            {
                systemModule.musicInputGain = lmMusicInputGain.Input0dB;
            }
            else if (rdo == this.rdoGain3)
            {
                systemModule.musicInputGain = lmMusicInputGain.Input3dB;
            }
            else if (rdo == this.rdoGain6)
            {
                systemModule.musicInputGain = lmMusicInputGain.Input6dB;
            }
        }

        private void RegisterRdoChangedHandler()
        {
            this.rdoPort1.CheckedChanged += rdo_CheckedChanged;
            this.rdoPort2.CheckedChanged += rdo_CheckedChanged;
            this.rdoGain0.CheckedChanged += rdo_CheckedChanged;
            this.rdoGain3.CheckedChanged += rdo_CheckedChanged;
            this.rdoGain6.CheckedChanged += rdo_CheckedChanged;
        }

        private void RemoveRdoChangedHandler()
        {
            this.rdoPort1.CheckedChanged -= rdo_CheckedChanged;
            this.rdoPort2.CheckedChanged -= rdo_CheckedChanged;
            this.rdoGain0.CheckedChanged -= rdo_CheckedChanged;
            this.rdoGain3.CheckedChanged -= rdo_CheckedChanged;
            this.rdoGain6.CheckedChanged -= rdo_CheckedChanged;
        }

        private void UpdateMusic()
        {
            // Handlers are detached so that setting Checked from module state does not write the
            // same value back into systemModule.
            RemoveRdoChangedHandler();

            if (this.systemModule.musicInputPort == lmMusicInputPort.Port1)
            {
                this.rdoPort1.Checked = true;
            }
            else
            {
                // Any port other than Port1 shows as Port2, and any gain other than 0dB or 3dB
                // shows as 6dB.
                this.rdoPort2.Checked = true;
            }

            if (this.systemModule.musicInputGain == lmMusicInputGain.Input0dB)
            {
                this.rdoGain0.Checked = true;
            }
            else if (this.systemModule.musicInputGain == lmMusicInputGain.Input3dB)
            {
                this.rdoGain3.Checked = true;
            }
            else
            {
                this.rdoGain6.Checked = true;
            }

            RegisterRdoChangedHandler();
        }

        public void UpdateEQPanel()
        {
            // Binding must come before ActiveEQ so the highlighted index refers to this module's
            // bands.
            EQPanel.BindingMusicModule(this.musicModule);
            EQPanel.ActiveEQ(this.activeEQIndex);
        }

        protected override void InitEQs()
        {
            base.EQNum = this.musicModule.EQCount;
            base.EQs = this.musicModule.EQs;
        }

        protected override void InitEQParams()
        {
            EQParams = new lmEQParam[EQNum];
            for (int i = 0; i < EQNum; i++) //添加 EQNum 个EQParam
            {
                EQParams[i] = new lmEQParam();
                // Each band sits right of lmEQParamLabel with a 6 px gap: with the label at X 3
                // and width 60, band i lands at 63 + i*(Width+6), and Y is 21 - 7 = 14.
                Point pt = new Point(this.lmEQParamLabel.Location.X + this.lmEQParamLabel.Size.Width + i * (EQParams[i].Width + 6), this.lmEQParamLabel.Location.Y - 7);
                EQParams[i].Location = pt;
                EQParams[i].Name = "EQ" + (i + 1).ToString();
                EQParams[i].TabIndex = 1;
            }
            panelEQs.Controls.AddRange(EQParams);

            // The base step runs only after the controls exist and are in panelEQs.
            base.InitEQParams();
        }

        protected override void InitEQOption()
        {
            EQOption.RegisterEvent(new EventHandler(EQOptionChanged));
        }

        public void EQOptionChanged(object sender, EventArgs e)
        {
            lmEQOptions option = (e as EQOptionEventArgs).option;
            switch (option)
            {
                case lmEQOptions.EQReset:
                    ResetEQ();
                    break;
                case lmEQOptions.EQPass:
                    // The new pass state is read from EQOption.isPass, not from the event; options
                    // not listed are ignored.
                    EQPass(EQOption.isPass);
                    break;
                case lmEQOptions.Manual:
                    SetWorkMode(lmWorkMode.Manual);
                    break;
                case lmEQOptions.Auto:
                    SetWorkMode(lmWorkMode.Auto);
                    break;
                case lmEQOptions.Sing:
                    SetWorkSelect(lmWorkSelect.Sing);
                    break;
                case lmEQOptions.Disco:
                    SetWorkSelect(lmWorkSelect.Disco);
                    break;
                default:
                    break;
            }
        }

        private void SetWorkMode(lmWorkMode wm)
        {
            this.musicModule.workMode = wm;
            // Same rule as UpdateEQOption: auto mode or pass locks the EQ controls.
            this.panelEQs.Enabled = this.musicModule.isAuto ? false : (this.musicModule.isPass ? false : true);
            this.EQPanel.isAuto = this.musicModule.isAuto;
        }

        private void SetWorkSelect(lmWorkSelect ws)
        {
            this.musicModule.workSelect = ws;
            this.UpdateUI();
        }

        private void UpdateUI()
        {
            // EQCount and EQs are read again after workSelect changes, so whatever the new
            // selection does to them is what gets shown.
            this.InitEQs();
            base.InitEQParams();

            this.UpdateEQOption();

            this.UpdateEQPanel();
        }

        public void ResetEQ()
        {
            // After the module resets, the parameter controls and every band in the panel are
            // refreshed from its values.
            this.musicModule.Reset();
            base.InitEQParams();
            this.EQPanel.UpdateAllEQ();
        }

        public void EQPass(bool isPass)
        {
            this.musicModule.isPass = isPass;
            this.EQPanel.isEQPass = isPass;
            // Editing stays enabled only when pass is off and the module is not in auto mode.
            this.panelEQs.Enabled = !isPass && !this.musicModule.isAuto;
        }

        public void UpdateWorkStatus()
        {
            InitUIFormData();
        }

        public void LoadLanguage()
        {
            string err;
            // A failed language load is reported but not fatal; the RTA panel still loads its own
            // language.
            if (!lmMultiLanguage.LoadLanguage(this, out err))
            {
                MessageBox.Show(err + Environment.NewLine + lmResource.GetInstance()._strDict["LoadLanguageFailed"], lmResource.GetInstance()._strDict["LoadLanguage"], MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            this.audioRTAPanel.LoadLanguage();
        }

        public void UpdateFFTStatus()
        {
            this.audioRTAPanel.InitUIFromData();
        }
    }
}
