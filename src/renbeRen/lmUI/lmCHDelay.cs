using System.Drawing;
using System.Windows.Forms;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 左右声道延时：两行标签 + lmSliderTime1（左）/ lmSliderTime2（右）
    /// </summary>
    public class lmCHDelay : UserControl
    {
        public lmSliderTime lmSliderTime1 = new lmSliderTime();
        public lmSliderTime lmSliderTime2 = new lmSliderTime();
        private Label labelLCHDelay = new Label();
        private Label labelRCHDelay = new Label();

        public lmCHDelay()
        {
            Size = new Size(302, 45);
            AddRow(labelLCHDelay, "labelLCHDelay", "L CH Delay", lmSliderTime1, "lmSliderTime1", 0);
            AddRow(labelRCHDelay, "labelRCHDelay", "R CH Delay", lmSliderTime2, "lmSliderTime2", 23);
        }

        private void AddRow(Label label, string labelName, string text, lmSliderTime slider, string sliderName, int y)
        {
            label.Name = labelName;
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.SetBounds(0, y, 76, 22);
            slider.Name = sliderName;
            slider.SetBounds(76, y, 222, 22);
            slider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(label);
            Controls.Add(slider);
        }
    }
}
