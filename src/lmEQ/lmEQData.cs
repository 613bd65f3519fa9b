/*
 * Snaps EQ parameters (gain, centre and filter frequency, Q, S) to the nearest entries of tables
 * held in lmEQBaseData, steps them along those tables, and draws response curves for EQ points
 * into their line_points arrays. A curve is built in four steps. First a biquad is designed at the
 * fixed normalised frequency π/2. Its magnitude in dB is then sampled over a 1025-sample template
 * whose sample 512 is that design frequency, and the template's tails are reshaped. Finally the
 * template is copied so that sample 512 lands at the point's frequency on a log axis spanning the
 * frequencies array. All members are static.
 */
using System;
using System.Windows.Forms;

namespace lmEQ
{
    /// <summary>
    /// Biquad coefficients. In the curve methods' magnitude formula, a0..a2 form the denominator
    /// and b0..b2 the numerator; every field starts at zero.
    /// </summary>
    class EQCoeff
    {
        public float a0;
        public float a1;
        public float a2;
        public float b0;
        public float b1;
        public float b2;
    };

    public class lmEQData : lmEQBaseData
    {
        public const double PI = 3.141592653589793;
        /// <summary>
        /// Sets both the template resolution (slot width π/1024, centre sample 512) and the number
        /// of line_points each curve writes.
        /// </summary>
        public const int EQ_LINE_POINT_NUM = 1024;


        private static lmEQData _instance = new lmEQData();
        /// <summary>
        /// Defines the horizontal log axis. EQFreqRange is log10(23600) - log10(10) ≈ 3.373
        /// decades. The curve methods subtract 1.0, which is log10 of the first entry, so that
        /// constant must change if the first entry changes.
        /// </summary>
        public static float[] frequencies = {
                                                10,20,30,40,50,60,70,80,90,
                                                100,200,300,400,500,600,700,800,900,
                                                1000,2000,3000,4000,5000,6000,7000,8000,9000,
                                                10000,20000,22000,23600
                                            };

        /// <summary>
        /// 获取lmEQData类型的唯一实例
        /// </summary>
        /// <returns>lmEQData类型实例</returns>
        public static lmEQData GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        private lmEQData()
        {
        }

        #region 修正增益、中心频率、Q值和S值
        #region 为增益、中心频率、Q值和S值选择最近的有效值
        /// <summary>
        /// 计算给定值在数组中的索引。
        /// </summary>
        /// <param name="vals">要计算的数组</param>
        /// <param name="v">给定的数</param>
        public static int CalcIndex(float[] vals, float v)
        {
            // Returns the index of the entry nearest v in an ascending array; a value at or past
            // either end returns that end. An empty array throws IndexOutOfRangeException here.
            if(v <= vals[0])
            {
                return 0;
            }
            if(v >= vals[vals.Length - 1])
            {
                return vals.Length - 1;
            }
            // Finds the bracketing pair vals[i] <= v < vals[i+1]. An exact tie goes to the upper
            // entry: with vals {1, 2, 4} and v = 3, 3-2 = 1 is not less than 4-3 = 1, so the
            // result is index 2.
            for(int i = 0; i < vals.Length - 1; ++i)
            {
                if(v >= vals[i] && v < vals[i + 1])
                {
                    if(v - vals[i] < vals[i + 1] - v)
                    {
                        return i;
                    }
                    else
                    {
                        return i + 1;
                    }
                }
            }
            // Reached only when no pair brackets v, for example NaN, which fails every comparison
            // above.
            return vals.Length - 1;
        }

        /// <summary>
        /// 计算当前增益的下一步值。
        /// </summary>
        /// <param name="gainIndex">当前增益</param>
        /// <returns>下一步的值</returns>
        public static short CalcNextGain(short gainIndex)
        {

            // gainIndex is a position in the gain table, not dB. It moves up one step, and any
            // index at or above maxGainIndex returns maxGainIndex.
            if(gainIndex >= lmEQBaseData.maxGainIndex)
            {
                return maxGainIndex;
            }
            else
            {
                return (short)(gainIndex + 1);
            }
        }

        /// <summary>
        /// 计算当前增益的上一步值。
        /// </summary>
        /// <param name="gainIndex">当前增益</param>
        /// <returns>上一步的值</returns>
        public static short CalcPrevGain(short gainIndex)
        {
            // Moves down one step and stops at 0; negative input also returns 0.
            if(gainIndex <= 0)
            {
                return 0;
            }
            else
            {
                return (short)(gainIndex - 1);
            }
        }

        /// <summary>
        /// 计算当前中心频率的下一步值。
        /// </summary>
        public static float CalcNextFreq(float freq)
        {
            // The input is first snapped to its nearest table entry, so an off-table value steps
            // from that entry. For example, with entries 100, 200 and 300, the value 190 snaps to
            // 200 and 300 is returned.
            int index = CalcIndex(eq_frequencies, freq);
            if(index < eq_frequencies.Length - 1)
            {
                return eq_frequencies[index + 1];
            }
            // At the last table entry the result is maxFreq rather than a table value.
            return maxFreq;
        }

        /// <summary>
        /// 计算当前中心频率的上一步值。
        /// </summary>
        public static float CalcPrevFreq(float freq)
        {
            // Mirrors CalcNextFreq: snap to the nearest entry, then take the previous one. At
            // index 0 the result is minFreq.
            int index = CalcIndex(eq_frequencies, freq);
            if(index > 0)
            {
                return eq_frequencies[index - 1];
            }
            return minFreq;
        }

