/*
 * A check box that switches spectrum analysis on or off, with its state kept in one static flag
 * shared by every instance. Ticking any panel sets the flag, and InitUIFromData copies the flag
 * back into a panel when its page is refreshed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace renbeRen.AudioAnalysis
{
    /// <summary>
    /// 频谱分析开关。所有页面共用一个状态（isRTAOn）。
    /// </summary>
    public class AudioRTAPanel : UserControl
    {
        public static bool isRTAOn = false;

        private CheckBox checkRTA = new CheckBox();

        public AudioRTAPanel()
        {
            checkRTA.Name = "checkRTA";
            checkRTA.Text = "Spectrum Analysis";
            checkRTA.Dock = DockStyle.Fill;
            checkRTA.CheckedChanged += new EventHandler(checkRTA_CheckedChanged);
            Controls.Add(checkRTA);
            Size = new Size(166, 24);
        }

        private void checkRTA_CheckedChanged(object sender, EventArgs e)
        {
            isRTAOn = checkRTA.Checked;
        }

        public void InitUIFromData()
        {
            // Setting Checked raises CheckedChanged only when the state changes, and the handler
            // then writes back the same value.
            checkRTA.Checked = isRTAOn;
        }

        /// <summary>
        /// 文字取自语言文件中的 AudioRTAPanel 项；失败时由页面自己的 LoadLanguage 报告
        /// </summary>
        public void LoadLanguage()
        {
            string msg;
            // The error text is not used here.
            lmMultiLanguage.LoadLanguage(this, out msg);
        }
    }
}
