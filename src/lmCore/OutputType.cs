/*
 * Models audio output modules that keep a local copy of each setting and pass changes made through
 * the plain-named properties to commSvc. lmOutputBase holds what all of them share: sing and disco
 * mix levels chosen by the music module's isSing flag, one high-pass and one low-pass filter
 * point, four dynamics values, and the EQ band array. It also builds a static set of GUI strings
 * once from lmEQData. lmOutput adds left and right delay and mute for the main and surround
 * outputs, while lmAUX adds a single delay and mute for the sub and center outputs. Leaf
 * constructors fill band frequencies, choose filter modes and assign the byte offsets that every
 * setter sends, so each offset must be set before its setter is used.
 */
using System;
using System.Collections.Generic;

using lmUtility;
using lmEQ;
using lmComm;


namespace lmCore
{
    #region lmOutput Abstract Module

    /// <summary>
    /// General Output module definition, Main, AUX and SUB will suffice.
    /// </summary>
    public abstract class lmOutputBase : lmModuleBase
    {
        #region Constants

        // Frequency Constants
        public const float MaxHPFFreq = 303f;
        /// <summary>
        /// Besides capping the LPF frequency, MaxLPFFreq is the upper bound when lpf is created,
        /// and MinLPFFreq is both its lower bound and the frequency lpfIndexOffset looks up in
        /// lmEQData.filter_freqs.
        /// </summary>
        public const float MinLPFFreq = 18f;
        public const float MaxLPFFreq = 303f;
        public const float MaxFQ = 1.5f;

        // Index Constants
        public const int HPF_INDEX = 0;
        /// <summary>
        /// HPF_INDEX and LPF_INDEX match the order in lmSUBOutput's _FilterPoints, which puts hpf
        /// at position 0 and lpf at position 1.
        /// </summary>
        public const int LPF_INDEX = 1;
        public const int MAX_DELAY = 50;

        // Dynamics Max Values
        private const short MAX_HPF = 362;
        /// <summary>
        /// These upper bounds are index or step limits passed to ConstrainValue by the
        /// underscore-suffixed setters, not frequencies or times in physical units; for example,
        /// hpfFreq_ is given the range 0 to 362.
        /// </summary>
        private const short MAX_LPF = 362;
        private const short MAX_Q = 23;
        private const short MAX_AT = 15;
        private const short MAX_RT = 7;
        private const short MAX_AL = 34;
        private const short MAX_RATIO = 40;

        // Miscellaneous Constants
        protected const short MAX_CH_DELAY = 500;

        #endregion


        #region Mix Levels

        /// <summary>
        /// Levels for music signal
        /// </summary>
        public lmLevel _musicLevel;

        /// <summary>
        /// Levels for mic signal
        /// </summary>
        public lmLevel _micLevel;

        /// <summary>
        /// Levels for echo signal
        /// </summary>
        public lmLevel _echoLevel;

        /// <summary>
        /// Levels for reverb signal
        /// </summary>
        public lmLevel _reverbLevel;

        #endregion


        #region Processing

        /// <summary>
        /// Type of mode current output is processing audio in
        /// </summary>
        public lmMode _mode;

        #endregion


        #region EQ

        /// <summary>
        /// Array of lmEQ.lmEQs for filter input
        /// </summary>
        public lmEQ.lmEQ[] EQs;

        /// <summary>
        /// Current EQ index
        /// </summary>
        public short _currEQIndex;

        /// <summary>
        /// TRUE if filters are in pass mode (removed from chain)
        /// </summary>
        public bool _isPass;

        #endregion


        #region Utility

        /// <summary>
        /// Frequencies used in GUI
        /// </summary>
        public static readonly string[] OUTPUT_HPFFreqs;
        /// <summary>
        /// All three arrays are built once by the static constructor below and shared by every
        /// output instance.
        /// </summary>
        public static readonly string[] OUTPUT_LPFFreqs;
        public static readonly string[] OUTPUT_FQs;

        /// <summary>
        /// Filter points available to this module
        /// </summary>
        public lmEQ.lmFPoint[] _FilterPoints;

        #endregion


