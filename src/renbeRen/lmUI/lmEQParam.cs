/*
 * Shows one EQ band as a 40-pixel column whose +/- buttons step its frequency, gain and Q or S.
 * BindingEQ stores the band, hands it to the type selector and fills the labels through
 * UpdateParam. It must run before any click or display refresh, because those read _eq directly.
 * Each button click and each type change from the selector goes through OnEQChanged. That method
 * redraws the labels from the band and then calls the registered handlers, with this column as
 * sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using lmEQ;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 一个参量的参数列：类型、中心频率、增益、Q 值（Peaking）或 S 值（Shelf）。
    /// 按钮一次走一步；用户改动后调用 RegisterEQChangedHandler 注册的处理函数（sender 为本列）。
    /// 行的位置与 lmEQParamLabel 的标题对应。
    /// </summary>
    public class lmEQParam : UserControl
    {
        /// <summary>
        /// Highlight colour used while the column is the current one; it is static, so every column
        /// shares it.
        /// </summary>
        private static Color activeColor = Color.LightSkyBlue;

        private lmEQ.lmEQ _eq = null;
        private bool _isActive = false;
        /// <summary>
        /// Holds at most one copy of any registered handler, because RegisterEQChangedHandler
        /// removes before it adds.
        /// </summary>
        private EventHandler EQChangedHandler = null;

        private Label labelNo = new Label();
        private lmEQTypeSelect typeSelect = new lmEQTypeSelect();
        private Label labelFreq = new Label();
        private Label labelGain = new Label();
        private Label labelQ = new Label();
        private Button btnFreqDown, btnFreqUp, btnGainDown, btnGainUp, btnQDown, btnQUp;

        #region init

        public lmEQParam()
        {
            // Rows sit at fixed pixel offsets: number at 0, type at 15, frequency at 63, gain at
            // 98 and Q/S at 133, each +/- pair just below its value. AutoScaleMode.None keeps
            // these offsets from being rescaled.
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            Size = new Size(40, 166);
            BackColor = Color.Transparent;
            Margin = new Padding(0);

            InitLabel(labelNo, 0, 14);
            typeSelect.Location = new Point(10, 15);
            Controls.Add(typeSelect);
            InitLabel(labelFreq, 63, 16);
            btnFreqDown = AddButton("btnFreqDown", "-", 0, 79);
            btnFreqUp = AddButton("btnFreqUp", "+", 20, 79);
            InitLabel(labelGain, 98, 16);
            btnGainDown = AddButton("btnGainDown", "-", 0, 114);
            btnGainUp = AddButton("btnGainUp", "+", 20, 114);
            InitLabel(labelQ, 133, 16);
            btnQDown = AddButton("btnQDown", "-", 0, 149);
            btnQUp = AddButton("btnQUp", "+", 20, 149);
            ResumeLayout(false);

            // With this subscription, a type change made in the selector refreshes the labels and
            // notifies listeners the same way a button click does.
            typeSelect.RegisterEQTypeChangedHandler(new EventHandler(typeSelect_EQTypeChanged));
        }

        private void InitLabel(Label label, int top, int height)
        {
            label.AutoSize = false;
            label.Bounds = new Rectangle(0, top, 40, height);
            label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(label);
        }

        /// <summary>
        /// Every button shares button_Click, which tells them apart by comparing sender with the
        /// stored fields, so the returned reference must be kept.
        /// </summary>
        private Button AddButton(string name, string text, int left, int top)
        {
            Button btn = new Button();
            btn.Name = name;
            btn.Text = text;
            btn.Bounds = new Rectangle(left, top, 20, 15);
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderColor = Color.Gray;
            btn.Padding = new Padding(0);
            btn.Margin = new Padding(0);
            btn.Font = new Font(FontFamily.GenericSansSerif, 8F);
            btn.Click += new EventHandler(button_Click);
            Controls.Add(btn);
            return btn;
        }

        #endregion

        #region data

        /// <summary>
        /// 绑定参量并显示它的值
        /// </summary>
        public void BindingEQ(lmEQ.lmEQ eq)
        {
            _eq = eq;
            typeSelect.BindingEQ(eq);
            UpdateParam();
        }

        public lmEQ.lmEQ EQ
        {
            get { return _eq; }
        }

        /// <summary>
        /// 从参量读回显示的值
        /// </summary>
        public void UpdateParam()
        {
            // The band index is zero-based and shown one-based, so index 0 displays as 1.
            labelNo.Text = (_eq.index + 1).ToString();
            typeSelect.type = _eq.type;
            // Values below 1000 are shown plain and larger ones in thousands with a k suffix: 850
            // shows as "850" and 12000 as "12.0k".
            labelFreq.Text = _eq.freq < 1000 ? _eq.freq.ToString("0.#") : (_eq.freq / 1000).ToString("0.0#") + "k";
            labelGain.Text = _eq.gain.ToString("0.0");
            // Shelf types show the S value with an S prefix; every other type shows the Q value
            // with a Q prefix, both to two decimals.
            labelQ.Text = isShelf ? "S" + _eq.SValue.ToString("0.00") : "Q" + _eq.QValue.ToString("0.00");
        }

        private bool isShelf
        {
            // Only LowShelf and HighShelf count as shelf types. This decides both the Q/S label
            // and whether the Q buttons step SIndex or QValue.
            get { return _eq.type == lmEQType.LowShelf || _eq.type == lmEQType.HighShelf; }
        }

        public bool isActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                // lmFormBase.ActiveEQParam sets this on every column, so at most one column shows
                // the highlight at a time.
                BackColor = value ? activeColor : Color.Transparent;
            }
        }

        #endregion

        #region handler

        /// <summary>
        /// 同一个处理函数只登记一次（页面刷新时会再次调用）
        /// </summary>
        public void RegisterEQChangedHandler(EventHandler handler)
        {
            // Removing a handler that was never subscribed has no effect, so the first call simply
            // adds it.
            EQChangedHandler -= handler;
            EQChangedHandler += handler;
        }

        /// <summary>
        /// The frequency and gain buttons are tested first. Any other sender is taken as a Q/S
        /// button, where btnQUp means a step up and anything else a step down.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            if (sender == btnFreqUp)
            {
                _eq.freq = lmEQData.CalcNextFreq(_eq.freq);
            }
            else if (sender == btnFreqDown)
            {
                _eq.freq = lmEQData.CalcPrevFreq(_eq.freq);
            }
            else if (sender == btnGainUp)
            {
                // Gain moves by index rather than by value; UpdateParam reads the displayed gain
                // back from _eq.gain.
                _eq.gainIndex = lmEQData.CalcNextGain(_eq.gainIndex);
            }
            else if (sender == btnGainDown)
            {
                _eq.gainIndex = lmEQData.CalcPrevGain(_eq.gainIndex);
            }
            else if (isShelf)
            {
                // S 没有 CalcNext/CalcPrev：按索引走一步，lmEQ 的 setter 限定范围
                _eq.SIndex = (short)(_eq.SIndex + (sender == btnQUp ? 1 : -1));
            }
            else
            {
                // Non-shelf types step the Q value itself through lmEQData's next/previous
                // helpers.
                _eq.QValue = (sender == btnQUp) ? lmEQData.CalcNextQValue(_eq.QValue) : lmEQData.CalcPrevQValue(_eq.QValue);
            }
            // This runs after the band has changed, so both the labels and the listeners see the
            // new value.
            OnEQChanged();
        }

        private void typeSelect_EQTypeChanged(object sender, EventArgs e)
        {
            OnEQChanged();
        }

        private void OnEQChanged()
        {
            // The labels are refreshed before the handler runs, so a handler that reads this
            // column sees the values that were just set.
            UpdateParam();
            if (EQChangedHandler != null)
            {
                EQChangedHandler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
