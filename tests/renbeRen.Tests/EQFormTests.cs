/*
 * Clicks the gain-up button of a main output EQ column and checks both the module's gainIndex and
 * the matching word in the device stub. Connect runs first so the edit has a link to travel over.
 */
using System.Windows.Forms;
using lmCore;
using renbeRen.lmUI;
using Xunit;

namespace renbeRen.Tests
{
    public class EQFormTests : DeviceTestBase
    {
        public EQFormTests(DeviceStubProcess device) : base(device)
        {
        }

        /// <summary>A main output band edited in its column reaches the device through lmOutput.UpdateEQ.</summary>
        [Fact]
        public void MainOutputColumnEditReachesDevice()
        {
            lmMainOutput main = modules.mainOutput;
            Assert.True(svc.Connect(s => { }));
            using (var form = new lmOutput7BandEQ(new lmEQPanel(), main))
            {
                form.Show();
                short before = main.EQs[1].gainIndex;
                ((Button)form.Controls.Find("EQ2", true)[0].Controls.Find("btnGainUp", false)[0]).PerformClick();

                Assert.Equal(before + 1, main.EQs[1].gainIndex);
                // Word 37 = 30 + 5 × 1 + 2: bands of five words start at word 30, EQ2 is band
                // index 1, and its gain sits at offset 2.
                Assert.Equal(main.EQs[1].gainIndex, device.Word(main.ModuleIndex, 30 + 5 * 1 + 2));
            }
        }
    }
}
