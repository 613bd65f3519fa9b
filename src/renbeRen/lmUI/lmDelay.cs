using System.Drawing;
using System.Windows.Forms;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 单通道延时：标签 + lmSliderTime1
    /// </summary>
    public class lmDelay : UserControl
    {
        public lmSliderTime lmSliderTime1 = new lmSliderTime();
        private Label labelDelay = new Label();

        public lmDelay()
        {
            labelDelay.Name = "labelDelay";
            labelDelay.Text = "Delay";
            labelDelay.TextAlign = ContentAlignment.MiddleLeft;
            labelDelay.Dock = DockStyle.Left;
            labelDelay.Width = 48;
            lmSliderTime1.Name = "lmSliderTime1";
            lmSliderTime1.Dock = DockStyle.Fill;
            Controls.Add(lmSliderTime1);
            Controls.Add(labelDelay);
            Size = new Size(262, 22);
        }
    }
}