        /// <summary>
        /// 计算当前Q值的下一步值
        /// </summary>
        public static float CalcNextQValue(float q)
        {
            // Same snap-then-step as CalcNextFreq over the Q table; at the top it returns the last
            // Q entry.
            int index = CalcIndex(eq_QValues, q);
            if(index < eq_QValues.Length - 1)
            {
                return eq_QValues[index + 1];
            }
            return eq_QValues[eq_QValues.Length - 1];
        }

        /// <summary>
        /// 计算当前Q值的上一步值
        /// </summary>
        public static float CalcPrevQValue(float q)
        {
            int index = CalcIndex(eq_QValues, q);
            if(index > 0)
            {
                return eq_QValues[index - 1];
            }
            // At index 0 this returns minQ rather than the first table entry.
            return minQ;
        }

        /// <summary>
        /// 取增益的有效值。
        /// </summary>
        /// <param name="g">当前增益。</param>
        /// <returns>有效的增益值</returns>
        public static float ConstrainGain(float g)
        {
            // Rounds to one decimal with halves going away from zero (2.25 becomes 2.3), then
            // snaps to the nearest gain entry. No separate range check is needed because
            // GetValidValues pins out-of-table values to the table ends.
            g = (float)Math.Round(g, 1, MidpointRounding.AwayFromZero);
            return GetValidValues(eq_gains, g);
        }

        /// <summary>
        /// 取中心频率的有效值。
        /// </summary>
        /// <param name="f">当前中心频率。</param>
        /// <returns>有效的中心频率值</returns>
        public static float ConstrainFreq(float f)
        {
            // Out-of-range values return the limit directly, without rounding or snapping. The
            // tests are strict, so minFreq itself goes on to rounding and snapping.
            if(f < minFreq)
            {
                return minFreq;
            }
            else if(f > maxFreq)
            {
                return maxFreq;
            }
            f = (float)Math.Round(f, 1, MidpointRounding.AwayFromZero);
            return GetValidValues(eq_frequencies, f);
        }

        /// <summary>
        /// 取滤波器频率的有效值。
        /// </summary>
        /// <param name="f">当前滤波器频率。</param>
        /// <returns>有效的滤波器频率值</returns>
        public static float ConstrainFilterFreq(float f)
        {
            // Same pattern as ConstrainFreq, using the filter limits and the filter_freqs table.
            if(f < minFilterFreq)
            {
                return minFilterFreq;
            }
            else if(f > maxFilterFreq)
            {
                return maxFilterFreq;
            }
            f = (float)Math.Round(f, 1, MidpointRounding.AwayFromZero);
            return GetValidValues(filter_freqs, f);
        }

        /// <summary>
        /// 计算中心频率在中心频率数组中的索引值
        /// </summary>
        /// <param name="freq">中心频率值</param>
        /// <returns>索引值</returns>
        public static short CalcFreqIndex(float freq)
        {
            // Outside the limits the result is 0 or maxFreqIndex without any table lookup. Inside
            // them, the rounded value is matched to its nearest index, with ties going up.
            if(freq < minFreq)
            {
                return 0;
            }
            else if(freq > maxFreq)
            {
                return maxFreqIndex;
            }
            freq = (float)Math.Round(freq, 1, MidpointRounding.AwayFromZero);
            return GetValueIndex(eq_frequencies, freq);
        }

        /// <summary>
        /// 计算滤波器中心频率在中心频率数组中的索引值
        /// </summary>
        /// <param name="freq">滤波器中心频率值</param>
        /// <returns>索引值</returns>
        public static short CalcFilterFreqIndex(float freq)
        {
            // Filter counterpart of CalcFreqIndex, using minFilterFreq, maxFilterFreq and
            // filter_freqs.
            if(freq < minFilterFreq)
            {
                return 0;
            }
            else if(freq > maxFilterFreq)
            {
                return maxFilterFreqIndex;
            }
            freq = (float)Math.Round(freq, 1, MidpointRounding.AwayFromZero);
            return GetValueIndex(filter_freqs, freq);
        }

        /// <summary>
        /// 计算增益在增益数组中的索引值
        /// </summary>
        /// <param name="gain">增益值</param>
        /// <returns>索引值</returns>
        public static short CalcGainIndex(float gain)
        {
            // Maps a dB gain to a gain-table index; values outside minGain..maxGain give 0 or
            // maxGainIndex.
            if(gain < minGain)
            {
                return 0;
            }
            else if(gain > maxGain)
            {
                return maxGainIndex;
            }
            gain = (float)Math.Round(gain, 1, MidpointRounding.AwayFromZero);
            return GetValueIndex(eq_gains, gain);
        }

        /// <summary>
        /// 取Q值的有效值
        /// </summary>
        /// <param name="q">当前Q值</param>
        /// <returns>有效的Q值</returns>
        public static float ConstrainQValue(float q)
        {
            // Q is rounded to two decimals, not one as for gain and frequency, before snapping to
            // eq_QValues.
            q = (float)Math.Round(q, 2, MidpointRounding.AwayFromZero);
            return GetValidValues(eq_QValues, q);
        }

        /// <summary>
        /// 取S值的有效值。
        /// </summary>
        /// <param name="s">当前的S值</param>
        /// <returns>有效的S值</returns>
        public static float ConstrainSValue(float s)
        {
            // S values also round to two decimals before snapping to eq_SValues.
            s = (float)Math.Round(s, 2, MidpointRounding.AwayFromZero);
            return GetValidValues(eq_SValues, s);
        }

