/*
 * Checks lmEQData's frequency, filter and gain tables against the modules that use them, then
 * computes curves. A peaking band must peak near its own frequency at its own gain and stay near 0
 * dB far away. A highpass must cut well below its corner and pass above it, and an off filter must
 * draw a flat line. Column maps a frequency to an index into the line_points arrays that the curve
 * functions fill.
 */
using System.Linq;
using lmCore;
using lmEQ;
using Xunit;

namespace renbeRen.Tests
{
    public class EQDataTests
    {
        [Fact]
        public void TablesAgreeWithTheModules()
        {
            float[] f = lmEQData.eq_frequencies;
            Assert.Equal(363, f.Length);
            Assert.Equal(144, lmMICModule.MIC_HPFFreqs.Length);
            Assert.Equal(206, lmEchoEffect.EFFECT_HPFFreqs.Length);
            Assert.Equal(66, lmEchoEffect.EFFECT_LPFFreqs.Length);
            Assert.Equal(24, lmOutputBase.OUTPUT_FQs.Length);
            // Every band frequency any module offers, plus five extra values, must appear exactly
            // in eq_frequencies.
            var bands = lmMusicModule.frequencies.Concat(lmMICModule.frequencies).Concat(lmDEQBase.frequencies)
                .Concat(lmMainOutput.frequencies).Concat(lmSUBOutput.frequencies).Concat(lmCenterOutput.frequencies)
                .Concat(new float[] { 32.5F, 143F, 642F, 2940F, 12500F });
            foreach (float band in bands)
            {
                Assert.Contains(band, f);
            }
            Assert.Equal(0, lmModules.GetInstance().mainOutput.lpfIndexOffset);
            var echo = lmModules.GetInstance().echoEffect;
            // The echo LPF's index offset must land on the 5990 Hz entry of filter_freqs.
            Assert.Equal(5990F, lmEQData.filter_freqs[echo.lpfIndexOffset]);
            Assert.Contains(0F, lmEQData.eq_gains);
        }

        /// <summary>
        /// Linear in log10(freq), with 10 Hz at column 0: freq 10 gives (1 - 1) / EQFreqRange *
        /// EQ_LINE_POINT_NUM = 0. The int cast truncates toward zero.
        /// </summary>
        static int Column(float freq)
        {
            return (int)((System.Math.Log10(freq) - 1.0) / lmEQData.EQFreqRange * lmEQData.EQ_LINE_POINT_NUM);
        }

        [Fact]
        public void PeakingBandPeaksAtItsFrequency()
        {
            var point = new lmPointBase { EQ = new lmEQ.lmEQ { freq = 1020F, gain = 6F } };
            lmEQData.CalcEQCurve(point);
            float max = point.line_points.Max();
            Assert.InRange(max, 5.5F, 6.5F);
            Assert.InRange(System.Array.IndexOf(point.line_points, max), Column(1020F) - 2, Column(1020F) + 2);
            Assert.InRange(point.line_points[Column(40F)], -0.5F, 0.5F);
        }

        [Fact]
        public void HighpassAttenuatesBelowItsFrequencyAndOffDrawsNothing()
        {
            var hpf = new lmFPoint(lmFPointType.Highpass, 303F);
            hpf.EQ.freq = 241F;
            lmEQData.CalcFilterCurve(hpf);
            Assert.True(hpf.line_points[Column(60F)] < -6F);
            Assert.InRange(hpf.line_points[Column(5000F)], -1F, 1F);

            // freqIndex 0 is treated as off, so the whole curve must be flat zero.
            hpf.EQ.freqIndex = 0;
            lmEQData.CalcFilterCurve(hpf);
            Assert.All(hpf.line_points, v => Assert.Equal(0F, v));
            var lpf = lmModules.GetInstance().echoEffect.FilterPoints[lmEchoEffect.LPF_INDEX];
            var echo = lmModules.GetInstance().echoEffect;
            // 65 is the last index of the 66-entry EFFECT_LPFFreqs table, and the test expects the
            // echo LPF curve to be flat there too. The field goes back to 0 afterwards because
            // echoEffect belongs to the shared singleton.
            echo._echoLPF = 65;
            lmEQData.CalcFilterCurve(lpf);
            Assert.All(lpf.line_points, v => Assert.Equal(0F, v));
            echo._echoLPF = 0;
        }
    }
}
