using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace renbeRen.lmUI.Controls
{
    public enum lmLabelLayout
    {
        TopLeft,
        TopCenter
    }

    /// <summary>
    /// 在顶部画出 Text 作标题的 Panel
    /// </summary>
    public class lmPanelWithLabel : Panel
    {
        private lmLabelLayout _labelLayout = lmLabelLayout.TopLeft;

        public lmPanelWithLabel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        [DefaultValue(lmLabelLayout.TopLeft)]
        public lmLabelLayout LabelLayout
        {
            get { return _labelLayout; }
            set
            {
                _labelLayout = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextFormatFlags flags = TextFormatFlags.Top | TextFormatFlags.SingleLine
                | (_labelLayout == lmLabelLayout.TopCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 3, ClientSize.Width - 8, Font.Height + 2), ForeColor, flags);
        }
    }
}