        /// <summary>
        /// 计算当前值在数组中最接近的有效值。
        /// </summary>
        /// <param name="vals">数组。</param>
        /// <param name="currVal">当前值。</param>
        /// <returns>最接近的有效值</returns>
        public static float GetValidValues(float[] vals, float currVal)
        {
            // Value counterpart of CalcIndex, with the same end clamping and upward tie rule, but
            // it returns the table entry. For example, table {0.5, 1.0} with 0.75 returns 1.0.
            if(currVal <= vals[0])
            {
                return vals[0];
            }
            if(currVal >= vals[vals.Length - 1])
            {
                return vals[vals.Length - 1];
            }
            for(int i = 0; i < vals.Length - 1; ++i)
            {
                if(currVal >= vals[i] && currVal < vals[i + 1])
                {
                    float vLow = currVal - vals[i];
                    float vUp = vals[i + 1] - currVal;
                    if(vLow < vUp)
                    {
                        return vals[i];
                    }
                    else
                    {
                        return vals[i + 1];
                    }
                }
            }
            // Reached only when no pair brackets the value, for example NaN.
            return vals[vals.Length - 1];
        }

        /// <summary>
        /// 计算当前值在数组中最接近的有效值的索引值。
        /// </summary>
        /// <param name="vals">数组。</param>
        /// <param name="currVal">当前值。</param>
        /// <returns>最接近的有效值</returns>
        public static short GetValueIndex(float[] vals, float currVal)
        {
            // Index counterpart of GetValidValues; it returns a short, the type the Calc*Index
            // methods pass on.
            if(currVal <= vals[0])
            {
                return 0;
            }
            if(currVal >= vals[vals.Length - 1])
            {
                return (short)(vals.Length - 1);
            }
            for(short i = 0; i < (short)(vals.Length - 1); ++i)
            {
                if(currVal >= vals[i] && currVal < vals[i + 1])
                {
                    float vLow = currVal - vals[i];
                    float vUp = vals[i + 1] - currVal;
                    if(vLow < vUp)
                    {
                        return i;
                    }
                    else
                    {
                        return (short)(i + 1);
                    }
                }
            }
            return (short)(vals.Length - 1);
        }
        #endregion

