/*
 * Edits the subwoofer output's high-pass and low-pass filters: each filter has a type combo box
 * plus index sliders for frequency and Q. After BindingOutputBase, InitUIFormData copies the
 * module's values into the controls with the change handlers detached, so loading writes nothing
 * back. Later user changes flow through FilterValueChanged into the bound output and, if a panel
 * is bound, refresh its filter points and display. Focusing a frequency slider selects its filter
 * on the panel, and FilterChanged carries a panel drag back into the module and the slider.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using lmCore;
using lmEQ;
using lmUtility;
using renbeRen.lmUI.Controls;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 超低音输出的高通和低通：各有类型、频率（OUTPUT_HPFFreqs / OUTPUT_LPFFreqs 的索引）和 Q（OUTPUT_FQs 的索引）。
    /// 控件改动写入输出模块并刷新 EQPanel 的滤波器点；EQPanel 上拖动滤波器点时由 FilterChanged 移动滑块。
    /// 滤波器索引：0 为高通，1 为低通（与 FilterPoints 的顺序一致）。
    /// </summary>
    public class lmOutput2 : UserControl
    {
        /// <summary>
        /// Must be bound before InitUIFormData or any control change, since both read and write it
        /// directly.
        /// </summary>
        private lmOutputBase _output = null;
        private lmEQPanel _EQPanel = null;
        /// <summary>
        /// Holds lmOutputBase.HPF_INDEX or LPF_INDEX and changes only when a frequency slider gains
        /// focus.
        /// </summary>
        private int _activeFilterIndex = 0;
        /// <summary>
        /// AddPanel reads this during the constructor; field initializers run before the
        /// constructor body, so 130 is already in place.
        /// </summary>
        private int _cornerWidth = 130;

        private lmPanelWithLabel panelHPF, panelLPF;
        private Label labelHPFType, labelHPFFreq, labelHPFQ, labelLPFType, labelLPFFreq, labelLPFQ;
        private ComboBox cmbHPFType, cmbLPFType;
        private lmSliderFreq lmSliderHPFFreq, lmSliderHPFQ, lmSliderLPFFreq, lmSliderLPFQ;

        #region init

        public lmOutput2()
        {
            InitializeComponent();

            // Each slider works in indexes into its table, and both Q sliders share OUTPUT_FQs.
            lmSliderHPFFreq.BindingList(lmOutputBase.OUTPUT_HPFFreqs);
            lmSliderLPFFreq.BindingList(lmOutputBase.OUTPUT_LPFFreqs);
            lmSliderHPFQ.BindingList(lmOutputBase.OUTPUT_FQs);
            lmSliderLPFQ.BindingList(lmOutputBase.OUTPUT_FQs);
            // Items are the lmFMode names in declaration order, and SelectedIndex is cast straight
            // to lmFMode, so the enum values must run 0, 1, 2 and so on without gaps.
            cmbHPFType.Items.AddRange(Enum.GetNames(typeof(lmFMode)));
            cmbLPFType.Items.AddRange(Enum.GetNames(typeof(lmFMode)));

            // Only the frequency sliders report focus, so a Q slider never changes the active
            // filter.
            lmSliderHPFFreq.GotFocusHandler += new EventHandler(lmSliderFilter_GotFocus);
            lmSliderLPFFreq.GotFocusHandler += new EventHandler(lmSliderFilter_GotFocus);
            // Handlers are attached after the lists are bound; InitUIFormData removes and
            // reattaches them around loading.
            RegisterChangedHandler();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            Size = new Size(319, 253);
            panelHPF = AddPanel("panelHPF", "HPF", 0, out labelHPFType, out cmbHPFType, out labelHPFFreq, out lmSliderHPFFreq, out labelHPFQ, out lmSliderHPFQ);
            panelLPF = AddPanel("panelLPF", "LPF", 90, out labelLPFType, out cmbLPFType, out labelLPFFreq, out lmSliderLPFFreq, out labelLPFQ, out lmSliderLPFQ);
            ResumeLayout(false);
        }

        private lmPanelWithLabel AddPanel(string name, string filter, int top,
            out Label labelType, out ComboBox cmbType, out Label labelFreq, out lmSliderFreq sliderFreq, out Label labelQ, out lmSliderFreq sliderQ)
        {
            lmPanelWithLabel panel = new lmPanelWithLabel();
            panel.Name = name;
            panel.Text = filter;
            panel.BorderStyle = BorderStyle.FixedSingle;
            // 两个面板只占上方约 180 像素：页面在下方放延时和静音
            panel.Bounds = new Rectangle(1, top, 317, 88);
            panel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            // Labels sit at 22, 45 and 68, which is 4 pixels below the controls they name at 18,
            // 41 and 64.
            labelType = AddLabel(panel, "label" + filter + "Type", "Filter Type", 22);
            labelFreq = AddLabel(panel, "label" + filter + "Freq", "Frequency", 45);
            labelQ = AddLabel(panel, "label" + filter + "Q", "Q", 68);

            cmbType = new ComboBox();
            cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbType.Location = new Point(_cornerWidth, 18);
            panel.Controls.Add(cmbType);
            sliderFreq = new lmSliderFreq();
            sliderFreq.Location = new Point(_cornerWidth, 41);
            panel.Controls.Add(sliderFreq);
            sliderQ = new lmSliderFreq();
            sliderQ.Location = new Point(_cornerWidth, 64);
            panel.Controls.Add(sliderQ);
            // Runs after the three value controls are added, and resizes every non-Label child
            // present at that point.
            SetValueWidth(panel);

            Controls.Add(panel);
            return panel;
        }

        private Label AddLabel(Control parent, string name, string text, int top)
        {
            Label label = new Label();
            label.Name = name;
            label.Text = text;
            label.AutoSize = true;
            label.Location = new Point(8, top);
            parent.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// 类型、频率和 Q 控件从 cornerWidth 处开始，占到面板右边
        /// </summary>
        private void SetValueWidth(Control panel)
        {
            foreach (Control c in panel.Controls)
            {
                if (!(c is Label))
                {
                    c.Left = _cornerWidth;
                    // If the client width is 315 and cornerWidth is 130, each value control
                    // becomes 315 - 130 - 6 = 179 pixels wide.
                    c.Width = panel.ClientSize.Width - _cornerWidth - 6;
                }
            }
        }

        /// <summary>
        /// 标题列的宽度：类型、频率和 Q 控件从这里开始
        /// </summary>
        [DefaultValue(130)]
        public int cornerWidth
        {
            get { return _cornerWidth; }
            set
            {
                // Both panels are laid out again at once, so a new corner takes effect without
                // rebuilding them.
                _cornerWidth = value;
                SetValueWidth(panelHPF);
                SetValueWidth(panelLPF);
            }
        }

        private void RegisterChangedHandler()
        {
            cmbHPFType.SelectedIndexChanged += new EventHandler(FilterValueChanged);
            cmbLPFType.SelectedIndexChanged += new EventHandler(FilterValueChanged);
            lmSliderHPFFreq.RegisterValueChanged(new EventHandler(FilterValueChanged));
            lmSliderHPFQ.RegisterValueChanged(new EventHandler(FilterValueChanged));
            lmSliderLPFFreq.RegisterValueChanged(new EventHandler(FilterValueChanged));
            lmSliderLPFQ.RegisterValueChanged(new EventHandler(FilterValueChanged));
        }

        private void RemoveChangedHandler()
        {
            // A new delegate for the same method and target compares equal to the one added
            // earlier, so this removal finds it.
            cmbHPFType.SelectedIndexChanged -= new EventHandler(FilterValueChanged);
            cmbLPFType.SelectedIndexChanged -= new EventHandler(FilterValueChanged);
            lmSliderHPFFreq.RemoveValueChanged(new EventHandler(FilterValueChanged));
            lmSliderHPFQ.RemoveValueChanged(new EventHandler(FilterValueChanged));
            lmSliderLPFFreq.RemoveValueChanged(new EventHandler(FilterValueChanged));
            lmSliderLPFQ.RemoveValueChanged(new EventHandler(FilterValueChanged));
        }

        #endregion

        #region data

        public void BindingOutputBase(lmOutputBase output)
        {
            _output = output;
        }

        public void BindingEQPanel(lmEQPanel panel)
        {
            _EQPanel = panel;
        }

        /// <summary>
        /// 从输出读回控件的值；读回时不写模块
        /// </summary>
        public void InitUIFormData()
        {
            // Detaching first keeps the assignments below from firing FilterValueChanged, which
            // would write the same values back and redraw the panel.
            RemoveChangedHandler();
            // The combo's selected index equals the mode's numeric value, matching the names added
            // in the constructor.
            cmbHPFType.SelectedIndex = (int)_output.hpfType;
            lmSliderHPFFreq.currIndex = _output.hpfFreq;
            lmSliderHPFQ.currIndex = _output.hpfQ;
            cmbLPFType.SelectedIndex = (int)_output.lpfType;
            lmSliderLPFFreq.currIndex = _output.lpfFreq;
            lmSliderLPFQ.currIndex = _output.lpfQ;
            RegisterChangedHandler();
        }

        public int activeFilterIndex
        {
            get { return _activeFilterIndex; }
        }

        #endregion

        #region handler

        private void FilterValueChanged(object sender, EventArgs e)
        {
            // Combo boxes are matched first. Any other sender is treated as a slider, so its event
            // args must be lmSliderValueEventArgs.
            if (sender == cmbHPFType)
            {
                _output.hpfType = (lmFMode)cmbHPFType.SelectedIndex;
            }
            else if (sender == cmbLPFType)
            {
                _output.lpfType = (lmFMode)cmbLPFType.SelectedIndex;
            }
            else
            {
                // The value is the new index into the slider's table, not a frequency or Q value.
                short value = (e as lmSliderValueEventArgs)._value;
                if (sender == lmSliderHPFFreq)
                {
                    // Frequency sliders are marked focused when they change; the Q sliders are
                    // not.
                    lmSliderHPFFreq.Focused = true;
                    _output.hpfFreq = value;
                }
                else if (sender == lmSliderHPFQ)
                {
                    _output.hpfQ = value;
                }
                else if (sender == lmSliderLPFFreq)
                {
                    lmSliderLPFFreq.Focused = true;
                    _output.lpfFreq = value;
                }
                else if (sender == lmSliderLPFQ)
                {
                    _output.lpfQ = value;
                }
            }

            // The panel is optional; without one, only the module is updated.
            if (_EQPanel != null)
            {
                // Filter points are recomputed from the module before the display is redrawn.
                _EQPanel.UpdateFilterPoint();
                _EQPanel.UpdateDisplay();
            }
        }

        private void lmSliderFilter_GotFocus(object sender, EventArgs e)
        {
            // Any sender other than the HPF frequency slider counts as low-pass, which holds
            // because only the two frequency sliders are subscribed.
            _activeFilterIndex = (sender == lmSliderHPFFreq) ? lmOutputBase.HPF_INDEX : lmOutputBase.LPF_INDEX;
            if (_EQPanel != null)
            {
                _EQPanel.ActiveFilter(_activeFilterIndex);
            }
        }

        /// <summary>
        /// EQPanel 上拖动了滤波器点：点的频率写入输出模块并移动对应的滑块
        /// </summary>
        public void FilterChanged(object sender, EventArgs e)
        {
            // The event args must be FilterChangedEventArgs.
            lmFPoint point = (e as FilterChangedEventArgs)._fPoint;
            // Any point whose type is not Highpass is taken as the low-pass filter.
            if (point.fType == lmFPointType.Highpass)
            {
                _output.hpfFreq = point.EQ.freqIndex;
                lmSliderHPFFreq.currIndex = _output.hpfFreq;
                lmSliderHPFFreq.Focused = true;
            }
            else
            {
                // The point's index is shifted by lpfIndexOffset to land in the low-pass table;
                // with an offset of 10, point index 25 gives lpfFreq 15.
                _output.lpfFreq = (short)(point.EQ.freqIndex - _output.lpfIndexOffset);
                lmSliderLPFFreq.currIndex = _output.lpfFreq;
                lmSliderLPFFreq.Focused = true;
            }
        }

        #endregion
    }
}
