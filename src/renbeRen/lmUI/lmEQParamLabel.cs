/*
 * Draws the fixed row titles Type, Freq, Gain and Q/S in a 60-pixel column placed beside the
 * lmEQParam columns. Each title is 16 pixels high, right-aligned with 3 pixels of right padding,
 * and anchored left and right so it stretches with the control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 参数列的行标题。放在参数列顶端下方约 14 像素处，各行与 lmEQParam 的行对齐。
    /// </summary>
    public class lmEQParamLabel : UserControl
    {
        private Label labelEQType = new Label();
        private Label labelEQFreq = new Label();
        private Label labelEQGain = new Label();
        private Label labelEQQ = new Label();

        public lmEQParamLabel()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            Size = new Size(60, 166);
            InitLabel(labelEQType, "labelEQType", "Type", 16);
            InitLabel(labelEQFreq, "labelEQFreq", "Freq", 57);
            InitLabel(labelEQGain, "labelEQGain", "Gain", 92);
            InitLabel(labelEQQ, "labelEQQ", "Q/S", 127);
            ResumeLayout(false);
        }

        private void InitLabel(Label label, string name, string text, int top)
        {
            label.Name = name;
            label.Text = text;
            label.AutoSize = false;
            // Width is read here, so the Size set in the constructor must come before the
            // InitLabel calls; otherwise the titles would take the default width.
            label.Bounds = new Rectangle(0, top, Width, 16);
            label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label.TextAlign = ContentAlignment.MiddleRight;
            label.Padding = new Padding(0, 0, 3, 0);
            Controls.Add(label);
        }
    }
}
