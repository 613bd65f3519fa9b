/*
 * Builds one process-wide registry of the mixer modules, plus a base class that stores a band
 * count and a module index. The static readonly _instance is created during type initialisation.
 * Its constructor runs Init, which builds each module once. Init then records the ModuleIndex of
 * every module except the system module in _nonSystemModules, in the order the modules were built.
 * Callers reach the modules only through GetInstance and the get-only properties.
 */
using System.Collections.Generic;
using lmEQ;
using lmComm;

namespace lmCore
{
    public class lmModules
    {
        #region 公共区
        /// <summary>
        /// Returns the instance built during type initialisation, so every call yields the same
        /// object.
        /// </summary>
        public static lmModules GetInstance()
        {
            return _instance;
        }
        /// <summary>
        /// The field initialiser runs before the constructor body, so the list already exists when
        /// Init appends to it.
        /// </summary>
        private List<int> _nonSystemModules = new List<int>();
        private lmModules()
        {
            Init();
        }

        private void Init()
        {
            lmEQData EQData = lmEQData.GetInstance();
            _music = new lmMusicModule();
            _mic = new lmMICModule();
            _musicDEQ = new lmMusicDEQModule();
            _echoEffect = new lmEchoEffect();
            _reverbEffect = new lmReverbEffect();
            _mainOutput = new lmMainOutput();
            _subOutput = new lmSUBOutput();
            _centerOutput = new lmCenterOutput();
            _surOutput = new lmSUROutput();
            _systemModule = new lmSystemModule();

            // The order of these Add calls fixes the order of nonSystemModules. The system module
            // built just above is deliberately not added.
            _nonSystemModules.Add(_music.ModuleIndex);
            _nonSystemModules.Add(_mic.ModuleIndex);
            _nonSystemModules.Add(_musicDEQ.ModuleIndex);
            _nonSystemModules.Add(_echoEffect.ModuleIndex);
            _nonSystemModules.Add(_reverbEffect.ModuleIndex);
            _nonSystemModules.Add(_mainOutput.ModuleIndex);
            _nonSystemModules.Add(_subOutput.ModuleIndex);
            _nonSystemModules.Add(_centerOutput.ModuleIndex);
            _nonSystemModules.Add(_surOutput.ModuleIndex);
        }

        private lmMusicModule _music;
        public lmMusicModule music
        {
            get
            {
                return _music;
            }
        }
        private lmMICModule _mic;
        public lmMICModule mic
        {
            get
            {
                return _mic;
            }
        }
        private lmMusicDEQModule _musicDEQ;
        public lmMusicDEQModule musicDEQ
        {
            get
            {
                return _musicDEQ;
            }
        }
        private lmEchoEffect _echoEffect;
        public lmEchoEffect echoEffect
        {
            get { return _echoEffect; }
        }
        private lmReverbEffect _reverbEffect;
        public lmReverbEffect reverbEffect
        {
            get { return _reverbEffect; }
        }
        private lmMainOutput _mainOutput;
        public lmMainOutput mainOutput
        {
            get { return _mainOutput; }
        }
        private lmSUBOutput _subOutput;
        public lmSUBOutput subOutput
        {
            get { return _subOutput; }
        }
        private lmCenterOutput _centerOutput;
        public lmCenterOutput centerOutput
        {
            get { return _centerOutput; }
        }
        private lmSUROutput _surOutput;
        public lmSUROutput surOutput
        {
            get { return _surOutput; }
        }
        private lmSystemModule _systemModule;
        public lmSystemModule system
        {
            get { return _systemModule; }
        }
        /// <summary>
        /// As a const, this string is compiled into callers; the static modle property exposes it.
        /// </summary>
        const string _modle = "M5";
        public static string modle
        {
            get { return _modle; }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so a change made by one caller is seen by every
        /// user of the singleton.
        /// </summary>
        public List<int> nonSystemModules
        {
            get { return _nonSystemModules; }
        }

        /// <summary>
        /// Created during type initialisation, which runs the constructor, Init and every module
        /// constructor.
        /// </summary>
        private static readonly lmModules _instance = new lmModules();
        #endregion

    }

    /// <summary>
    /// Base for modules. Its band count and module index are readonly and fixed at construction;
    /// EQCount is another name for BandCount.
    /// </summary>
    public abstract class lmModuleBase
    {
        protected readonly int _bandCount;
        protected readonly short _moduleIndex;
        /// <summary>
        /// Static, so all derived modules share one reference to the lmEQData singleton, fetched
        /// when lmModuleBase is initialised.
        /// </summary>
        protected static lmEQData EQData = lmEQData.GetInstance();
        public int EQCount { get { return BandCount; } }

        public lmModuleBase(int bandCount, short moduleIndex)
        {
            _bandCount = bandCount;
            _moduleIndex = moduleIndex;
        }
        public int BandCount
        {
            get
            {
                return _bandCount;
            }
        }
        public short ModuleIndex
        {
            get { return _moduleIndex; }
        }

        /// <summary>
        /// Calls lmCommService.GetInstance on every read instead of caching the result.
        /// </summary>
        public lmCommService commSvc
        {
            get { return lmCommService.GetInstance(); }
        }
    }
}