        #region 计算滤波器的曲线
        /// <summary>
        /// Draws a lowpass or highpass curve for a filter point. The point must be an lmFPoint:
        /// otherwise the as cast yields null and the first use of fpt throws. fpt.mode fixes Q for
        /// the Bessel, Butterworth and LinkRiley modes. It also sets how strongly the template is
        /// compressed and how its tails become straight lines.
        /// </summary>
        public static void CalcFilterCurve(lmPointBase point)
        {
            lmFPoint fpt = point as lmFPoint;

            int x = 0;
            int pt_num = 0, start_index = 0;

            lmEQType eq_type = fpt.EQ.type;
            // Samples 0..1024 are written; the four spare slots stay zero.
            float[] eq_points = new float[(EQ_LINE_POINT_NUM + 4)];

            // Unlike CalcEQCurve, this test excludes maxFreq itself, so a filter set to maxFreq
            // gets cleared points.
            if(fpt.EQ.freq < lmEQBaseData.minFreq || fpt.EQ.freq >= lmEQBaseData.maxFreq)
            {
                fpt.ClearPoints();
                return;
            }

            // The USER modes keep the point's own Q; the three named 24 dB modes replace it with a
            // fixed value.
            float q = fpt.EQ.QValue;
            lmCore.lmFMode filterMode = fpt.mode;
            switch(filterMode)
            {
                case lmCore.lmFMode.Bessel24dB:
                    q = 0.71f; break;
                case lmCore.lmFMode.Butterworth24dB:
                    q = 0.71f; break;
                case lmCore.lmFMode.LinkRiley24dB:
                    q = 0.50f; break;
                default:
                    break;
            }

            // Only Lowpass and Highpass get coefficients. Any other type leaves them all zero, and
            // the sampling loop below is skipped, so the template stays at zero.
            EQCoeff eq = new EQCoeff();
            switch(eq_type)
            {
                case lmEQType.Lowpass:
                    getLowpassEqCoeff(eq, fpt.EQ.freq, q);
                    break;
                case lmEQType.Highpass:
                    getHighpassEqCoeff(eq, fpt.EQ.freq, q);
                    break;
                default:
                    break;
            }

            double a0 = eq.a0;
            double a1 = eq.a1;
            double a2 = eq.a2;
            double b0 = eq.b0;
            double b1 = eq.b1;
            double b2 = eq.b2;
            // These terms come from the squared magnitudes of numerator and denominator. With a =
            // 4·sin²(w/2), |B|² = h4 + a(b0·b2·a - h3), and |A|² is the same with a and g terms.
            // The db computed below is therefore 20·log10 of the filter's magnitude at w.
            double g4 = (a0 + a1 + a2) * (a0 + a1 + a2);
            double h4 = (b0 + b1 + b2) * (b0 + b1 + b2);
            double g3 = a1 * (a0 + a2) + 4.0 * a0 * a2;
            double h3 = b1 * (b0 + b2) + 4.0 * b0 * b2;
            // One slot is π/1024, so on an unwarped axis sample 512 is w = π/2, the frequency the
            // coefficient functions design for.
            double f_slot_length = Math.PI / EQ_LINE_POINT_NUM;
            // index is the template centre. index2 sets how many samples on each side are held at
            // the edge before the warped band starts; a larger index2 gives a narrower curve.
            int index = 512;
            double index2 = 256.0;
            // endGain is the dB level at which modes other than Butterworth and LinkRiley start
            // their straight tail.
            float endGain = -12;

            switch(filterMode)
            {
                case lmCore.lmFMode.Bessel24dB:
                    index2 = 320; endGain = -15.0f; break;
                case lmCore.lmFMode.Butterworth24dB:
                    index2 = 403.0; break;
                case lmCore.lmFMode.LinkRiley24dB:
                    index2 = 395; endGain = -12.0f; break;
                case lmCore.lmFMode.USER12dB:
                    index2 = 295;
                    // USER12dB derives endGain from Q as a quadratic; at q = 1 it is about -5.47
                    // dB.
                    endGain = -4.398275f * q * q + 20.365955f * q - 21.442657f;
                    break;
                case lmCore.lmFMode.USER24dB:
                    index2 = 295;
                    // For USER24dB the quadratic gives about -6.83 dB at q = 1.
                    endGain = -0.30374825f * q * q + 8.372517f * q - 14.897607f;
                    break;
                default:
                    break;
            }
            if(eq_type == lmEQType.Lowpass || eq_type == lmEQType.Highpass)
            {
                for(x = 0; x <= EQ_LINE_POINT_NUM; x++)
                {
                    double index1 = x;
                    double w;
                    // Warps the left half. Samples up to index2 sit at one slot, and samples
                    // index2..512 spread w from 0 to π/2. For Butterworth (index2 403), sample 404
                    // maps to about 4.7 slots and sample 512 to 512 slots.
                    if(x <= 512)
                    {
                        if(index1 <= index2)
                        {
                            w = 1.0 * f_slot_length;
                        }
                        else
                        {
                            w = (index1 - index2) / (index - index2) * index * f_slot_length;
                        }
                    }
                    else
                    {
                        // The right half mirrors this. Samples from 1024 - index2 onward sit at
                        // 1023 slots, and the samples before them spread toward that value. For
                        // Butterworth, sample 513 maps to about 516.7 slots and sample 620 to
                        // about 1019 slots.
                        if(index1 >= EQ_LINE_POINT_NUM - index2)
                        {
                            w = (EQ_LINE_POINT_NUM - 1) * f_slot_length;
                        }
                        else
                        {
                            w = ((index1 - index) / (index - index2) * index + index) * f_slot_length;
                        }
                    }

                    double a = 2.0 * Math.Sin(w / 2.0);
                    a *= a;
                    //计算频响曲线
                    double db = 10.0 * Math.Log10(h4 + a * (b0 * b2 * a - h3)) - 10.0 * Math.Log10(g4 + a * (a0 * a2 * a - g3));
                    eq_points[x] = (float)(db - fpt.EQ.gain);
                }
            }

            int start_line_index = 0;
            float gain_change = 0.0f;

            // Butterworth and LinkRiley replace a tail with a straight line that passes through 0
            // dB at sample 512 and meets the curve. The other modes instead continue the slope
            // found where the curve first drops below endGain.
            if(filterMode == lmCore.lmFMode.Butterworth24dB || filterMode == lmCore.lmFMode.LinkRiley24dB)
            {
                if(eq_type == lmEQType.Highpass)
                {
                    // right1 is the slope of the line from (512, 0 dB) to sample x1, and left1 is
                    // the curve's own slope to the right of x1. The scan stops where the curve
                    // falls below that line's slope while the previous sample did not. The loop
                    // bounds keep x1 - 512 nonzero and x1 - 1 in range.
                    for(int x1 = 511; x1 > 1; x1--)
                    {
                        float left1 = eq_points[x1 + 1] - eq_points[x1];
                        float right1 = eq_points[x1] / (x1 - 512);
                        float left2 = eq_points[x1] - eq_points[x1 - 1];
                        float right2 = eq_points[x1 - 1] / (x1 - 1 - 512);
                        if(left1 < right1 && left2 > right2)
                        {
                            start_line_index = x1;
                            gain_change = right1;
                            break;
                        }
                    }
                    // If no meeting point is found, start_line_index stays 0, the curve is left as
                    // computed, and gain_change stays 0 for the placement step below.
                    if(start_line_index > 0)
                    {
                        for(int x1 = start_line_index; x1 >= 0; --x1)
                        {
                            // From the meeting point down to sample 0, each sample becomes
                            // gain_change·(x1 - 512), which extends the line through (512, 0).
                            eq_points[x1] = -gain_change * (512 - x1);
                        }
                    }
                }
                else
                {
                    // Lowpass scans 513..1022, so x1 - 512 is at least 1 and x1 + 1 stays within
                    // the filled range 0..1024.
                    for(int x1 = 513; x1 < 1023; x1++)
                    {
                        float left1 = eq_points[x1] - eq_points[x1 - 1];
                        float right1 = eq_points[x1] / (x1 - 512);
                        float left2 = eq_points[x1 + 1] - eq_points[x1];
                        float right2 = eq_points[x1 + 1] / (x1 + 1 - 512);
                        if(left1 > right1 && left2 < right2)
                        {
                            start_line_index = x1;
                            gain_change = right1;
                            break;
                        }
                    }
                    if(start_line_index > 0)
                    {
                        for(int x1 = start_line_index; x1 <= EQ_LINE_POINT_NUM; ++x1)
                        {
                            // From the meeting point to sample 1024 the line continues.
                            // gain_change is negative on this side, so the tail falls.
                            eq_points[x1] = -gain_change * (512 - x1);
                        }
                    }
                }
            }
            else
            {
                // In the other modes, highpass scans from the centre downward for the first sample
                // below endGain.
                if(eq_type == lmEQType.Highpass)
                {
                    start_line_index = 0;
                    for(int x1 = 512; x1 > 0; --x1)
                    {
                        if(eq_points[x1] < endGain)
                        {
                            start_line_index = x1;
                            break;
                        }
                    }
                    if(start_line_index > 0)
                    {
                        // gain_change is the curve's slope just right of the found sample, and the
                        // samples to its left continue that line. For example, samples 300 at
                        // -12.5 dB and 301 at -11.9 dB give 0.6 dB per sample, so sample 290
                        // becomes -18.5 dB.
                        gain_change = eq_points[start_line_index + 1] - eq_points[start_line_index];
                        for(int x1 = start_line_index - 1; x1 >= 0; --x1)
                        {
                            eq_points[x1] = eq_points[start_line_index] - gain_change * (start_line_index - x1);
                        }
                    }
                }
                else
                {
                    start_line_index = 0;
                    // Lowpass scans upward from the centre for the first sample below endGain.
                    for(int x1 = 512; x1 < EQ_LINE_POINT_NUM; ++x1)
                    {
                        if(eq_points[x1] < endGain)
                        {
                            start_line_index = x1;
                            break;
                        }
                    }
                    if(start_line_index != 0)
                    {
                        // gain_change is the slope into the found sample from its left, and every
                        // later sample continues that slope.
                        gain_change = eq_points[start_line_index] - eq_points[start_line_index - 1];
                        for(int x1 = start_line_index + 1; x1 <= EQ_LINE_POINT_NUM; ++x1)
                        {
                            eq_points[x1] = eq_points[start_line_index] - gain_change * (start_line_index - x1);
                        }
                    }
                }
            }

            // Doubling every dB value squares the magnitude, as two identical sections in series
            // would. gain_change is doubled too, so the extended tails below match.
            if(filterMode == lmCore.lmFMode.USER24dB)
            {
                gain_change *= 2;
                for(int x1 = 0; x1 < eq_points.Length; ++x1)
                {
                    eq_points[x1] *= 2;
                }
            }

            // Gives the fraction of the log axis at which the point's frequency lies. For example,
            // 1000 Hz gives (3 - 1)/3.373 ≈ 0.593, so pt_num is 607.
            float newfreq_p = (float)((Math.Log10(fpt.EQ.freq) - 1.0) / EQFreqRange);
            pt_num = (int)(newfreq_p * EQ_LINE_POINT_NUM);
            start_index = 512;
            // Copies the template leftward from its centre so that sample 512 lands at pt_num.
            // Past template sample 0, highpass keeps descending by gain_change per step, while
            // lowpass holds sample 0's value.
            for(x = pt_num; x >= 0; --x)
            {
                if(start_index >= 0)
                {
                    fpt.line_points[x] = eq_points[start_index--];
                }
                else if(eq_type == lmEQType.Highpass)
                {
                    fpt.line_points[x] = eq_points[0] - gain_change * (pt_num - 512 - x);
                }
                else
                {
                    fpt.line_points[x] = eq_points[0];
                }
            }
            start_index = 512;
            // Copies rightward from the centre through template sample 1024; position pt_num is
            // written again with the same sample 512. Past that, lowpass continues with slope
            // gain_change, while highpass holds sample 1023.
            for(x = pt_num; x < EQ_LINE_POINT_NUM; ++x)
            {
                if(start_index <= EQ_LINE_POINT_NUM)
                {
                    fpt.line_points[x] = eq_points[start_index++];
                }
                else if(eq_type == lmEQType.Lowpass)
                {
                    fpt.line_points[x] = eq_points[EQ_LINE_POINT_NUM] + gain_change * (x - (EQ_LINE_POINT_NUM + pt_num - 512));
                }
                else
                {
                    fpt.line_points[x] = eq_points[EQ_LINE_POINT_NUM - 1];

                }
            }
        }
        #endregion

