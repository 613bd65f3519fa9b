/*
 * The shared frequency-response graph above the pages. A page binds its bands (and filter points)
 * to it; the panel draws the summed curve of all of them on the log axis of lmEQData.frequencies
 * and lets the user drag a band (frequency and gain) or a filter point (frequency), and turn the
 * wheel for Q or S. It edits the bound lmEQ objects directly and tells the pages through the
 * registered handlers; it never talks to the device.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using lmCore;
using lmEQ;
using lmUtility;

namespace renbeRen.lmUI
{
    public class lmEQPanel : UserControl
    {
        #region 字段
        private const int POINT_RADIUS = 6;
        private static readonly float[] labelFreqs = { 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000 };
        private static readonly Font pointFont = new Font(FontFamily.GenericSansSerif, 6.5f);

        private lmPointBase[] _EQPoints = new lmPointBase[0];
        private lmFPoint[] _FilterPoints = new lmFPoint[0];
        private bool _isEQPass;
        private bool _isAuto;
        private int _activeEQIndex = -1;
        private int _activeFilterIndex = -1;
        private int _dragEQIndex = -1;
        private int _dragFilterIndex = -1;

        private EventHandler _EQChanged;
        private EventHandler _FilterChanged;
        #endregion

        public lmEQPanel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
            ForeColor = Color.Silver;
        }

        #region 绑定
        public void BindingMusicModule(lmMusicModule m)
        {
            BindingEQs(m.EQs, new lmFPoint[0]);
            _isEQPass = m.isPass;
            _isAuto = m.isAuto;
        }

        public void BindingMICModule(lmMICModule m)
        {
            BindingEQs(m.EQs, m.FilterPoints);
            _isEQPass = m.isPass;
        }

        public void BindingEQs(lmEQ.lmEQ[] EQs, lmFPoint[] filterPoints)
        {
            _EQPoints = new lmPointBase[EQs.Length];
            for (int i = 0; i < EQs.Length; i++)
            {
                _EQPoints[i] = new lmPointBase();
                _EQPoints[i].EQ = EQs[i];
            }
            _FilterPoints = filterPoints ?? new lmFPoint[0];
            _isAuto = false;
            _activeEQIndex = -1;
            _activeFilterIndex = -1;
            _dragEQIndex = -1;
            _dragFilterIndex = -1;
            Invalidate();
        }

        public bool isEQPass
        {
            get { return _isEQPass; }
            set { _isEQPass = value; Invalidate(); }
        }

        public bool isAuto
        {
            get { return _isAuto; }
            set { _isAuto = value; _dragEQIndex = -1; _dragFilterIndex = -1; Invalidate(); }
        }
        #endregion

        #region 刷新
        public void ActiveEQ(int index)
        {
            _activeEQIndex = index;
            _activeFilterIndex = -1;
            Invalidate();
        }

        public void ActiveFilter(int index)
        {
            _activeFilterIndex = index;
            _activeEQIndex = -1;
            Invalidate();
        }

        // The curves are recomputed from the bound objects on every paint, so each refresh call
        // only has to repaint.
        public void UpdateFilterPoint() { Invalidate(); }
        public void UpdateDisplay() { Invalidate(); }
        public void UpdateAllEQ() { Invalidate(); }
        public void UpdateAllEQPoints() { Invalidate(); }

        public void RegisterFilterChangeEventHandler(EventHandler h)
        {
            _FilterChanged += h;
        }

        public void RegisterEQChangeEventHandler(EventHandler h)
        {
            _EQChanged += h;
        }
        #endregion

        #region 坐标
        protected Rectangle PlotRect
        {
            get { return new Rectangle(34, 8, Math.Max(1, Width - 42), Math.Max(1, Height - 26)); }
        }

        protected float FreqToX(float f)
        {
            f = lmEQData.ConstrainValue(f, lmEQData.minFrequency, lmEQData.maxFrequency);
            double p = (Math.Log10(f) - Math.Log10(lmEQData.minFrequency)) / lmEQData.EQFreqRange;
            return (float)(PlotRect.Left + p * PlotRect.Width);
        }

        protected float XToFreq(float x)
        {
            double p = (x - PlotRect.Left) / (double)PlotRect.Width;
            return (float)Math.Pow(10, Math.Log10(lmEQData.minFrequency) + p * lmEQData.EQFreqRange);
        }

        protected float GainToY(float g)
        {
            return PlotRect.Top + (lmEQData.gainTop - g) / lmEQData.EQGainRange * PlotRect.Height;
        }

        protected float YToGain(float y)
        {
            return lmEQData.gainTop - (y - PlotRect.Top) / PlotRect.Height * lmEQData.EQGainRange;
        }

        /// <summary>
        /// Where a filter point is drawn: at its frequency on the -3 dB line. An Off high-pass
        /// (filter_freqs[0], below the band range) sits at its own frequency near the left edge.
        /// </summary>
        protected PointF FilterPointPos(int i)
        {
            return new PointF(FreqToX(_FilterPoints[i].EQ.freq), GainToY(-3));
        }

        protected PointF EQPointPos(int i)
        {
            return new PointF(FreqToX(_EQPoints[i].EQ.freq), GainToY(_EQPoints[i].EQ.gain));
        }
        #endregion

        #region 绘制
        private float[] CalcSumCurve()
        {
            float[] sum = new float[lmEQData.EQ_LINE_POINT_NUM];
            foreach (lmPointBase pt in _EQPoints)
            {
                pt.isPass = _isEQPass;
                lmEQData.CalcEQCurve(pt);
                AddPoints(sum, pt);
            }
            foreach (lmFPoint fp in _FilterPoints)
            {
                lmEQData.CalcFilterCurve(fp);
                AddPoints(sum, fp);
            }
            return sum;
        }

        private static void AddPoints(float[] sum, lmPointBase pt)
        {
            for (int i = 0; i < sum.Length; i++)
            {
                sum[i] += pt.line_points[i];
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle r = PlotRect;
            using (Pen grid = new Pen(Color.FromArgb(48, 48, 48)))
            using (Pen major = new Pen(Color.FromArgb(90, 90, 90)))
            using (Brush text = new SolidBrush(ForeColor))
            {
                foreach (float f in lmEQData.frequencies)
                {
                    float x = FreqToX(f);
                    g.DrawLine(Array.IndexOf(labelFreqs, f) >= 0 ? major : grid, x, r.Top, x, r.Bottom);
                }
                foreach (float f in labelFreqs)
                {
                    string s = f >= 1000 ? (f / 1000) + "k" : f.ToString();
                    SizeF sz = g.MeasureString(s, Font);
                    g.DrawString(s, Font, text, FreqToX(f) - sz.Width / 2, r.Bottom + 2);
                }
                for (int gain = lmEQData.gainBottom; gain <= lmEQData.gainTop; gain += 6)
                {
                    float y = GainToY(gain);
                    g.DrawLine(gain == 0 ? major : grid, r.Left, y, r.Right, y);
                    string s = gain.ToString();
                    SizeF sz = g.MeasureString(s, Font);
                    g.DrawString(s, Font, text, r.Left - sz.Width - 2, y - sz.Height / 2);
                }
            }

            float[] sum = CalcSumCurve();
            PointF[] line = new PointF[sum.Length];
            for (int i = 0; i < sum.Length; i++)
            {
                float y = lmEQData.ConstrainValue(GainToY(sum[i]), r.Top - 2, r.Bottom + 2);
                line[i] = new PointF(r.Left + (float)i * r.Width / sum.Length, y);
            }
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (Pen curve = new Pen(_isAuto ? Color.DeepSkyBlue : Color.Gold, 2))
            {
                g.DrawLines(curve, line);
            }

            for (int i = 0; i < _EQPoints.Length; i++)
            {
                DrawPoint(g, EQPointPos(i), (i + 1).ToString(), Color.LimeGreen, i == _activeEQIndex);
            }
            for (int i = 0; i < _FilterPoints.Length; i++)
            {
                string s = _FilterPoints[i].fType == lmFPointType.Highpass ? "H" : "L";
                DrawPoint(g, FilterPointPos(i), s, Color.Orange, i == _activeFilterIndex);
            }
        }

        private void DrawPoint(Graphics g, PointF p, string s, Color c, bool active)
        {
            RectangleF rc = new RectangleF(p.X - POINT_RADIUS, p.Y - POINT_RADIUS, 2 * POINT_RADIUS, 2 * POINT_RADIUS);
            using (Brush b = new SolidBrush(active ? Color.Red : c))
            {
                g.FillEllipse(b, rc);
            }
            if (active)
            {
                g.DrawEllipse(Pens.White, rc.X - 2, rc.Y - 2, rc.Width + 4, rc.Height + 4);
            }
            SizeF sz = g.MeasureString(s, pointFont);
            g.DrawString(s, pointFont, Brushes.Black, p.X - sz.Width / 2, p.Y - sz.Height / 2);
        }
        #endregion

        #region 编辑
        private static bool Near(PointF p, Point m)
        {
            return Math.Abs(p.X - m.X) <= POINT_RADIUS + 1 && Math.Abs(p.Y - m.Y) <= POINT_RADIUS + 1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_isAuto || e.Button != MouseButtons.Left)
            {
                return;
            }
            Focus();
            for (int i = 0; i < _FilterPoints.Length; i++)
            {
                if (Near(FilterPointPos(i), e.Location))
                {
                    _dragFilterIndex = i;
                    ActiveFilter(i);
                    return;
                }
            }
            for (int i = _EQPoints.Length - 1; i >= 0; i--)
            {
                if (Near(EQPointPos(i), e.Location))
                {
                    _dragEQIndex = i;
                    ActiveEQ(i);
                    return;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_isAuto)
            {
                return;
            }
            if (_dragEQIndex >= 0 && !_isEQPass)
            {
                lmEQ.lmEQ eq = _EQPoints[_dragEQIndex].EQ;
                short freqIndex = lmEQData.CalcFreqIndex(lmEQData.ConstrainFreq(XToFreq(e.X)));
                short gainIndex = lmEQData.CalcGainIndex(lmEQData.ConstrainGain(YToGain(e.Y)));
                if (freqIndex != eq.freqIndex || gainIndex != eq.gainIndex)
                {
                    eq.freqIndex = freqIndex;
                    eq.gainIndex = gainIndex;
                    OnEQChanged(eq);
                }
            }
            else if (_dragFilterIndex >= 0)
            {
                lmFPoint fp = _FilterPoints[_dragFilterIndex];
                float f = lmEQData.ConstrainValue(XToFreq(e.X), fp.minFreq, fp.maxFreq);
                short freqIndex = lmEQData.CalcFilterFreqIndex(lmEQData.ConstrainFilterFreq(f));
                if (freqIndex != fp.EQ.freqIndex)
                {
                    fp.EQ.freqIndex = freqIndex;
                    OnFilterChanged(fp);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragEQIndex = -1;
            _dragFilterIndex = -1;
        }

        /// <summary>
        /// One notch steps the active band's Q (peaking and pass types) or S (shelves) by one
        /// table entry: up for a positive Delta.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_isAuto || _isEQPass || _activeEQIndex < 0 || _activeEQIndex >= _EQPoints.Length || e.Delta == 0)
            {
                return;
            }
            lmEQ.lmEQ eq = _EQPoints[_activeEQIndex].EQ;
            if (eq.type == lmEQType.LowShelf || eq.type == lmEQType.HighShelf)
            {
                eq.SIndex = (short)(eq.SIndex + Math.Sign(e.Delta));
            }
            else
            {
                eq.QValue = e.Delta > 0 ? lmEQData.CalcNextQValue(eq.QValue) : lmEQData.CalcPrevQValue(eq.QValue);
            }
            OnEQChanged(eq);
        }

        private void OnEQChanged(lmEQ.lmEQ eq)
        {
            Invalidate();
            if (_EQChanged != null)
            {
                _EQChanged(eq, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Every page registers on the one panel, so only pages that are showing (the handler's
        /// target is a visible control) hear of the change.
        /// </summary>
        private void OnFilterChanged(lmFPoint fp)
        {
            Invalidate();
            if (_FilterChanged == null)
            {
                return;
            }
            FilterChangedEventArgs args = new FilterChangedEventArgs(fp);
            foreach (EventHandler h in _FilterChanged.GetInvocationList())
            {
                Control target = h.Target as Control;
                if (target != null && target.Visible)
                {
                    h(this, args);
                }
            }
        }
        #endregion
    }
}
