/*
 * Builds the EQ page embedded in an output page: a bordered panel holding a label column and one
 * lmEQParam per band of the output, with a reset/pass strip below it. InitUIFormData reloads the
 * bands, the current band and the pass state from the output. Reset and pass change the output
 * first, then the band controls and the shared EQPanel. Sing and Disco choices only reach
 * registered handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using lmCore;
using lmUtility;
using renbeRen.lmUI.Controls;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 输出页面内嵌的 EQ 页面：输出的参数列和复位/直通条（模式和风格由页面的 OutputOption 负责）
    /// </summary>
    public abstract class lmOutputEQFormBase : lmFormBase
    {
        protected lmOutputBase _output;
        private EventHandler WorkSelectChangedHandler = null;

        private lmPanelWithLabel panelEQs;
        private lmEQParamLabel lmEQParamLabel;
        private lmEQOption EQOption;

        protected lmOutputEQFormBase(lmEQPanel panel, lmOutputBase output)
        {
            // The output and its module index are stored, and the controls are built, before Init
            // receives the panel, because the overrides here read _output and lmEQParamLabel.
            _output = output;
            _currModuleIndex = output.ModuleIndex;
            InitializeComponent();
            Init(panel);
        }

        private void InitializeComponent()
        {
            panelEQs = new lmPanelWithLabel();
            lmEQParamLabel = new lmEQParamLabel();
            EQOption = new lmEQOption();
            SuspendLayout();

            // 标题中的 {0} 由 LoadLanguage 换成段数
            panelEQs.Name = "panelEQs";
            panelEQs.Text = "{0} Band EQ";
            panelEQs.BackColor = Color.White;
            panelEQs.BorderStyle = BorderStyle.FixedSingle;
            panelEQs.Bounds = new Rectangle(0, 0, 436, 218);
            panelEQs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelEQs.Controls.Add(lmEQParamLabel);

            lmEQParamLabel.Name = "lmEQParamLabel";
            lmEQParamLabel.Bounds = new Rectangle(4, 36, 53, 166);

            EQOption.Name = "EQOption";
            EQOption.onlyShowResetAndPass = true;
            EQOption.Bounds = new Rectangle(0, 222, 130, 29);
            EQOption.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            AutoScaleMode = AutoScaleMode.None;
            BackColor = SkinManager.CurrentSkin.ThemeColor;
            ClientSize = new Size(436, 252);
            Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            Controls.Add(panelEQs);
            Controls.Add(EQOption);
            ResumeLayout(false);
        }

        #region override

        protected override void InitEQs()
        {
            EQNum = _output.EQCount;
            EQs = _output.EQs;
        }

        protected override void InitEQParams()
        {
            // Needs EQNum from InitEQs; with a count of zero no band controls are made.
            EQParams = new lmEQParam[EQNum];
            for (int i = 0; i < EQNum; i++)
            {
                EQParams[i] = new lmEQParam();
                // Columns follow the label with 6px gaps. The label ends at x 57, so band i starts
                // at x 63 + i * (width + 6), 14px above the label.
                EQParams[i].Location = new Point(lmEQParamLabel.Right + 6 + i * (EQParams[i].Width + 6), lmEQParamLabel.Top - 14);
                EQParams[i].Name = "EQ" + (i + 1).ToString();
            }
            panelEQs.Controls.AddRange(EQParams);

            base.InitEQParams();
        }

        protected override void InitEQOption()
        {
            EQOption.RegisterEvent(new EventHandler(EQOptionChanged));
        }

        /// <summary>
        /// 从输出读回参量和直通；活动时重新绑定 EQPanel
        /// </summary>
        public override void InitUIFormData()
        {
            InitEQs();
            // Calls the base version, not the override, so the band controls already on panelEQs
            // are refilled instead of a second set being added.
            base.InitEQParams();
            ActiveEQParam(_output._currEQIndex);
            EQOption.isPass = _output._isPass;
            panelEQs.Enabled = !_output._isPass;

            // Only the active page takes over the shared EQPanel.
            if (isActive)
            {
                BandingPanel(EQPanel);
            }
        }

        #endregion

        #region EQ

        /// <summary>
        /// 把输出的参量和滤波器点绑定到 EQPanel
        /// </summary>
        public void BandingPanel(lmEQPanel panel)
        {
            panel.BindingEQs(_output.EQs, _output.FilterPoints);
            panel.isEQPass = _output._isPass;
            panel.ActiveEQ(activeEQIndex);
        }

        public void RegisterWorkSelectChangedHandler(EventHandler handler)
        {
            WorkSelectChangedHandler += handler;
        }

        private void EQOptionChanged(object sender, EventArgs e)
        {
            switch ((e as EQOptionEventArgs).option)
            {
                case lmEQOptions.EQReset:
                    // The output is reset first so the reloaded controls and the redrawn graph
                    // show its new values.
                    _output.ResetEQs();
                    base.InitEQParams();
                    EQPanel.UpdateAllEQ();
                    break;
                case lmEQOptions.EQPass:
                    SetPass(EQOption.isPass);
                    EQPanel.isEQPass = EQOption.isPass;
                    panelEQs.Enabled = !EQOption.isPass;
                    break;
                case lmEQOptions.Sing:
                case lmEQOptions.Disco:
                    if (WorkSelectChangedHandler != null)
                    {
                        WorkSelectChangedHandler(this, e);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 写输出的直通（lmOutput 和 lmAUX 各有自己的 isPass）
        /// </summary>
        protected abstract void SetPass(bool isPass);

        /// <summary>
        /// lmMultiLanguage 设置标题后调用：把标题中的 {0} 换成段数
        /// </summary>
        public void LoadLanguage()
        {
            // Format consumes the placeholder: with 7 bands "{0} Band EQ" becomes "7 Band EQ", and
            // a later call without a fresh title leaves it unchanged.
            panelEQs.Text = string.Format(panelEQs.Text, EQNum);
        }

        #endregion
    }

    /// <summary>
    /// 主输出和环绕输出的 EQ 页面
    /// </summary>
    public class lmOutput7BandEQ : lmOutputEQFormBase
    {
        public lmOutput7BandEQ(lmEQPanel panel, lmOutput output)
            : base(panel, output)
        {
        }

        /// <summary>
        /// The constructor only accepts an lmOutput, so the casts here hold.
        /// </summary>
        protected override void SetPass(bool isPass)
        {
            ((lmOutput)_output).isPass = isPass;
        }

        protected override void SendEQ(lmEQ.lmEQ EQ)
        {
            ((lmOutput)_output).UpdateEQ(EQ);
        }
    }
}