        #region 计算参量的曲线
        /// <summary>
        /// 计算频率响应曲线。
        /// </summary>
        /// <param name="eq_pt">参量点。</param>
        public static void CalcEQCurve(lmPointBase eq_pt)
        {
            // Draws a peaking or shelf curve. Coefficient design and placement follow
            // CalcFilterCurve, but there is no tail straightening. Lowpass and Highpass get no
            // coefficients here, and the right-hand copy stops before template sample 1024.
            int x = 0;
            int pt_num = 0, start_index = 0;

            lmEQType eq_type = eq_pt.EQ.type;
            float[] eq_points = new float[EQ_LINE_POINT_NUM + 4];
            // Clears the points and returns when the frequency is outside minFreq..maxFreq (both
            // ends inclusive) or isPass is set.
            if(eq_pt.EQ.freq < lmEQBaseData.minFreq || eq_pt.EQ.freq > lmEQBaseData.maxFreq || eq_pt.isPass)
            {
                eq_pt.ClearPoints();
                return;
            }

            EQCoeff eq = new EQCoeff();
            // Peaking uses the Q value; the shelves use the S value.
            switch(eq_type)
            {
                case lmEQType.Peaking:
                    getPeakingEqCoeff(eq, eq_pt.EQ.freq,
                        eq_pt.EQ.gain, eq_pt.EQ.QValue);
                    break;
                case lmEQType.LowShelf:
                    getLowShelfEqCoeff(eq, eq_pt.EQ.freq,
                        eq_pt.EQ.gain, eq_pt.EQ.SValue);
                    break;
                case lmEQType.HighShelf:
                    getHighShelfEqCoeff(eq, eq_pt.EQ.freq,
                        eq_pt.EQ.gain, eq_pt.EQ.SValue);
                    break;
                case lmEQType.Lowpass:
                    break;
                case lmEQType.Highpass:
                    break;
                default:
                    break;
            }
            double a0 = eq.a0;
            double a1 = eq.a1;
            double a2 = eq.a2;
            double b0 = eq.b0;
            double b1 = eq.b1;
            double b2 = eq.b2;

            double g4 = (a0 + a1 + a2) * (a0 + a1 + a2);
            double h4 = (b0 + b1 + b2) * (b0 + b1 + b2);
            double g3 = a1 * (a0 + a2) + 4.0 * a0 * a2;
            double h3 = b1 * (b0 + b2) + 4.0 * b0 * b2;
            double f_slot_length = Math.PI / EQ_LINE_POINT_NUM;
            double index;

            // Peaking samples w = x·π/1024 without warping and keeps its gain, so sample 512 shows
            // the full boost or cut.
            if(eq_type == lmEQType.Peaking)
            {
                for(x = 0; x <= EQ_LINE_POINT_NUM; x++)
                {
                    double omega = x * f_slot_length;
                    double a = 2.0 * Math.Sin(omega / 2.0);
                    a *= a;

                    //计算频响曲线
                    double db = 10.0 * Math.Log10(h4 + a * (b0 * b2 * a - h3)) - 10.0 * Math.Log10(g4 + a * (a0 * a2 * a - g3));
                    eq_points[x] = (float)(db);
                }
            }
            else if(eq_type == lmEQType.LowShelf || eq_type == lmEQType.HighShelf)
            {
                // Shelves warp the axis around a 320-sample zone on each side. Sample 416 maps to
                // (96/192)·512 = 256 slots, which is w = π/4. The tests here are strict, so sample
                // 320 itself already warps to w = 0.
                float index2 = 320;
                for(x = 0; x <= EQ_LINE_POINT_NUM; x++)
                {
                    index = x;
                    double omega;
                    if(x <= 512)
                    {
                        if(index < index2)
                        {
                            omega = 1.0 * f_slot_length;
                        }
                        else
                        {
                            omega = (index - index2) / (512 - index2) * 512 * f_slot_length;
                        }
                    }
                    else
                    {
                        if(index > EQ_LINE_POINT_NUM - index2)
                        {
                            omega = 1023 * f_slot_length;
                        }
                        else
                        {
                            omega = ((index - 512) / (512 - index2) * 512 + 512) * f_slot_length;
                        }
                    }

                    double a = 2.0 * Math.Sin(omega / 2.0);
                    a *= a;

                    //计算频响曲线
                    double db = 10.0 * Math.Log10(h4 + a * (b0 * b2 * a - h3)) - 10.0 * Math.Log10(g4 + a * (a0 * a2 * a - g3));
                    // Subtracting the gain cancels the factor B = 10^(gain/20) in the shelf
                    // numerators, which adds exactly gain dB; what remains is the shape given by
                    // the A terms.
                    eq_points[x] = (float)(db - eq_pt.EQ.gain);
                }
            }
            else if(eq_type == lmEQType.Lowpass || eq_type == lmEQType.Highpass)
            {
                // Uses a 280-sample zone on each side, with the same warping rules as
                // CalcFilterCurve.
                float flIndex = 280;
                for(x = 0; x <= EQ_LINE_POINT_NUM; x++)
                {
                    double flIndex1 = x;
                    double w;
                    if(x <= 512)
                    {
                        if(flIndex1 <= flIndex)
                        {
                            w = 1.0 * f_slot_length;
                        }
                        else
                        {
                            w = (flIndex1 - flIndex) / (512 - flIndex) * 512 * f_slot_length;
                        }
                    }
                    else
                    {
                        if(flIndex1 >= EQ_LINE_POINT_NUM - flIndex)
                        {
                            w = 1023 * f_slot_length;
                        }
                        else
                        {
                            w = ((flIndex1 - 512) / (512 - flIndex) * 512 + 512) * f_slot_length;
                        }
                    }

                    double a = 2.0 * Math.Sin(w / 2.0);
                    a *= a;

                    //计算频响曲线
                    double db = 10.0 * Math.Log10(h4 + a * (b0 * b2 * a - h3)) - 10.0 * Math.Log10(g4 + a * (a0 * a2 * a - g3));
                    eq_points[x] = (float)(db - eq_pt.EQ.gain);
                }
            }

            // Same log-axis placement as CalcFilterCurve.
            float newfreq_p = (float)((Math.Log10(eq_pt.EQ.freq) - 1.0) / EQFreqRange);
            pt_num = (int)(newfreq_p * EQ_LINE_POINT_NUM);
            start_index = 512;
            for(x = pt_num; x >= 0; --x)
            {
                if(start_index >= 0)
                {
                    eq_pt.line_points[x] = eq_points[start_index--];
                }
                else
                {
                    eq_pt.line_points[x] = eq_points[0];
                }
            }
            start_index = 512;
            for(x = pt_num; x < EQ_LINE_POINT_NUM; ++x)
            {
                // The right copy uses template samples 512..1023 and then repeats sample 1023; the
                // left copy repeats sample 0 once it runs past the template's start.
                if(start_index < EQ_LINE_POINT_NUM)
                {
                    eq_pt.line_points[x] = eq_points[start_index++];
                }
                else
                {
                    eq_pt.line_points[x] = eq_points[EQ_LINE_POINT_NUM - 1];
                }
            }
        }