        // Static Constructor
        static lmOutputBase()
        {
            #region HPF Frequencies

            // The HPF list starts with "Off", so a GUI position n greater than 0 maps to the n-1th
            // entry of lmEQData.eq_frequencies that was kept.
            List<string> t_hpffreqs = new List<string>();
            t_hpffreqs.Add("Off");

            // The scan runs in table order and stops for good at the first frequency above
            // MaxHPFFreq. Later entries are never added, even if they are 303 or lower.
            for (int i = 0; i < lmEQData.eq_frequencies.Length; i++)
            {
                if (lmEQData.eq_frequencies[i] > MaxHPFFreq) { break; }

                // The value is formatted with one decimal and the current culture, so 31.5 becomes
                // "31.5Hz", or "31,5Hz" under a culture that uses a decimal comma.
                string freq = String.Format("{0:0.0}Hz", lmEQData.eq_frequencies[i]);
                t_hpffreqs.Add(freq);
            }

            OUTPUT_HPFFreqs = t_hpffreqs.ToArray();

            #endregion


            #region LPF Frequencies

            // Like the HPF list, this list starts with "Off", but it is filtered differently
            // below.
            List<string> t_lpffreqs = new List<string>();
            t_lpffreqs.Add("Off");

            // The loop stops one entry short, so the last table frequency is never offered.
            // Entries above MaxLPFFreq are skipped with continue rather than ending the scan, so
            // any lower ones that follow are still added.
            for (int i = 0; i < lmEQData.eq_frequencies.Length - 1; i++)
            {
                if (lmEQData.eq_frequencies[i] > MaxLPFFreq) { continue; }

                string freq = String.Format("{0:0.0}Hz", lmEQData.eq_frequencies[i]);
                t_lpffreqs.Add(freq);
            }

            OUTPUT_LPFFreqs = t_lpffreqs.ToArray();

            #endregion


            #region Q Values

            // The Q list has no "Off" entry, so its GUI positions line up directly with
            // lmEQData.eq_QValues from index 0.
            List<string> t_qvalues = new List<string>();

            for (int i = 0; i < lmEQData.eq_QValues.Length; i++)
            {
                // The loop stops at the first Q above MaxFQ (1.5), and each kept Q is printed with
                // two decimals, for example "0.71".
                if (lmEQData.eq_QValues[i] > MaxFQ) { break; }

                string qValue = String.Format("{0:0.00}", lmEQData.eq_QValues[i]);
                t_qvalues.Add(qValue);
            }

            OUTPUT_FQs = t_qvalues.ToArray();

            #endregion
        }

        #region Dynamics

        /// <summary>
        /// These are the starting dynamics steps. They sit inside the ranges the clamped setters
        /// allow: 13 of 15 for attack, 3 of 7 for release, 1 of 34 for level and 10 of 40 for
        /// ratio.
        /// </summary>
        public short _at = 13;
        public short _rt = 3;
        public short _al = 1;
        public short _lr = 10;

        #endregion


        #region Extra EQ

        /// <summary>
        /// Both filter points are created when the field initializers run, which is before any
        /// constructor body. Derived constructors can therefore change hpf.mode or lpf.mode after
        /// base() returns.
        /// </summary>
        public lmEQ.lmFPoint hpf = new lmFPoint(lmFPointType.Highpass, MaxHPFFreq);
        public lmEQ.lmFPoint lpf = new lmFPoint(lmFPointType.Lowpass, MinLPFFreq, MaxLPFFreq);

        #endregion


        #region Comm Abstract Offsets

        /// <summary>
        /// The filter addresses start at Byte.MaxValue and keep that value unless a derived
        /// constructor assigns them. lmMainOutput, lmCenterOutput and lmSUROutput assign only
        /// hpfFreqAddr, while lmSUBOutput assigns all six.
        /// </summary>
        protected byte hpfModeAddr = Byte.MaxValue;
        protected byte hpfFreqAddr = Byte.MaxValue;
        protected byte hpfQAddr = Byte.MaxValue;

        protected byte lpfModeAddr = Byte.MaxValue;
        protected byte lpfFreqAddr = Byte.MaxValue;
        protected byte lpfQAddr = Byte.MaxValue;

        /// <summary>
        /// These addresses have no initializer and stay 0 until a derived constructor sets them. A
        /// setter used before that sends to offset 0.
        /// </summary>
        protected byte atAddr;
        protected byte rtAddr;
        protected byte alAddr;
        protected byte ratioAddr;

        protected byte currEQIndexAddr;
        protected byte isPassAddr;

        #endregion


        // Constructor
        public lmOutputBase(int bandCount, short moduleIndex)
            : base(bandCount, moduleIndex)
        {
            // Module init
            _musicLevel = new lmLevel();
            // Each signal gets its own lmLevel, which holds separate sing and disco values and
            // phases. The level properties below pick between them on every access.
            _micLevel = new lmLevel();
            _echoLevel = new lmLevel();
            _reverbLevel = new lmLevel();

            // Extra filters
            hpf.EQ.freqIndex = 0;
            // Both filter points start at frequency index 0. For the LPF, the stored index is not
            // the GUI value; _lpfFreq subtracts lpfIndexOffset from it.
            lpf.EQ.freqIndex = 0;
        }

        #region Utility

        // Utility accessors to Music singleton
        public bool isSingMode
        {
            // This reads and writes the shared music module, not this output. Switching it changes
            // which half of every lmLevel all outputs read and write from then on.
            get { return lmModules.GetInstance().music.isSing; }
            set { lmModules.GetInstance().music.isSing = value; }
        }

        public bool isAutoMode
        {
            get { return lmModules.GetInstance().music.isAuto; }
            set { lmModules.GetInstance().music.isAuto = value; }
        }

        // Accessor to get all filter points
        public lmFPoint[] FilterPoints
        {
            get { return _FilterPoints; }
        }

