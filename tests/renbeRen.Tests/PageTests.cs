/*
 * Opens each settings page as the program shows it, moves one of its controls, and checks both the
 * shared module value and the word the device stub received. The constructor connects first, so
 * every test starts with a live link. Open loads the page's texts and fails on any caption
 * character at or above U+2E80. Find and Track locate controls by name anywhere under a page, with
 * Track taking the one TrackBar inside a custom slider.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using lmComm;
using lmCore;
using renbeRen.lmUI;
using Xunit;

namespace renbeRen.Tests
{
    /// <summary>Each page shown as the program shows it, driven through its own controls (run under Xvfb).</summary>
    public class PageTests : DeviceTestBase
    {
        public PageTests(DeviceStubProcess device) : base(device)
        {
            Assert.True(svc.Connect(s => { }));
        }

        /// <summary>Checks the page has its texts (a failure would block on a message box), shows it and checks no Chinese caption is left.</summary>
        static T Open<T>(T page) where T : Form
        {
            string msg;
            Assert.True(lmMultiLanguage.LoadLanguage(page, out msg), msg);
            page.Show();
            // U+2E80 is the start of the CJK radicals block, and the CJK scripts lie from there
            // upward, so any such character means a caption that was not replaced.
            Assert.DoesNotContain(AllTexts(page), c => c >= '\u2E80');
            return page;
        }

        static string AllTexts(Control c)
        {
            // Depth-first concatenation of this control's text and the texts of all its
            // descendants.
            return c.Text + string.Concat(c.Controls.Cast<Control>().Select(AllTexts));
        }

        static T Find<T>(Control page, string name) where T : Control
        {
            // Searches all descendants, and First throws if the name is missing, which fails the
            // test.
            return (T)page.Controls.Find(name, true).First();
        }

        static TrackBar Track(Control page, string slider)
        {
            // Single throws unless the slider holds exactly one TrackBar.
            return Find<Control>(page, slider).Controls.OfType<TrackBar>().Single();
        }

        [Fact]
        public void MICHPFSliderSetsHpf()
        {
            using (var page = Open(new FormMIC(new lmEQPanel())))
            {
                page.isActive = true;
                page.InitUIFormData();
                Track(page, "lmSliderFreq").Value = 12;
                Assert.Equal(12, modules.mic.hpf);
                // Word 0 of the MIC module holds hpf.
                Assert.Equal(12, device.Word(modules.mic.ModuleIndex, 0));
            }
        }

        [Fact]
        public void MainOutputLeftDelayAndMute()
        {
            modules.mainOutput.leftChMute = false;
            using (var page = Open(new FormMainOutput(new lmEQPanel())))
            {
                Track(Find<Control>(page, "lmCHDelay1"), "lmSliderTime1").Value = 123;
                Find<CheckBox>(page, "chkLCHMute").Checked = true;
                Assert.Equal(123, modules.mainOutput.leftChDelay);
                Assert.True(modules.mainOutput.leftChMute);
                Assert.Equal(123, device.Word(modules.mainOutput.ModuleIndex, (int)lmCommProtocol.MainOutputParam.leftChDelay));
                // The mute flag reaches the device as 1.
                Assert.Equal(1, device.Word(modules.mainOutput.ModuleIndex, (int)lmCommProtocol.MainOutputParam.leftChMute));
            }
        }

        [Fact]
        public void SUBOutputLPFType()
        {
            using (var page = Open(new FormSUBOutput(new lmEQPanel())))
            {
                // The combo's position equals the lmFMode value, so the enum serves as the index.
                Find<Control>(page, "panelLPF").Controls.OfType<ComboBox>().Single().SelectedIndex = (int)lmFMode.LinkRiley24dB;
                Assert.Equal(lmFMode.LinkRiley24dB, modules.subOutput.lpfType);
                Assert.Equal((short)lmFMode.LinkRiley24dB, device.Word(modules.subOutput.ModuleIndex, (int)lmCommProtocol.SUBOutputParam.lpfType));
            }
        }

        [Fact]
        public void MusicGain3dBButtonSetsMusicInputGain()
        {
            modules.system.musicInputGain = lmMusicInputGain.Input0dB;
            using (var page = Open(new FormMusic(new lmEQPanel())))
            {
                Find<RadioButton>(page, "rdoGain3").PerformClick();
                Assert.Equal(lmMusicInputGain.Input3dB, modules.system.musicInputGain);
                // Only the local field is cleared before reconnecting, and the test expects
                // Connect to bring the 3 dB setting back, so the click must have reached the
                // device.
                modules.system._musicInputGain = lmMusicInputGain.Input0dB;
                Assert.True(svc.Connect(s => { }));
                Assert.Equal(lmMusicInputGain.Input3dB, modules.system.musicInputGain);
            }
        }

        /// <summary>The option clicks keep the music columns disabled in Auto and while the chosen bank is passed.</summary>
        [Fact]
        public void MusicColumnsFollowAutoAndTheChosenBanksPass()
        {
            modules.music._workMode = lmWorkMode.Manual;
            modules.music._workSelect = lmWorkSelect.Sing;
            modules.music._singEQIsPass = modules.music._discoEQIsPass = false;
            using (var page = Open(new FormMusic(new lmEQPanel())))
            {
                page.InitUIFormData();
                Control columns = Find<Control>(page, "panelEQs");
                CheckBox pass = Find<CheckBox>(page, "chkPass");
                // CheckBox has no public PerformClick, so the protected OnClick is invoked, and
                // with the default AutoCheck each call toggles the box as a user click would.
                MethodInfo click = typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
                short gain = device.Word(modules.music.ModuleIndex, 6);   // Sing band 1's gain: bands of 5 words from word 4

                Find<RadioButton>(page, "rdoAuto").PerformClick();
                // Two clicks turn pass on and off again, and the columns must still be disabled
                // because Auto is selected.
                click.Invoke(pass, new object[] { EventArgs.Empty });
                click.Invoke(pass, new object[] { EventArgs.Empty });
                Assert.False(columns.Enabled);
                Find<Button>(Find<Control>(page, "EQ1"), "btnGainUp").PerformClick();
                // A button in the disabled columns must send nothing.
                Assert.Equal(gain, device.Word(modules.music.ModuleIndex, 6));

                Find<RadioButton>(page, "rdoManual").PerformClick();
                // One click sets pass for the chosen bank, Sing.
                click.Invoke(pass, new object[] { EventArgs.Empty });
                Find<RadioButton>(page, "rdoDisco").PerformClick();
                // Disco's own pass flag is off, so its columns are enabled.
                Assert.True(columns.Enabled);
                Find<RadioButton>(page, "rdoSing").PerformClick();
                Assert.False(columns.Enabled);
            }
        }

        /// <summary>Showing a value the slider cannot reach must not write the slider's end back into the module.</summary>
        [Fact]
        public void RefreshingAPageLeavesOutOfRangeValuesAlone()
        {
            // 300 lies beyond the slider's range, so the slider shows its maximum.
            modules.centerOutput._hpfFreq = 300;
            using (var page = Open(new FormCenterOutput(new lmEQPanel())))
            {
                Assert.Equal(Track(page, "lmSliderFreq1").Maximum, Track(page, "lmSliderFreq1").Value);
                // The module keeps 300, because refreshing the slider did not write Maximum back.
                Assert.Equal(300, modules.centerOutput.hpfFreq);
            }
        }
    }
}
