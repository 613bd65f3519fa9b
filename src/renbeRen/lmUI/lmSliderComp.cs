/*
 * Compressor sliders: each starts at 0 and runs up to a limit taken from Compressor, and the
 * threshold slider can be shifted to show real levels. Handler registration is the base's, under
 * compressor-page names.
 */
using System;
using lmCore;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 压缩器滑块（门限、启动、释放、比率）的共同部分
    /// </summary>
    public class lmSliderComp : lmSlider
    {
        protected lmSliderComp(int max) : base(0, max)
        {
        }

        public void RegisterEventHandler(EventHandler handler)
        {
            RegisterValueChanged(handler);
        }

        public void RemoveEventHandler(EventHandler handler)
        {
            RemoveValueChanged(handler);
        }
    }

    /// <summary>
    /// 门限电平：index 0..34 显示为 min..max 加单位
    /// </summary>
    public class lmSliderTL : lmSliderComp
    {
        private string _label = "";
        private int _min = 0;

        public lmSliderTL() : base(Compressor.MaxAL)
        {
        }

        public void SetLabel(string label)
        {
            // The text refreshes at once so the unit appears without moving the slider.
            _label = label;
            UpdateText();
        }

        /// <summary>
        /// The slider stays zero-based and ValueText adds _min back: with min -40 and max 0 the
        /// range is 0..40, and index 10 shows -30 plus the label.
        /// </summary>
        public void SetMinAndMax(int min, int max)
        {
            _min = min;
            SetRange(0, max - min);
        }

        protected override string ValueText(int index)
        {
            return (_min + index).ToString() + _label;
        }
    }

    /// <summary>
    /// 启动时间 0..15
    /// </summary>
    public class lmSliderAT : lmSliderComp
    {
        public lmSliderAT() : base(Compressor.MaxAT)
        {
        }
    }

    /// <summary>
    /// 释放时间 0..7
    /// </summary>
    public class lmSliderRT : lmSliderComp
    {
        public lmSliderRT() : base(Compressor.MaxRT)
        {
        }
    }

    /// <summary>
    /// 压缩比 0..40
    /// </summary>
    public class lmSliderRatio : lmSliderComp
    {
        public lmSliderRatio() : base(Compressor.MaxRATIO)
        {
        }
    }
}