        #endregion


        #region Configuration Members

        #region LPF Constants

        public short lpfIndexOffset
        {
            // The offset is recomputed from lmEQData on every read. It is the position of
            // MinLPFFreq in filter_freqs and converts between the LPF's GUI-relative index and the
            // index stored in lpf.EQ.
            get { return (short)lmEQData.CalcIndex(lmEQData.filter_freqs, MinLPFFreq); }
        }

        #endregion


        #region Mix Levels

        /// <summary>
        /// Level for the music signal
        /// </summary>
        public short musicLevel
        {
            // The mode is checked on each get. The same property can return different numbers
            // before and after isSingMode changes, with no write in between.
            get
            {
                if (isSingMode) { return _musicLevel.sing; }
                else { return _musicLevel.disco; }
            }
            set
            {
                if (isSingMode) { _musicLevel.sing = value; }
                else { _musicLevel.disco = value; }

                // The stored field and the protocol parameter are chosen by the same isSingMode
                // test, so a sing value is never sent under a disco parameter. The value is sent
                // as given, with no range check.
                commSvc.UpdateOutputBase(ModuleIndex, isSingMode ? lmCommProtocol.lmOutputBaseParam.singMusicLevel : lmCommProtocol.lmOutputBaseParam.discoMusicLevel, value);
            }
        }

        /// <summary>
        /// Level Phase for production music
        /// </summary>
        public bool musicLevelPhase
        {
            get
            {
                if (isSingMode) { return _musicLevel.singPhase; }
                else { return _musicLevel.discoPhase; }
            }
            set
            {
                if (isSingMode) { _musicLevel.singPhase = value; }
                else { _musicLevel.discoPhase = value; }

                // Phase flags are turned into a short through Bool2Short before sending, because
                // UpdateOutputBase takes a short. The mic, echo and reverb phases below follow the
                // same pattern.
                commSvc.UpdateOutputBase(ModuleIndex, isSingMode ? lmCommProtocol.lmOutputBaseParam.singMusicLevelPhase : lmCommProtocol.lmOutputBaseParam.discoMusicLevelPhase, lmUtility.lmUtility.Bool2Short(value));
            }
        }

        /// <summary>
        /// Level for the mic signal
        /// </summary>
        public short micLevel
        {
            get
            {
                if (isSingMode) { return _micLevel.sing; }
                else { return _micLevel.disco; }
            }
            set
            {
                if (isSingMode) { _micLevel.sing = value; }
                else { _micLevel.disco = value; }

                commSvc.UpdateOutputBase(ModuleIndex, isSingMode ? lmCommProtocol.lmOutputBaseParam.singMicLevel : lmCommProtocol.lmOutputBaseParam.discoMicLevel, value);
            }
        }

        /// <summary>
        /// Level Phase for the mic signal
        /// </summary>
        public bool micLevelPhase
        {
            get
            {
                if (isSingMode) { return _micLevel.singPhase; }
                else { return _micLevel.discoPhase; }
            }
            set
            {
                if (isSingMode) { _micLevel.singPhase = value; }
                else { _micLevel.discoPhase = value; }

                commSvc.UpdateOutputBase(ModuleIndex, isSingMode ? lmCommProtocol.lmOutputBaseParam.singMicLevelPhase : lmCommProtocol.lmOutputBaseParam.discoMicLevelPhase, lmUtility.lmUtility.Bool2Short(value));
            }
        }

        /// <summary>
        /// Level for the echo signal
        /// </summary>
        public short echoLevel
        {
            get
            {
                if (isSingMode) { return _echoLevel.sing; }
                else { return _echoLevel.disco; }
            }
            set
            {
                if (isSingMode) { _echoLevel.sing = value; }
                else { _echoLevel.disco = value; }

                commSvc.UpdateOutputBase(ModuleIndex, isSingMode ? lmCommProtocol.lmOutputBaseParam.singEchoLevel : lmCommProtocol.lmOutputBaseParam.discoEchoLevel, value);
            }
        }

        /// <summary>
        /// Level Phase for the echo signal
        /// </summary>
        public bool echoLevelPhase
        {
            get
            {
                if (isSingMode) { return _echoLevel.singPhase; }
                else { return _echoLevel.discoPhase; }
            }
            set
            {
                if (isSingMode) { _echoLevel.singPhase = value; }
                else { _echoLevel.discoPhase = value; }

                commSvc.UpdateOutputBase(ModuleIndex, isSingMode ? lmCommProtocol.lmOutputBaseParam.singEchoLevelPhase : lmCommProtocol.lmOutputBaseParam.discoEchoLevelPhase, lmUtility.lmUtility.Bool2Short(value));
            }
        }

