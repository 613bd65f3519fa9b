/*
 * A slider whose positions pick strings from a bound list, and which reports its TrackBar gaining
 * focus to GotFocusHandler.
 */
using System;
using System.Windows.Forms;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 频点滑块：index 对应 BindingList 给出的文字（如 "Off"、"20.5Hz"）
    /// </summary>
    public class lmSliderFreq : lmSlider
    {
        private string[] _list = null;

        /// <summary>
        /// 滑块获得焦点时，以本控件为 sender 调用
        /// </summary>
        public event EventHandler GotFocusHandler;

        public lmSliderFreq()
        {
            trackBar.GotFocus += new EventHandler(trackBar_GotFocus);
        }

        public void BindingList(string[] list)
        {
            _list = list;
            SetRange(0, list.Length - 1);
        }

        protected override string ValueText(int index)
        {
            // The base constructor shows the text before any list is bound, hence the null check.
            // A bound list gives each index 0..Length-1 a text.
            return (_list != null) ? _list[index] : "";
        }

        /// <summary>
        /// 设为 true 时滑块取得焦点（触发 GotFocusHandler）
        /// </summary>
        public new bool Focused
        {
            get { return trackBar.Focused; }
            set
            {
                // Setting false never removes focus; only true moves it to the slider.
                if (value && !trackBar.Focused)
                {
                    trackBar.Focus();
                }
            }
        }

        private void trackBar_GotFocus(object sender, EventArgs e)
        {
            if (GotFocusHandler != null)
            {
                GotFocusHandler(this, e);
            }
        }
    }
}
