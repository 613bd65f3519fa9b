using System.IO;
using System.Linq;
using System.Windows.Forms;
using lmComm;
using lmCore;
using renbeRen.lmUI;
using Xunit;

namespace renbeRen.Tests
{
    [Collection("device")]
    public class EQFormTests : IClassFixture<DeviceStubProcess>
    {
        readonly DeviceStubProcess device;

        public EQFormTests(DeviceStubProcess device)
        {
            this.device = device;
        }

        /// <summary>A main output band edited in its column reaches the device through lmOutput.UpdateEQ.</summary>
        [Fact]
        public void MainOutputColumnEditReachesDevice()
        {
            lmMainOutput main = lmModules.GetInstance().mainOutput;
            lmCommService svc = lmCommService.GetInstance();
            string snapshot = Path.GetTempFileName();
            lmDataStorage.Save(snapshot);
            svc.port = device.port;
            Assert.True(svc.Connect(s => { }));
            using (var form = new lmOutput7BandEQ(new lmEQPanel(), main))
            {
                form.Show();
                short before = main.EQs[1].gainIndex;
                ((Button)form.Controls.Find("EQ2", true)[0].Controls.Find("btnGainUp", false)[0]).PerformClick();

                Assert.Equal(before + 1, main.EQs[1].gainIndex);
                Assert.Equal(main.EQs[1].gainIndex, device.Word(main.ModuleIndex, 30 + 5 * 1 + 2));
            }
            svc.Disconnect();
            string err;
            lmDataStorage.Load(snapshot, out err);
            File.Delete(snapshot);
        }
    }
}