        /// <summary>
        /// Level for the reverb signal
        /// </summary>
        public short reverbLevel
        {
            get
            {
                if (isSingMode) { return _reverbLevel.sing; }
                else { return _reverbLevel.disco; }
            }
            set
            {
                if (isSingMode) { _reverbLevel.sing = value; }
                else { _reverbLevel.disco = value; }

                commSvc.UpdateOutputBase(ModuleIndex, isSingMode ? lmCommProtocol.lmOutputBaseParam.singReverbLevel : lmCommProtocol.lmOutputBaseParam.discoReverbLevel, value);
            }
        }

        /// <summary>
        /// Level Phase for the reverb signal
        /// </summary>
        public bool reverbLevelPhase
        {
            get
            {
                if (isSingMode) { return _reverbLevel.singPhase; }
                else { return _reverbLevel.discoPhase; }
            }
            set
            {
                if (isSingMode) { _reverbLevel.singPhase = value; }
                else { _reverbLevel.discoPhase = value; }

                commSvc.UpdateOutputBase(ModuleIndex, isSingMode ? lmCommProtocol.lmOutputBaseParam.singReverbLevelPhase : lmCommProtocol.lmOutputBaseParam.discoReverbLevelPhase, lmUtility.lmUtility.Bool2Short(value));
            }
        }

        #endregion


        #region HPF

        /// <summary>
        /// Get/Set Type of HPF filter point
        /// </summary>
        public lmFMode _hpfType
        {
            get { return hpf.mode; }
            set { hpf.mode = value; }
        }

        /// <summary>
        /// Get/Set Frequency of HPF filter point, low level
        /// </summary>
        public short _hpfFreq
        {
            // This raw accessor works on hpf.EQ.freqIndex directly, with no clamp and no send.
            // hpfFreq_ adds the clamp, and hpfFreq adds the send.
            get { return hpf.EQ.freqIndex; }
            set { hpf.EQ.freqIndex = value; }
        }

        /// <summary>
        /// Set Frequency of HPF filter point, high level
        /// </summary>
        public short hpfFreq_
        {
            set
            {
                // The value passes through ConstrainValue with the range 0 to MAX_HPF (362) before
                // it is stored. It is not sent here; callers that need the change sent use
                // hpfFreq.
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_HPF);
                _hpfFreq = value;
            }
        }

        /// <summary>
        /// Get/Set Q of HPF filter point, low level
        /// </summary>
        public short _hpfQ
        {
            get { return hpf.EQ.QIndex; }
            set { hpf.EQ.QIndex = value; }
        }

