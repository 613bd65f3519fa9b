/*
 * Opens FormMain and checks its page set: six pages, the shared EQ panel parented to the main
 * form, the music page shown first, and ShowPage switching which page is active and visible. It
 * then saves a preset with a changed delay, resets the value, and expects OpenFile to load the
 * preset and refresh the delay slider on the main output page.
 */
using System.IO;
using System.Windows.Forms;
using lmCore;
using renbeRen.lmUI;
using Xunit;

namespace renbeRen.Tests
{
    [Collection("device")]
    public class MainWindowTests
    {
        [Fact]
        public void StartBuildsThePagesAndOpenRefreshesThem()
        {
            var main = new FormMain();
            main.Show();
            Application.DoEvents();
            Assert.Equal(6, main.pages.Length);
            Assert.Same(main, main.EQPanel.Parent);
            Assert.True(main.formMusic.isActive && main.formMusic.Visible);

            main.ShowPage(2);
            Assert.True(main.formMainOutput.isActive && main.formMainOutput.Visible);
            Assert.False(main.formMusic.isActive || main.formMusic.Visible);

            var output = lmModules.GetInstance().mainOutput;
            string file = Path.GetTempFileName();
            output._leftChDelay = 123;
            lmDataStorage.Save(file);
            output._leftChDelay = 0;
            Assert.True(main.OpenFile(file));
            var delay = (lmCHDelay)main.formMainOutput.Controls.Find("lmCHDelay1", true)[0];
            Assert.Equal(123, delay.lmSliderTime1.currIndex);
            main.Close();
            File.Delete(file);
        }
    }
}
