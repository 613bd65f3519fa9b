/*
 * Drives lmEQPanel through its mouse handlers by way of a subclass, turning frequencies and gains
 * into pixels with the panel's own mapping. A drag must move the bound music band and report it
 * through the EQ-change handler. It must be ignored when isAuto is set. For the MIC highpass
 * handle, it must update FormMIC's slider through FilterChanged only while that form is visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using lmCore;
using lmEQ;
using renbeRen;
using renbeRen.lmUI;
using Xunit;

namespace renbeRen.Tests
{
    [Collection("device")]
    public class EQPanelTests
    {
        /// <summary>Lets a test drive the panel's mouse handlers and read its coordinates.</summary>
        private class TestPanel : lmEQPanel
        {
            /// <summary>
            /// Gives the panel a known size before any coordinates are taken.
            /// </summary>
            public TestPanel() { Size = new Size(800, 300); }

            public void Drag(PointF from, PointF to)
            {
                // Mouse events take whole pixels, so positions are rounded, and a drag is a single
                // move between down and up.
                Point a = Point.Round(from), b = Point.Round(to);
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, a.X, a.Y, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, b.X, b.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, b.X, b.Y, 0));
            }

            public PointF At(float freq, float gain) { return new PointF(FreqToX(freq), GainToY(gain)); }
            public PointF Filter(int i) { return FilterPointPos(i); }
        }

        [Fact]
        public void DraggingBandChangesFreqAndGainAndRaisesEQChange()
        {
            var music = new lmMusicModule();
            var panel = new TestPanel();
            panel.BindingMusicModule(music);
            lmEQ.lmEQ band = music.EQs[4];
            object changed = null;
            panel.RegisterEQChangeEventHandler((s, e) => changed = s);

            // The target is the exact table frequency at index 300 and +6 dB, so after rounding to
            // pixels the drag must still snap back to index 300 and to CalcGainIndex(6).
            panel.Drag(panel.At(band.freq, band.gain), panel.At(lmEQData.eq_frequencies[300], 6));

            // The handler's sender is the band object itself, not the panel.
            Assert.Same(band, changed);
            Assert.Equal(300, band.freqIndex);
            Assert.Equal(lmEQData.CalcGainIndex(6), band.gainIndex);
        }

        [Fact]
        public void AutoModeRefusesDrag()
        {
            var music = new lmMusicModule();
            var panel = new TestPanel();
            panel.BindingMusicModule(music);
            panel.isAuto = true;
            lmEQ.lmEQ band = music.EQs[4];
            short freqIndex = band.freqIndex, gainIndex = band.gainIndex;

            panel.Drag(panel.At(band.freq, band.gain), panel.At(5000, 6));

            Assert.Equal(freqIndex, band.freqIndex);
            Assert.Equal(gainIndex, band.gainIndex);
        }

        [Fact]
        public void DraggingMICHighPassMovesFormMICSliderOnlyWhileShown()
        {
            var panel = new TestPanel();
            var form = new FormMIC(panel);
            lmMICModule mic = form.micModule;
            // Starts from a known hpf so the drag's change can be detected.
            mic.hpf_ = 50;
            form.Show();
            Application.DoEvents();
            try
            {
                panel.BindingMICModule(mic);
                // The form hears filter drags only through this handler.
                panel.RegisterFilterChangeEventHandler(form.FilterChanged);
                var slider = (lmSliderFreq)form.Controls.Find("lmSliderFreq", true)[0];

                panel.Drag(panel.Filter(0), panel.At(200, -3));
                short hpf = mic.hpf;
                Assert.NotEqual(50, hpf);
                Assert.Equal(hpf, slider.currIndex);

                // Once the form is hidden it must ignore the drag, and the slider keeps the
                // earlier index even though the handler is still registered.
                form.Hide();
                panel.Drag(panel.Filter(0), panel.At(100, -3));
                Assert.Equal(hpf, slider.currIndex);
            }
            finally
            {
                form.Close();
                // Puts the module's hpf back for the tests that follow.
                mic.hpf_ = 50;
            }
        }
    }
}
