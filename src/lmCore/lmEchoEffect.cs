/*
 * Holds the echo section: a three-band EQ, a high-pass and a low-pass filter point, echo and
 * direct levels with phase flags, and delay, repeat and right-channel timing values. The static
 * constructor builds the HPF and LPF choice lists. The LPF is kept internally as a
 * filter-frequency index shifted by lpfIndexOffset. Plain setters store the value and send it
 * through UpdateEchoEffect without range checks. The underscore setters clamp to the MAX_
 * constants and only store, so storing a checked value and sending it are separate steps.
 */
using System;
using System.Collections.Generic;
using lmUtility;
using lmComm;
using lmEQ;
using lmEffector;

namespace lmCore {
	/// <summary>
	/// echo模块 操作 对象
	/// _FilterPoints
	/// EQs
	/// 参数使用e:eco
	/// </summary>
	public class lmEchoEffect : lmModuleBase {
		/// <summary>
		/// 频段设置
		/// </summary>
		static readonly float[] frequencies = { 32.5F, 143F, 642F, 2940F, 12500F };

		private const int BAND_COUNT = 3;

		/// <summary>
		/// M5: Echo,/Fx/Effect index: 3, M10: 4
		/// </summary>
		public const int MODULE_INDEX = 3;
		/// <summary>
		/// HPF freq of echo mode
		/// </summary>
		public const float MaxHPFFreq = 1000F;

		public const int HPF_INDEX = 0;
		/// <summary>
		/// Clamp bounds used by the underscore setters: levels 0..100, HPF 0..205, LPF 0..65,
		/// pre-delay and delay time 0..250, repeat 0..90, right-channel delay 0..100 and
		/// right-channel pre-delay 0..50.
		/// </summary>
		private const int MAX_LEVEL = 100;
		private const int MAX_HPF = 205;
		private const int MAX_LPF = 65;
		public const int LPF_INDEX = 1;
		private const int MAX_DELAY = 250;
		private const int MAX_REPEAT = 90;
		private const int MAX_R_CH_DELAY = 100;
		private const int MAX_R_CH_PRE_DELAY = 50;
		public bool _echoLevelPhase;
		public short _echoLevel;
		public bool _directLevelPhase;
		public short _directLevel;
		public short _echoPreDelay;
		public short _echoRChPreDelay;
		public short _currEQIndex = 0;
		public bool _isPass;
		public lmEQ.lmEQ[] EQs;
		/// <summary>
		/// modulespecialparams,echo的特殊功能和参数
		/// </summary>
		public short _echoDelayTime = 100;
		/// <summary>
		/// Starting values are delay time 100, repeat 60 and right-channel delay 50, all inside
		/// their clamp ranges.
		/// </summary>
		public short _echoRepeat = 60;
		public short _echoRChDelayTime = 50;

		/// <summary>
		/// Position 0 is the high-pass and position 1 the low-pass, matching HPF_INDEX and
		/// LPF_INDEX.
		/// </summary>
		public lmFPoint[] _FilterPoints = new lmFPoint[] {
			new lmFPoint(lmFPointType.Highpass,MaxHPFFreq),
			new lmFPoint(lmFPointType.Lowpass,MinLPFFreq,MaxLPFFreq),
		};

		/// <summary>
		/// Min freq of Echo-effect mode
		/// </summary>
		public const float MinLPFFreq=5990F;
		/// <summary>
		/// Max freq of Echo-effect mode
		/// </summary>
		public const float MaxLPFFreq = 22000F;
		public static readonly string[] EFFECT_HPFFreqs = null;
		public static readonly string[] EFFECT_LPFFreqs = null;

		/// <summary>
		/// HPF list: "Off", then every eq_frequencies value up to 1000 Hz, stopping at the first
		/// larger one. LPF list: every eq_frequencies value from 5990 Hz up, leaving out the last
		/// array element, then "Off" appended last. So on the LPF list "Off" is the highest
		/// position, not the first.
		/// </summary>
		static lmEchoEffect(){
			List<string> hpftemp = new List<string>();
			hpftemp.Add("Off");
			for(int j=0;j<lmEQData.eq_frequencies.Length;j++){
				if (lmEQData.eq_frequencies[j] > MaxHPFFreq) {
					break;
				}
				hpftemp.Add(string.Format("{0:0.0}Hz", lmEQData.eq_frequencies[j]));
			}

			EFFECT_HPFFreqs = hpftemp.ToArray();
			List<string> lpftemp = new List<string>();
			for (int n = 0; n < lmEQData.eq_frequencies.Length-1; n++) {
				if (lmEQData.eq_frequencies[n] >= MinLPFFreq) {
					lpftemp.Add(string.Format("{0:0.0}Hz", lmEQData.eq_frequencies[n]));
				}
			}
			lpftemp.Add("Off");
			EFFECT_LPFFreqs = lpftemp.ToArray();
		}
		/// <summary>
		/// The HPF starts at index 0 and the LPF at lpfIndexOffset, so echoHPF and echoLPF both
		/// read 0 after construction.
		/// </summary>
		public lmEchoEffect()
			: base(BAND_COUNT, MODULE_INDEX) {
			EQs = new lmEQ.lmEQ[BandCount];
			for (int i = 0; i < BandCount; i++) {
				EQs[i] = new lmEQ.lmEQ();
				EQs[i].index = i;
				EQs[i].freq = frequencies[i];
			}
			_FilterPoints[HPF_INDEX].EQ.freqIndex = 0;
			_FilterPoints[LPF_INDEX].EQ.freqIndex = lpfIndexOffset;
		}
		/// <summary>
		/// LPF.Value = LPF.Index + lpfIndexOffset
		/// </summary>
		public short lpfIndexOffset {
			get {
				return (short)lmEQData.CalcIndex(lmEQData.filter_freqs,MinLPFFreq);
			}
		}
		public lmFPoint[] FilterPoints {
			get {
				return _FilterPoints;
			}
		}
		public bool isPass {
			get {
				return _isPass;
			}
			set {
				_isPass = value;
				commSvc.UpdateEQIsPass(ModuleIndex, _isPass);
			}
		}