        /// <summary>
        /// 计算Peaking类型公式的滤波器系数。
        /// </summary>
        /// <param name="eqc">EQ系数对象。</param>
        /// <param name="freq">center frequency.</param>
        /// <param name="gain" >gain in dB.</param>
        /// <param name="q">Q value, typically 1.0</param>
        private static void getPeakingEqCoeff(EQCoeff eqc, float freq, float gain, float q)
        {
            // Dividing by 0.35714287 multiplies Q by about 2.8. That shrinks alpha = sin(w)/(2q)
            // and so narrows the peak.
            q /= 0.35714287f; //必须这样缩小，否则调整参量时影响太大。
            // Every coefficient function designs at w = π/2, whatever freq is, so the shape is the
            // same for any frequency and only its placement on the axis moves. cos(π/2) evaluates
            // to about 6e-17 here, so a1 and b1 are effectively 0.
            double fs = 0.5 * PI;
            double sn = Math.Sin(fs);
            double cs = Math.Cos(fs);
            // A = 10^(gain/40) is the square root of the linear gain, so the response at w = π/2
            // is A² = 10^(gain/20), exactly gain dB. For example, 6 dB gives A ≈ 1.413.
            double a = Math.Pow(10.0, gain / 40.0f);
            double alpha = sn / (2.0 * q);

            eqc.a0 = (float)(1.0 + alpha / a);
            eqc.a1 = (float)(-2.0 * Math.Cos(fs));
            eqc.a2 = (float)(1.0 - alpha / a);
            eqc.b0 = (float)(1.0 + alpha * a);
            eqc.b1 = (float)(-2.0 * Math.Cos(fs));
            eqc.b2 = (float)(1.0 - alpha * a);

        }

