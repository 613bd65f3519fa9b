/*
 * A slider control made of a TrackBar filling the space and a value label docked on the right,
 * whose text comes from the overridable ValueText. Changes the user makes reach registered
 * handlers as lmSliderValueEventArgs. Changes made through SetRange or currIndex are hidden from
 * handlers by the _isSetting flag, though the label still updates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using lmUtility;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 滑块基类：TrackBar + 数值文字。
    /// 用户拖动时发出 lmSliderValueEventArgs(index)；代码设置 currIndex 只更新显示，不发事件。
    /// </summary>
    public class lmSlider : UserControl
    {
        protected TrackBar trackBar = new TrackBar();
        protected Label labelValue = new Label();
        private EventHandler ValueChangedHandler = null;
        private bool _isSetting = false;

        public lmSlider() : this(0, 0)
        {
        }

        protected lmSlider(int min, int max)
        {
            trackBar.AutoSize = false;
            trackBar.TickStyle = TickStyle.None;
            trackBar.Dock = DockStyle.Fill;
            labelValue.Dock = DockStyle.Right;
            labelValue.Width = 58;
            labelValue.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(trackBar);
            Controls.Add(labelValue);
            Size = new Size(200, 22);

            // The range is set before ValueChanged is hooked, so the first clamp does not run the
            // handler.
            SetRange(min, max);
            trackBar.ValueChanged += new EventHandler(trackBar_ValueChanged);
        }

        #region value

        protected void SetRange(int min, int max)
        {
            // Changing Minimum or Maximum can move Value into the new range and raise
            // ValueChanged; the flag keeps that from reaching listeners.
            _isSetting = true;
            trackBar.Minimum = min;
            trackBar.Maximum = max;
            _isSetting = false;
            UpdateText();
        }

        /// <summary>
        /// 超出范围时取最近的端点
        /// </summary>
        [DefaultValue(0)]
        public int currIndex
        {
            get { return trackBar.Value; }
            set
            {
                _isSetting = true;
                // With range 0..100, 150 becomes 100 and -5 becomes 0. UpdateText follows because
                // ValueChanged does not fire when the value is unchanged.
                trackBar.Value = Math.Min(Math.Max(value, trackBar.Minimum), trackBar.Maximum);
                _isSetting = false;
                UpdateText();
            }
        }

        protected virtual string ValueText(int index)
        {
            return index.ToString();
        }

        protected void UpdateText()
        {
            labelValue.Text = ValueText(trackBar.Value);
        }

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            UpdateText();
            if (!_isSetting && ValueChangedHandler != null)
            {
                ValueChangedHandler(this, new lmSliderValueEventArgs((short)trackBar.Value));
            }
        }

        #endregion

        #region handler

        public void RegisterValueChanged(EventHandler handler)
        {
            ValueChangedHandler += handler;
        }

        public void RemoveValueChanged(EventHandler handler)
        {
            ValueChangedHandler -= handler;
        }

        #endregion
    }
}