		public short currEQIndex {
			get {
				return _currEQIndex;
			}
			set {
				_currEQIndex = value;
			}
		}

		public bool echoLevelPhase {
			get {
				return _echoLevelPhase;
			}
			set {
				_echoLevelPhase = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.echoLevelPhase, lmUtility.lmUtility.Bool2Short(_echoLevelPhase));
			}
		}

		public short echoLevel {
			get {
				return _echoLevel;
			}
			set {
				_echoLevel = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.echoLevel, _echoLevel);
			}
		}

		public bool directLevelPhase {
			get {
				return _directLevelPhase;
			}
			set {
				_directLevelPhase = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.directLevelPhase, lmUtility.lmUtility.Bool2Short(_directLevelPhase));
			}
		}

		public short directLevel {
			get {
				return _directLevel;
			}
			set {
				_directLevel = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.directLevel, _directLevel);
			}
		}
		public short _echoHPF {
			get {
				return _FilterPoints[HPF_INDEX].EQ.freqIndex;
			}
			set {
				_FilterPoints[HPF_INDEX].EQ.freqIndex = value;
			}
		}
		public short _echoLPF {
			get {
				return (short) (_FilterPoints[LPF_INDEX].EQ.freqIndex-lpfIndexOffset);
			}
			set {
				_FilterPoints[LPF_INDEX].EQ.freqIndex = (short) (value + lpfIndexOffset);
			}
		}
		public short echoHPF {
			get {
				return _echoHPF;
			}
			set {
				_echoHPF = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.echoHPF, _echoHPF);
			}
		}

		/// <summary>
		/// Sends the unshifted LPF position, not the absolute filter index.
		/// </summary>
		public short echoLPF {
			get {
				return _echoLPF;
			}
			set {
				_echoLPF = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.echoLPF, _echoLPF);
			}
		}
		public short echoPreDelay {
			get {
				return _echoPreDelay;
			}
			set {
				_echoPreDelay = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.echoPreDelay, _echoPreDelay);
			}
		}
		public short echoDelayTime {
			get {
				return _echoDelayTime;
			}
			set {
				_echoDelayTime = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.echoDelayTime, _echoDelayTime);
			}
		}
		public short echoRepeat {
			get {
				return _echoRepeat;
			}
			set {
				_echoRepeat = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.echoRepeat, _echoRepeat);
			}
		}
		public short echoRChDelayTime {
			get {
				return _echoRChDelayTime;
			}
			set {
				_echoRChDelayTime = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.echoRChDelayTime, _echoRChDelayTime);
			}
		}
		public short echoRChPreDelay {
			get {
				return _echoRChPreDelay;
			}
			set {
				_echoRChPreDelay = value;
				commSvc.UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam.echoRChPreDelay, _echoRChPreDelay);
			}
		}
		/// <summary>
		/// Resets every band, restores its fixed frequency and sends the whole array in one update.
		/// </summary>
		public void ResetEQs() {
			for (int i = 0; i < BandCount; i++) {
				EQs[i].Reset();
				EQs[i].freq = frequencies[i];
			}
			commSvc.UpdateModuleEQs(ModuleIndex, EQs);
		}

		public short echoLevel_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_LEVEL);
				_echoLevel = value;
			}
		}

		public short directLevel_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_LEVEL);
				_directLevel = value;
			}
		}
		public short echoHPF_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_HPF);
				_echoHPF = value;
			}
		}

		/// <summary>
		/// The position is clamped to 0..65 before the offset is added, so the stored filter index
		/// lies between lpfIndexOffset and lpfIndexOffset+65.
		/// </summary>
		public short echoLPF_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_LPF);
				_echoLPF = value;
			}
		}
		/// <summary>
		/// Pre-delay shares MAX_DELAY with the delay time, so both clamp to 0..250; for example,
		/// 300 becomes 250.
		/// </summary>
		public short echoPreDelay_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_DELAY);
				_echoPreDelay = value;
			}
		}

		public short echoDelayTime_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_DELAY);
				_echoDelayTime = value;
			}
		}
		public short echoRepeat_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_REPEAT);
				_echoRepeat = value;
			}
		}

		public short echoRChDelayTime_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_R_CH_DELAY);
				_echoRChDelayTime = value;
			}
		}
		public short echoRChPreDelay_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_R_CH_PRE_DELAY);
				_echoRChPreDelay = value;
			}
		}

		/// <summary>
		/// Constrains to 0..EQCount-1, whereas the currEQIndex setter stores any value.
		/// </summary>
		public short currEQIndex_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, (short)(EQCount - 1));
				_currEQIndex = value;
			}
		}
	}

}