        /// <summary>
        /// 计算Low Shelf类型公式的滤波器系数。
        /// </summary>
        /// <param name="eqc">EQ系数对象。</param>
        /// <param name="freq">center frequency。</param>
        /// <param name="gain">gain in dB。</param>
        /// <param name="s">shelf slope (float, typically 1).</param>
        private static void getLowShelfEqCoeff(EQCoeff eqc, float freq, float gain, float s)
        {
            double q = s;
            double fs = 0.5 * PI;

            double A = Math.Pow(10.0, gain / 40.0);
            double alpha = 0.0;
            // For large S with gain far from 0 this radicand can be zero or negative. alpha then
            // stays 0, so Math.Sqrt never receives a negative value, which would return NaN. h is
            // sin(w)/2 times the root.
            if((A + 1.0 / A) * (1.0 / q - 1.0) + 2.0 > 0.0)
                alpha = Math.Sqrt((A + 1.0 / A) * (1.0 / q - 1.0) + 2.0);
            double h = Math.Sin(fs) / 2.0 * alpha;
            // B = 10^(gain/20) scales all three numerator terms, raising the curve by exactly gain
            // dB; CalcEQCurve subtracts gain again afterward.
            double B = Math.Pow(10.0, gain / 20.0);

            // Low-shelf form: the denominator uses + (A - 1)·cos and the numerator - (A - 1)·cos.
            eqc.a0 = (float)(A + 1.0 + (A - 1.0) * Math.Cos(fs) + 2.0 * Math.Sqrt(A) * h);
            eqc.a1 = (float)(-2.0 * ((A - 1.0) + (A + 1.0) * Math.Cos(fs)));
            eqc.a2 = (float)(A + 1.0 + (A - 1.0) * Math.Cos(fs) - 2.0 * Math.Sqrt(A) * h);
            eqc.b0 = (float)(A * ((A + 1.0) - (A - 1.0) * Math.Cos(fs) + 2.0 * Math.Sqrt(A) * h) * B);
            eqc.b1 = (float)(2.0 * A * ((A - 1.0) - (A + 1.0) * Math.Cos(fs)) * B);
            eqc.b2 = (float)(A * ((A + 1.0) - (A - 1.0) * Math.Cos(fs) - 2.0 * Math.Sqrt(A) * h) * B);
        }

        /// <summary>
        /// 计算High Shelf类型公式的滤波器系数。
        /// </summary>
        /// <param name="eqc">EQ系数对象。</param>
        /// <param name="freq">center frequency。</param>
        /// <param name="gain">gain in dB。</param>
        /// <param name="s">shelf slope (float, typically 1).</param>
        private static void getHighShelfEqCoeff(EQCoeff eqc, float freq, float gain, float s)
        {
            double q = s;
            double fs = 0.5 * PI;

            double A = Math.Pow(10.0, gain / 40.0);
            double alpha = 0.0;
            if((A + 1.0 / A) * (1.0 / q - 1.0) + 2.0 > 0.0)
                alpha = Math.Sqrt((A + 1.0 / A) * (1.0 / q - 1.0) + 2.0);
            double h = Math.Sin(fs) / 2.0 * alpha;
            double B = Math.Pow(10.0, gain / 20.0);

            // High-shelf form, with the low shelf's cosine signs swapped. With cos(π/2) ≈ 0, the
            // two shelves differ mainly in the signs of a1 and b1.
            eqc.a0 = (float)(A + 1.0 - (A - 1.0) * Math.Cos(fs) + 2.0 * Math.Sqrt(A) * h);
            eqc.a1 = (float)(2.0 * ((A - 1.0) - (A + 1.0) * Math.Cos(fs)));
            eqc.a2 = (float)(A + 1.0 - (A - 1.0) * Math.Cos(fs) - 2.0 * Math.Sqrt(A) * h);
            eqc.b0 = (float)(A * ((A + 1.0) + (A - 1.0) * Math.Cos(fs) + 2.0 * Math.Sqrt(A) * h) * B);
            eqc.b1 = (float)(-2.0 * A * ((A - 1.0) + (A + 1.0) * Math.Cos(fs)) * B);
            eqc.b2 = (float)(A * ((A + 1.0) + (A - 1.0) * Math.Cos(fs) - 2.0 * Math.Sqrt(A) * h) * B);
        }

