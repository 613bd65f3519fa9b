/*
 * Builds the device's value tables once, when the type is initialised, and derives their ranges
 * and largest indexes for subclasses. The frequency table is a 1/36-octave series rounded to three
 * significant digits. The filter table is that series with one extra entry in front. The gain, Q
 * and S tables are evenly stepped runs, and the Q table joins four runs with widening steps.
 */
using System;
using System.Collections.Generic;

namespace lmEQ
{
    /// <summary>
    /// 设备的取值表：中心频率、滤波器频率、增益、Q值和S值，以及它们的范围
    /// </summary>
    public class lmEQBaseData
    {
        #region 取值表
        /// <summary>
        /// 设备的频率表：1/36 倍频程，1000·2^((n−204)/36)，n = 0..362，保留 3 位有效数字
        /// </summary>
        protected static readonly float[] freqs = CalcFreqs();
        /// <summary>
        /// 滤波器的频率表：第一个值（低于 minFreq）表示高通关闭，最后一个值（不低于 maxFreq）表示低通关闭
        /// </summary>
        protected static readonly float[] filterFreqs = CalcFilterFreqs();
        protected const float GainSpacing = 0.5f;
        /// <summary>
        /// (12 − (−24)) / 0.5 gives 72 steps, so there are 73 gains, and index 48 is 0 dB.
        /// </summary>
        protected static readonly float[] gains = CalcSteps(-24f, 12f, GainSpacing);
        /// <summary>
        /// 前 24 个值（≤1.5）也是滤波器的 Q 值
        /// </summary>
        protected static readonly float[] QValues = Concat(CalcSteps(0.35f, 1.5f, 0.05f), CalcSteps(1.6f, 3f, 0.1f), CalcSteps(3.5f, 10f, 0.5f), CalcSteps(11f, 20f, 1f));
        /// <summary>
        /// 0.1 to 1 in 0.05 steps gives 19 values.
        /// </summary>
        protected static readonly float[] SValues = CalcSteps(0.1f, 1f, 0.05f);
        #endregion

        #region 范围
        /// <summary>
        /// These must stay below the tables: static initializers run in textual order, and moving
        /// them up would read null arrays.
        /// </summary>
        protected static readonly float minFreq = freqs[0];
        protected static readonly float maxFreq = freqs[freqs.Length - 1];
        protected static readonly short maxFreqIndex = (short)(freqs.Length - 1);
        protected static readonly float minFilterFreq = filterFreqs[0];
        protected static readonly float maxFilterFreq = filterFreqs[filterFreqs.Length - 1];
        protected static readonly short maxFilterFreqIndex = (short)(filterFreqs.Length - 1);
        protected static readonly float minGain = gains[0];
        protected static readonly float maxGain = gains[gains.Length - 1];
        protected static readonly short maxGainIndex = (short)(gains.Length - 1);
        protected static readonly float minQ = QValues[0];
        #endregion

        protected lmEQBaseData()
        {
        }

        private static float[] CalcFreqs()
        {
            var values = new float[363];
            for (int n = 0; n < values.Length; n++)
            {
                double f = 1000.0 * Math.Pow(2.0, (n - 204) / 36.0);
                // scale is the power of ten two below the leading digit, which keeps three
                // significant digits: n = 0 gives 19.686…, scale 0.1, stored as 19.7; n = 204
                // gives exactly 1000.
                double scale = Math.Pow(10.0, Math.Floor(Math.Log10(f)) - 2);
                values[n] = (float)(Math.Round(f / scale) * scale);
            }
            return values;
        }

        private static float[] CalcFilterFreqs()
        {
            var values = new List<float>();
            // 18 lies below the first computed frequency (19.7), so the filter table has 364
            // entries and its index 0 matches no band frequency.
            values.Add(18f);
            values.AddRange(freqs);
            return values.ToArray();
        }

        private static float[] CalcSteps(float first, float last, float step)
        {
            var values = new List<float>();
            // The step count is rounded, not truncated, so float error cannot drop the last value:
            // 0.35 to 1.5 by 0.05 is 23 steps, 24 values, and the four Q runs give 24 + 15 + 14 +
            // 10 = 63 values.
            int count = (int)Math.Round((last - first) / step);
            for (int i = 0; i <= count; i++)
            {
                // Each value is computed from first instead of being accumulated, then rounded to
                // two decimals, so 0.35 + 3·0.05 is stored as 0.5.
                values.Add((float)Math.Round(first + i * step, 2));
            }
            return values.ToArray();
        }

        private static float[] Concat(params float[][] parts)
        {
            var values = new List<float>();
            foreach (var part in parts)
            {
                values.AddRange(part);
            }
            return values.ToArray();
        }
    }
}
