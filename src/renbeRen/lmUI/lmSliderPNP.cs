/*
 * A 0..100 level slider with a phase toggle button on its right that shows "-" when pressed and
 * "+" when not. Level and phase changes go to separate handlers, and neither reaches its handler
 * when set by code.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using lmUtility;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 电平滑块 0..100，右侧带相位开关（按下 = 反相）
    /// </summary>
    public class lmSliderPNP : lmSlider
    {
        private CheckBox checkPhase = new CheckBox();
        private EventHandler PhaseValueChangedHandler = null;
        /// <summary>
        /// Separate from the base's private flag of the same name; it covers only the phase button.
        /// </summary>
        private bool _isSetting = false;

        public lmSliderPNP() : base(0, 100)
        {
            checkPhase.Appearance = Appearance.Button;
            checkPhase.Dock = DockStyle.Right;
            checkPhase.Width = 24;
            checkPhase.Text = "+";
            checkPhase.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            checkPhase.CheckedChanged += new EventHandler(checkPhase_CheckedChanged);
            // Narrowed from 58 to leave room for the 24px phase button.
            labelValue.Width = 30;
            Controls.Add(checkPhase);
        }

        /// <summary>
        /// 键盘/滚轮每步改变的量
        /// </summary>
        public void SetScale(int scale)
        {
            trackBar.SmallChange = scale;
        }

        [DefaultValue(typeof(short), "0")]
        public short value
        {
            // The range 0..100 always fits a short.
            get { return (short)currIndex; }
            set { currIndex = value; }
        }

        [DefaultValue(false)]
        public bool phase
        {
            get { return checkPhase.Checked; }
            set
            {
                // The button text still flips, since CheckedChanged runs; only the handler call is
                // skipped. Setting the current value again raises nothing.
                _isSetting = true;
                checkPhase.Checked = value;
                _isSetting = false;
            }
        }

        private void checkPhase_CheckedChanged(object sender, EventArgs e)
        {
            checkPhase.Text = checkPhase.Checked ? "-" : "+";
            if (!_isSetting && PhaseValueChangedHandler != null)
            {
                PhaseValueChangedHandler(this, new lmPhaseValueEventArgs(checkPhase.Checked));
            }
        }

        public void RegisterSliderValueChangedHandler(EventHandler handler)
        {
            RegisterValueChanged(handler);
        }

        public void RegisterPhaseValueChangedHandler(EventHandler handler)
        {
            PhaseValueChangedHandler += handler;
        }
    }
}