        /// <summary>
        /// 计算Lowpass类型公式的滤波器系数。
        /// </summary>
        /// <param name="eqc">EQ系数对象。</param>
        /// <param name="freq">center frequency。</param>
        /// <param name="q">q value of Butterworth。</param>
        private static void getLowpassEqCoeff(EQCoeff eqc, float freq, float q)
        {
            // Lowpass biquad with numerator scale B = 1. With the Q values 0.71 and 0.50 set in
            // CalcFilterCurve, alpha is about 0.704 and 1.0.
            double fs = 0.5 * PI;
            double alpha = Math.Sin(fs) / (2.0 * q);
            double B = 1.0;

            eqc.a0 = (float)(1.0 + alpha);
            eqc.a1 = (float)(-2.0 * Math.Cos(fs));
            eqc.a2 = (float)(1.0 - alpha);
            // b0 = b2 ≈ 0.5 and b1 ≈ 1, giving unit gain at w = 0 and zero gain at w = π.
            eqc.b0 = (float)((1.0 - Math.Cos(fs)) * B / 2.0);
            eqc.b1 = (float)((1.0 - Math.Cos(fs)) * B);
            eqc.b2 = (float)((1.0 - Math.Cos(fs)) * B / 2.0);
        }

        /// <summary>
        /// 计算Highpass类型公式的滤波器系数。
        /// </summary>
        /// <param name="eqc">EQ系数对象。</param>
        /// <param name="freq">center frequency。</param>
        /// <param name="q">q value of Butterworth。</param>
        private static void getHighpassEqCoeff(EQCoeff eqc, float freq, float q)
        {
            double fs = 0.5 * PI;
            double alpha = Math.Sin(fs) / (2.0 * q);
            double B = 1.0;

            eqc.a0 = (float)(1.0 + alpha);
            eqc.a1 = (float)(-2.0 * Math.Cos(fs));
            eqc.a2 = (float)(1.0 - alpha);
            // Highpass mirrors this: b0 = b2 ≈ 0.5 and b1 ≈ -1, so the numerator vanishes at w = 0
            // and the gain is one at w = π.
            eqc.b0 = (float)((1.0 + Math.Cos(fs)) * B / 2.0);
            eqc.b1 = (float)((-1.0 - Math.Cos(fs)) * B);
            eqc.b2 = (float)((1.0 + Math.Cos(fs)) * B / 2.0);
           }
        #endregion
        #endregion

        #region 参量区和效果器区公共部分
        /// <summary>
        /// The frequency counts and limits read the local frequencies array; the EQ counts read the
        /// lmEQBaseData arrays exposed below.
        /// </summary>
        public static int frequenciesCount
        {
            get { return frequencies.Length; }
        }
        public static float minFrequency
        {
            get { return frequencies[0]; }
        }
        public static float maxFrequency
        {
            get { return frequencies[frequencies.Length - 1]; }
        }
        public static int eqSValuesCount
        {
            get { return eq_SValues.Length; }
        }
        public static int eqQValuesCount
        {
            get { return eq_QValues.Length; }
        }
        public static int eqGainsCount
        {
            get { return eq_gains.Length; }
        }
        public static int eqFreqsCount
        {
            get { return eq_frequencies.Length; }
        }
        /// <summary>
        /// Fixed limits in dB: gainTop 12 and gainBottom -24 give an EQGainRange of 36.
        /// </summary>
        public static int gainTop
        {
            get { return 12; }
        }
        public static int gainBottom
        {
            get { return -24; }
        }
        public static float EQGainRange
        {
            get { return gainTop - gainBottom; }
        }
        /// <summary>
        /// Recomputed on each read: log10(23600) - log10(10) ≈ 3.373 decades.
        /// </summary>
        public static float EQFreqRange
        {
            get { return (float)Math.Log10(maxFrequency) - (float)Math.Log10(minFrequency); }
        }
        /// <summary>
        /// Clamps to [min, max]. If min &gt; max the result is max, and NaN comes back as NaN
        /// because Math.Max and Math.Min return NaN for it.
        /// </summary>
        public static float ConstrainValue(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }


        public static float gain_spacing
        {
            get { return GainSpacing; }
        }
        /// <summary>
        /// These accessors return the arrays themselves, so writing to an element changes the
        /// shared table for every caller.
        /// </summary>
        public static float[] eq_frequencies
        {
            get { return freqs; }
        }
        public static float[] filter_freqs
        {
            get { return filterFreqs; }
        }
        public static float[] eq_gains
        {
            get { return gains; }
        }
        public static float[] eq_QValues
        {
            get { return QValues; }
        }
        public static float[] eq_SValues
        {
            get { return SValues; }
        }
        #endregion

    }
}