        /// <summary>
        /// Set Q of HPF filter point, high level
        /// </summary>
        public short hpfQ_
        {
            set
            {
                // The Q index passes through ConstrainValue with the range 0 to MAX_Q (23) and is
                // stored without being sent. lpfQ_ below uses the same bound.
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_Q);
                _hpfQ = value;
            }
        }

        #endregion


        #region LPF

        /// <summary>
        /// Get/Set Type of LPF filter point
        /// </summary>
        public lmFMode _lpfType
        {
            get { return lpf.mode; }
            set { lpf.mode = value; }
        }

        /// <summary>
        /// Set Frequency of LPF filter point, high level
        /// </summary>
        public short lpfFreq_
        {
            set
            {
                // The value passes through ConstrainValue with the range 0 to 362 before _lpfFreq
                // adds lpfIndexOffset. The bound therefore applies to the relative index, not the
                // stored one.
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_LPF);
                _lpfFreq = value;
            }
        }

        /// <summary>
        /// Get/Set Frequency of LPF filter point, low level
        /// </summary>
        public short _lpfFreq
        {
            // The get and set are inverses while the offset stays the same. If lpfIndexOffset is
            // 5, setting 3 stores 8 in freqIndex, and reading gives back 8 - 5 = 3.
            get { return (short)(lpf.EQ.freqIndex - lpfIndexOffset); }
            set { lpf.EQ.freqIndex = (short)(value + lpfIndexOffset); }
        }

        /// <summary>
        /// Set Q of LPF filter point, high level
        /// </summary>
        public short lpfQ_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_Q);
                _lpfQ = value;
            }
        }

        /// <summary>
        /// Get/Set Q of LPF filter point, low level
        /// </summary>
        public short _lpfQ
        {
            get { return lpf.EQ.QIndex; }
            set { lpf.EQ.QIndex = value; }
        }

        #endregion


        #region Comm Wrapper

        /// <summary>
        /// HPF mode accessor
        /// </summary>
        public lmFMode hpfType
        {
            get { return _hpfType; }
            set
            {
                _hpfType = value;
                // The setter writes the local mode first and then sends it cast to short, using
                // hpfModeAddr. That address stays Byte.MaxValue unless the derived constructor set
                // it.
                commSvc.UpdateOutput(ModuleIndex, hpfModeAddr, (short)_hpfType);
            }
        }

        /// <summary>
        /// HPF frequency accessor
        /// </summary>
        public short hpfFreq
        {
            get { return _hpfFreq; }
            set
            {
                _hpfFreq = value;
                // The raw value is stored and sent with no range check; hpfFreq_ is the clamped
                // path, and it does not send.
                commSvc.UpdateOutput(ModuleIndex, hpfFreqAddr, value);
            }
        }

        /// <summary>
        /// HPF Q accessor
        /// </summary>
        public short hpfQ
        {
            get { return _hpfQ; }
            set
            {
                _hpfQ = value;
                commSvc.UpdateOutput(ModuleIndex, hpfQAddr, value);
            }
        }

        /// <summary>
        /// LPF mode accessor
        /// </summary>
        public lmFMode lpfType
        {
            get { return _lpfType; }
            set
            {
                _lpfType = value;
                commSvc.UpdateOutput(ModuleIndex, lpfModeAddr, (short)value);
            }
        }

        /// <summary>
        /// LPF frequency accessor
        /// </summary>
        public short lpfFreq
        {
            get { return _lpfFreq; }
            set
            {
                _lpfFreq = value;
                // Like lpfFreq_, the value sent is the GUI-relative index. The offset is added
                // only to the locally stored freqIndex.
                commSvc.UpdateOutput(ModuleIndex, lpfFreqAddr, value);
            }
        }

        /// <summary>
        /// LPF Q accessor
        /// </summary>
        public short lpfQ
        {
            get { return _lpfQ; }
            set
            {
                _lpfQ = value;
                commSvc.UpdateOutput(ModuleIndex, lpfQAddr, value);
            }
        }

        /// <summary>
        /// Attack Time high level accessor
        /// </summary>
        public short at_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_AT);
                _at = value;
            }
        }

        /// <summary>
        /// Attack Time accessor
        /// </summary>
        public short at
        {
            get { return _at; }
            set
            {
                // The order matters: at_ clamps into _at, and the send then reads _at, so the
                // value sent is the clamped one. For example, 20 is sent as 15 if ConstrainValue
                // caps at its upper bound. rt, al and lr follow the same pattern.
                at_ = value;
                commSvc.UpdateOutput(ModuleIndex, atAddr, _at);
            }
        }

        /// <summary>
        /// Release Time high level accessor
        /// </summary>
        public short rt_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_RT);
                _rt = value;
            }
        }

        /// <summary>
        /// Release Time accessor
        /// </summary>
        public short rt
        {
            get { return _rt; }
            set
            {
                rt_ = value;
                commSvc.UpdateOutput(ModuleIndex, rtAddr, _rt);
            }
        }

        /// <summary>
        /// Attack Level high level accessor
        /// </summary>
        public short al_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_AL);
                _al = value;
            }
        }

        /// <summary>
        /// Attack Level accessor
        /// </summary>
        public short al
        {
            get { return _al; }
            set
            {
                al_ = value;
                commSvc.UpdateOutput(ModuleIndex, alAddr, _al);
            }
        }

        /// <summary>
        /// LR Ratio high level accessor
        /// </summary>
        public short lr_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_RATIO);
                _lr = value;
            }
        }

        /// <summary>
        /// LR Ratio accessor
        /// </summary>
        public short lr
        {
            get { return _lr; }
            set
            {
                lr_ = value;
                commSvc.UpdateOutput(ModuleIndex, ratioAddr, _lr);
            }
        }

        #endregion


        #region Misc Accessors

        public lmMode mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        #endregion


        #region EQ Wrappers

        /// <summary>
        /// Resets all the EQs
        /// </summary>
        public void ResetEQs()
        {
            // The override first rebuilds the local bands, and then the whole EQs array is sent.
            // Reversing the calls would send the values from before the reset.
            ResetAllEQs();
            UpdateResetEQs();
        }

        /// <summary>
        /// In the base class this does nothing, so ResetEQs only resends the current bands. Each
        /// leaf class overrides it to reset its own bands and put back its band frequencies.
        /// </summary>
        protected virtual void ResetAllEQs() { }                                            // Allows override for derived classes


        /// <summary>
        /// Updates the EQ configuration
        /// </summary>
        protected void UpdateResetEQs()
        {
            // The whole band array for this module is sent in one call. lmOutput.UpdateEQ sends
            // just one band.
            commSvc.UpdateModuleEQs(ModuleIndex, EQs);
        }

        #endregion


        #endregion

    }

    #endregion


    #region lmOutput Abstract Module

    /// <summary>
    /// This is the base for outputs with separate left and right channels. The two leaf classes
    /// that derive from it give it 5 bands and 3 bands.
    /// </summary>
    public abstract class lmOutput : lmOutputBase
    {
        #region Configuration

        #region Delay / Mute

        public short _leftChDelay;
        public short _rightChDelay;
        public bool _leftChMute;
        public bool _rightChMute;

        #endregion


        #region EQ

        public void UpdateEQ(lmEQ.lmEQ EQ)
        {
            // This sends a single band under this module's index. The band passed in is not
            // checked against EQs.
            commSvc.UpdateEQ(ModuleIndex, EQ);
        }

        #endregion


        #region Comm Abstract Offsets

        /// <summary>
        /// These four channel addresses default to 0 until lmMainOutput or lmSUROutput assigns
        /// them.
        /// </summary>
        protected byte leftChDelayAddr;
        protected byte rightChDelayAddr;
        protected byte leftChMuteAddr;
        protected byte rightChMuteAddr;

        #endregion


        #endregion


        // Constructor
        public lmOutput(int bandCount, short moduleIndex)
            : base(bandCount, moduleIndex)
        {
            // Handles the fact that some modules do not have access to all the filters
            _FilterPoints = new lmFPoint[] { hpf };

            // lmOutput outputs expose only the high-pass point, so the low-pass point exists but
            // is not in FilterPoints. The base-class HPF mode is changed here to USER12dB.
            hpf.mode = lmFMode.USER12dB;
        }

        #region Utility

        /// <summary>
        /// High Level EQ index accessor
        /// </summary>
        public short currEQIndex
        {
            get { return _currEQIndex; }
            // The EQ index is limited to the valid band range, for example 0 to 4 for the five
            // main bands. Unlike lmAUX.currEQIndex, it is stored only and never sent.
            set { _currEQIndex = lmUtility.lmUtility.ConstrainValue(value, 0, (short)(BandCount - 1)); }
        }

        /// <summary>
        /// Left Channel Delay high level accessor
        /// </summary>
        public short leftChDelay_
        {
            set
            {
                // Delays pass through ConstrainValue with the range 0 to MAX_CH_DELAY (500) and
                // are not sent. rightChDelay_ uses the same bound.
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_CH_DELAY);
                _leftChDelay = value;
            }
        }

        /// <summary>
        /// Right Channel Delay high level accessor
        /// </summary>
        public short rightChDelay_
        {
            set
            {
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_CH_DELAY);
                _rightChDelay = value;
            }
        }

        #endregion


        #region Comm wrapper

        /// <summary>
        /// Left Channel Delay accessor
        /// </summary>
        public short leftChDelay
        {
            get { return _leftChDelay; }
            set
            {
                // The plain delay setter stores and sends the value without the 0 to 500 bound
                // that leftChDelay_ applies.
                _leftChDelay = value;
                commSvc.UpdateOutput(ModuleIndex, leftChDelayAddr, value);
            }
        }

        /// <summary>
        /// Right Channel Delay accessor
        /// </summary>
        public short rightChDelay
        {
            get { return _rightChDelay; }
            set
            {
                _rightChDelay = value;
                commSvc.UpdateOutput(ModuleIndex, rightChDelayAddr, value);
            }
        }

        /// <summary>
        /// Left Channel Mute accessor
        /// </summary>
        public bool leftChMute
        {
            get { return _leftChMute; }
            set
            {
                _leftChMute = value;
                commSvc.UpdateOutput(ModuleIndex, leftChMuteAddr, lmUtility.lmUtility.Bool2Short(value));
            }
        }

        /// <summary>
        /// Right Channel Mute accessor
        /// </summary>
        public bool rightChMute
        {
            get { return _rightChMute; }
            set
            {
                _rightChMute = value;
                commSvc.UpdateOutput(ModuleIndex, rightChMuteAddr, lmUtility.lmUtility.Bool2Short(value));
            }
        }

        /// <summary>
        /// EQ Pass mode accessor
        /// </summary>
        public bool isPass
        {
            get { return _isPass; }
            set
            {
                _isPass = value;
                // Pass state is sent as a short from Bool2Short at isPassAddr, which each leaf
                // constructor sets: 29 for the main output and 27 for surround.
                commSvc.UpdateOutput(ModuleIndex, isPassAddr, lmUtility.lmUtility.Bool2Short(value));
            }
        }

        #endregion

    }

    #endregion


    #region MainOutput Module

    /// <summary>
    /// Handles all the Main Output module functionality.
    /// </summary>
    public class lmMainOutput : lmOutput
    {
        #region Constants

        /// <summary>
        /// BAND_COUNT sizes EQs and bounds currEQIndex. MODULE_INDEX is the ModuleIndex that goes
        /// with every send from this output.
        /// </summary>
        public const int BAND_COUNT = 5;
        public const int MODULE_INDEX = 5;

        public static readonly float[] frequencies = { 32.5f, 143f, 642f, 2940f, 12500f };

        #endregion


        // Constructor
        public lmMainOutput()
            : base(BAND_COUNT, MODULE_INDEX)
        {
            // Initialize filters
            EQs = new lmEQ.lmEQ[BandCount];
            // The bands are built after base() returns, because the base constructors leave EQs
            // unassigned. Each band gets its position and the matching entry of frequencies.
            for (int i = 0; i < BandCount; i++)
            {
                EQs[i] = new lmEQ.lmEQ();
                EQs[i].index = i;
                EQs[i].freq = frequencies[i];
            }

            // Asign mem map offsets
            hpfFreqAddr = 16;

            // The main output uses offsets 20 to 29 in this order. Only the HPF frequency sits
            // below them, at 16.
            atAddr = 20;
            rtAddr = 21;
            alAddr = 22;
            ratioAddr = 23;

            leftChDelayAddr = 24;
            rightChDelayAddr = 25;
            leftChMuteAddr = 26;
            rightChMuteAddr = 27;

            currEQIndexAddr = 28;
            isPassAddr = 29;
        }


        protected override void ResetAllEQs()
        {
            for (int i = 0; i < BandCount; i++)
            {
                // Reset is followed by setting freq again, so each band ends up with its
                // frequencies entry whatever Reset does to freq. The sub, center and surround
                // overrides do the same.
                EQs[i].Reset();
                EQs[i].freq = frequencies[i];
            }
        }

    }

    #endregion


    #region lmAUX Abstract Module

    /// <summary>
    /// Handles the basic AUX Module functionality. Not all of the Output Modules conform to this
    /// specification.
    /// </summary>
    public class lmAUX : lmOutputBase
    {
        #region Constants

        /// <summary>
        /// Every lmAUX-derived output has three bands, and the constructor passes this count to the
        /// base.
        /// </summary>
        public const int BAND_COUNT = 3;

        #endregion


        #region Configuration

        /// <summary>
        /// A single delay and mute apply to the whole output, instead of the left and right pairs
        /// in lmOutput.
        /// </summary>
        public short _delay;
        public bool _mute;

        #endregion


        #region Comm Abstract Offsets

        /// <summary>
        /// These addresses are 0 until a derived constructor assigns them. Both lmSUBOutput and
        /// lmCenterOutput set them to 24 and 25.
        /// </summary>
        protected byte delayAddr;
        protected byte muteAddr;

        #endregion


        // Constructor
        public lmAUX(short moduleIndex)
            : base(BAND_COUNT, moduleIndex)
        {
            // Initialize filters
            EQs = new lmEQ.lmEQ[BandCount];
            // The bands get only their index here. Derived constructors fill in freq after this
            // constructor returns, because they run after it.
            for (int i = 0; i < BandCount; i++)
            {
                EQs[i] = new lmEQ.lmEQ();
                EQs[i].index = i;
            }
        }

        #region Utility

        /// <summary>
        /// High Level Delay accessor
        /// </summary>
        public short delay_
        {
            set
            {
                // The delay passes through ConstrainValue with the range 0 to MAX_CH_DELAY (500)
                // and is not sent. The delay setter below sends the raw value instead.
                value = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_CH_DELAY);
                _delay = value;
            }
        }
        #endregion


        #region Comm Wrappers

        /// <summary>
        /// Delay accessor
        /// </summary>
        public short delay
        {
            get { return _delay; }
            set
            {
                // The raw delay is stored and sent with no range check; delay_ is the clamped path
                // that does not send.
                _delay = value;
                commSvc.UpdateOutput(ModuleIndex, delayAddr, value);
            }
        }


        /// <summary>
        /// Mute accessor
        /// </summary>
        public bool mute
        {
            get { return _mute; }
            set
            {
                _mute = value;
                commSvc.UpdateOutput(ModuleIndex, muteAddr, lmUtility.lmUtility.Bool2Short(value));
            }
        }


        /// <summary>
        /// EQ Pass Access
        /// </summary>
        public bool isPass
        {
            get { return _isPass; }
            set
            {
                _isPass = value;
                commSvc.UpdateOutput(ModuleIndex, isPassAddr, lmUtility.lmUtility.Bool2Short(value));
            }
        }


        /// <summary>
        /// High Level EQ index accessor
        /// </summary>
        public short currEQIndex_
        {
            // The clamped EQ index uses EQCount and is stored only. The plain currEQIndex setter
            // below sends but does not clamp.
            set { _currEQIndex = lmUtility.lmUtility.ConstrainValue(value, 0, (short)(EQCount - 1)); }
        }

        /// <summary>
        /// EQ index accessor
        /// </summary>
        public short currEQIndex
        {
            get { return _currEQIndex; }
            set
            {
                // Unlike lmOutput.currEQIndex, this setter sends the index at currEQIndexAddr,
                // which is 26 for both the sub and center outputs.
                _currEQIndex = value;
                commSvc.UpdateOutput(ModuleIndex, currEQIndexAddr, value);
            }
        }

        #endregion

    }

    #endregion


    #region SUBOutput Module

    /// <summary>
    /// Handles all SUBOutput Module functionality.
    /// </summary>
    public class lmSUBOutput : lmAUX
    {
        #region Constants

        /// <summary>
        /// These three entries replace the freq values that lmAUX left unset. The sub output uses
        /// module index 6.
        /// </summary>
        public const int MODULE_INDEX = 6;

        public static readonly float[] frequencies = { 19.7f, 78.7f, 236f };

        #endregion


        // Constructor
        public lmSUBOutput()
            : base(MODULE_INDEX)
        {
            // Initialize frequencies
            for (int i = 0; i < BandCount; i++)
            {
                // EQs already exists at this point, because the lmAUX constructor ran first and
                // created all three bands.
                EQs[i].freq = frequencies[i];
            }

            // Override to Bessel 24 for SUB
            hpf.mode = lmFMode.Bessel24dB;
            // The sub output is the only one that overrides both filter modes and lists both
            // points in _FilterPoints. Their positions, 0 for hpf and 1 for lpf, match HPF_INDEX
            // and LPF_INDEX.
            lpf.mode = lmFMode.Bessel24dB;

            // Assign all filters
            _FilterPoints = new lmFPoint[] { hpf, lpf };

            // Asign mem map offsets
            hpfModeAddr = 8;
            // Each filter parameter has an offset two apart from the next, from 8 to 18. The
            // dynamics, delay, mute and EQ offsets then run one apart from 20 to 27.
            hpfFreqAddr = 10;
            hpfQAddr = 12;

            lpfModeAddr = 14;
            lpfFreqAddr = 16;
            lpfQAddr = 18;

            atAddr = 20;
            rtAddr = 21;
            alAddr = 22;
            ratioAddr = 23;

            delayAddr = 24;
            muteAddr = 25;

            currEQIndexAddr = 26;
            isPassAddr = 27;
        }


        protected override void ResetAllEQs()
        {
            for (int i = 0; i < BandCount; i++)
            {
                // The sub band frequencies are restored after each Reset, before ResetEQs sends
                // the array.
                EQs[i].Reset();
                EQs[i].freq = frequencies[i];
            }
        }

    }

    #endregion


    #region CenterOutput

    /// <summary>
    /// Handles all the CenterOutput Module functionality.
    /// </summary>
    public class lmCenterOutput : lmAUX
    {
        #region Constants

        /// <summary>
        /// The center output uses module index 6 + 1 = 7. Its band frequencies are the same three
        /// values as the surround output's.
        /// </summary>
        public const int MODULE_INDEX = 7;

        public static readonly float[] frequencies = { 78.7f, 981f, 11800f };

        #endregion


        // Constructor
        public lmCenterOutput()
            : base(MODULE_INDEX)
        {
            // Initialize frequencies
            for (int i = 0; i < BandCount; i++)
            {
                // Only freq is filled in here; the band index was already set by the lmAUX
                // constructor.
                EQs[i].freq = frequencies[i];
            }

            // Override to USER for Center
            hpf.mode = lmFMode.USER24dB;

            // Assign all filters
            _FilterPoints = new lmFPoint[] { hpf };

            // Asign mem map offsets
            hpfFreqAddr = 16;

            // The center output sets only hpfFreqAddr among the filter addresses. The other filter
            // addresses keep Byte.MaxValue, and the rest of its layout matches the sub output's
            // from 20 to 27.
            atAddr = 20;
            rtAddr = 21;
            alAddr = 22;
            ratioAddr = 23;

            delayAddr = 24;
            muteAddr = 25;

            currEQIndexAddr = 26;
            isPassAddr = 27;
        }


        protected override void ResetAllEQs()
        {
            for (int i = 0; i < BandCount; i++)
            {
                // The center frequencies are restored after each Reset, in the same way as the
                // other outputs.
                EQs[i].Reset();
                EQs[i].freq = frequencies[i];
            }
        }

    }

    #endregion


    #region SUROutput

    /// <summary>
    /// Handles all the SUROutput Module functionality.
    /// </summary>
    public class lmSUROutput : lmOutput
    {
        #region Constants

        /// <summary>
        /// The surround output derives from lmOutput, so it has left and right delay and mute, but
        /// only three bands, as the AUX outputs do.
        /// </summary>
        public const int BAND_COUNT = 3;
        public const int MODULE_INDEX = 8;

        public static readonly float[] frequencies = { 78.7f, 981f, 11800f };

        #endregion


        // Constructor
        public lmSUROutput()
            : base(BAND_COUNT, MODULE_INDEX)
        {
            // Initialize filters
            EQs = new lmEQ.lmEQ[BandCount];
            // This repeats the main output's band setup with three surround frequencies, because
            // lmOutput does not create EQs itself.
            for (int i = 0; i < BandCount; i++)
            {
                EQs[i] = new lmEQ.lmEQ();
                EQs[i].index = i;
                EQs[i].freq = frequencies[i];
            }

            // Asign mem map offsets
            hpfFreqAddr = 16;

            // These offsets sit two lower than the main output's: dynamics at 18 to 21 and
            // channels at 22 to 25. The EQ index and pass flag end at 26 and 27.
            atAddr = 18;
            rtAddr = 19;
            alAddr = 20;
            ratioAddr = 21;

            leftChDelayAddr = 22;
            rightChDelayAddr = 23;
            leftChMuteAddr = 24;
            rightChMuteAddr = 25;

            currEQIndexAddr = 26;
            isPassAddr = 27;
        }


        protected override void ResetAllEQs()
        {
            for (int i = 0; i < BandCount; i++)
            {
                // The surround frequencies are restored after each Reset, as in the other outputs.
                EQs[i].Reset();
                EQs[i].freq = frequencies[i];
            }
        }

    }

    #endregion

}
