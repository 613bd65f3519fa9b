/*
 * Round-trips a preset through lmDataStorage. Save writes the shared lmModules values to a temp
 * file, the test scrambles them, and Load must restore them. A missing path, a file whose root
 * names another model, and a file with an unexpected root must each make Load return false with
 * its own resource message. The class is in the "device" collection, so its tests are not run in
 * parallel with the other tests of that collection that use the same singleton modules.
 */
using System.IO;
using lmCore;
using Xunit;

namespace renbeRen.Tests
{
    [Collection("device")]
    public class DataStorageTests
    {
        /// <summary>
        /// Singleton instance, so values written here stay in place for later tests in the same
        /// process.
        /// </summary>
        static readonly lmModules modules = lmModules.GetInstance();

        [Fact]
        public void SaveThenLoadBringsBackChangedValues()
        {
            string file = Path.GetTempFileName();
            // One field from each of several modules, so any section the file leaves out shows up
            // as a failed assert below.
            modules.music.singEQs[2].gainIndex = 60;
            modules.mic._fbe = 3;
            modules.mainOutput._leftChDelay = 321;
            modules.subOutput._lpfType = lmFMode.LinkRiley24dB;
            modules.system._musicMaxVolume = 40;
            modules.system._musicStartVolume = 30;
            modules.echoEffect._echoRepeat = 77;
            modules.reverbEffect._reverbTime = 55;
            modules.reverbEffect._reverbBassDamp = 7;
            lmDataStorage.Save(file);

            // Each value is set to something other than what was saved; otherwise Load could pass
            // without reading anything.
            modules.music.singEQs[2].gainIndex = 1;
            modules.mic._fbe = 0;
            modules.mainOutput._leftChDelay = 0;
            modules.subOutput._lpfType = lmFMode.USER12dB;
            modules.system._musicMaxVolume = 100;
            modules.system._musicStartVolume = 0;
            modules.echoEffect._echoRepeat = 0;
            modules.reverbEffect._reverbTime = 0;
            modules.reverbEffect._reverbBassDamp = 0;
            string err;
            // err holds the failure text and is passed as the assert message, so a failed load
            // shows why.
            Assert.True(lmDataStorage.Load(file, out err), err);

            Assert.Equal(60, modules.music.singEQs[2].gainIndex);
            Assert.Equal(3, modules.mic.fbe);
            Assert.Equal(321, modules.mainOutput.leftChDelay);
            Assert.Equal(lmFMode.LinkRiley24dB, modules.subOutput.lpfType);
            Assert.Equal(40, modules.system._musicMaxVolume);
            Assert.Equal(30, modules.system._musicStartVolume);
            Assert.Equal(77, modules.echoEffect.echoRepeat);
            Assert.Equal(55, modules.reverbEffect.reverbTime);
            Assert.Equal(7, modules.reverbEffect.reverbBassDamp);
            File.Delete(file);
        }

        [Fact]
        public void LoadRefusesAMissingFileAndAnotherModel()
        {
            string err;
            // Each failure case is told apart by its message from lmResource, not just by the
            // false return.
            Assert.False(lmDataStorage.Load("/nonexistent/preset.xml", out err));
            Assert.Equal(lmResource.GetInstance()._strDict["FileIsNotExist"], err);

            string file = Path.GetTempFileName();
            // Well-formed file with the expected root but a different modle value, which must be
            // rejected as FileInconsistent rather than as an exception.
            File.WriteAllText(file, "<renbeRen modle=\"M10\"><modules/></renbeRen>");
            Assert.False(lmDataStorage.Load(file, out err));
            Assert.Equal(lmResource.GetInstance()._strDict["FileInconsistent"], err);

            // An unexpected root element must be reported as LoadFileException.
            File.WriteAllText(file, "<preset><modules/></preset>");
            Assert.False(lmDataStorage.Load(file, out err));
            Assert.Equal(lmResource.GetInstance()._strDict["LoadFileException"], err);
            File.Delete(file);
        }
    }
}
