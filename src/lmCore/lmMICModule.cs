/*
 * Holds the microphone section: a fifteen-band EQ, one high-pass filter point, feedback and mute
 * levels, and a compressor. The static constructor builds the list of HPF choices once. Each
 * instance keeps the HPF as a frequency index inside _FilterPoints[HPF_INDEX]. Setters without an
 * underscore send hpf, fbe, the compressor fields and the pass flag to the device through commSvc,
 * while the underscore setters clamp to each range and only store. Neither mute setter sends
 * anything.
 */
using System.Collections.Generic;

using lmUtility;
using lmComm;
using lmEQ;
using lmEffector;

namespace lmCore {
	/// <summary>
	/// mic 模块 操作 对象
	/// HPF : 屏蔽频点
	/// EQs : 15段均衡器
	/// 参数使用 m:mix
	/// </summary>
	public class lmMICModule : lmModuleBase {

		/// <summary>
		/// 频段设置
		/// </summary>
		public static readonly float[] frequencies = { 20.5F, 31.9F, 50.6F, 80.3F, 125F, 198F, 315F, 490F, 721F, 1240F, 1920F, 3050F, 4940F, 7550F, 12000F };

		private const int BAND_COUNT = 15;

		public short _currEQIndex = 0;
		public bool _isPass;
		/// <summary>
		///hpf参数
		/// </summary>
		private const short MAX_HPF = 143;

		/// <summary>
		/// M5: mic index: 1, M10:2
		/// </summary>
		public const int MODULE_INDEX = 1;
		/// <summary>
		/// 参数的数组下标定义
		/// </summary>
		public const int HPF_INDEX = 0;
		/// <summary>
		/// Both start at index 2, into MIC_FBEs and MIC_MUTEs respectively.
		/// </summary>
		public short _fbe = 2;
		public short _mute = 2;
		public Compressor compressor = new Compressor();
		public lmEQ.lmEQ[] EQs;
		/// <summary>
		/// This is the only filter point, the high-pass. _hpf, hpf and hpf_ all read or write its
		/// EQ.freqIndex.
		/// </summary>
		public lmFPoint[] _FilterPoints = new lmFPoint[] {
			new lmFPoint(lmFPointType.Highpass, MaxHPFFreq),
		};
		/// <summary>
		/// HPF freq of mic mode
		/// </summary>
		public const float MaxHPFFreq = 303F;

		/// <summary>
		/// Static field initializers run before this body, so MIC_HPFFreqs is null at first and is
		/// then replaced here. The list is "Off" followed by each eq_frequencies value up to 303
		/// Hz, formatted to one decimal, so 20.5 becomes "20.5Hz". The loop stops at the first
		/// value above the limit, which assumes the array is in ascending order.
		/// </summary>
		static lmMICModule() {
			List<string> hpfFreqs = new List<string>();
			hpfFreqs.Add("Off");
			for (int k = 0; k < lmEQData.eq_frequencies.Length; k++) {
				if (lmEQData.eq_frequencies[k] > MaxHPFFreq) {
					break;
				}
				hpfFreqs.Add(string.Format("{0:0.0}Hz", lmEQData.eq_frequencies[k]));
			}
			MIC_HPFFreqs = hpfFreqs.ToArray();
		}

		public static readonly string[] MIC_FBEs = {
			"Off",
			"1",
			"2",
			"3"
		};
		public static readonly string[] MIC_MUTEs = {
			"0",
			"1",
			"2",
			"3",
			"4",
			"5",
			"6",
			"7",
			"8",
			"9",
			"10"
		};
		public static readonly string[] MIC_HPFFreqs = null;
		public lmMICModule()
			: base(BAND_COUNT, MODULE_INDEX) {
			EQs = new lmEQ.lmEQ[BandCount];
			for (int i = 0; i < BandCount; i++) {
				EQs[i] = new lmEQ.lmEQ();
				EQs[i].index = i;
				EQs[i].freq = frequencies[i];
			}
			// The high-pass starts at frequency index 50, inside the 0..143 range that hpf_
			// accepts.
			_FilterPoints[HPF_INDEX].EQ.freqIndex = 50;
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

		/// <summary>
		/// Stores any value without bounds. currEQIndex_ constrains it to 0..EQCount-1 instead.
		/// </summary>
		public short currEQIndex {
			get {
				return _currEQIndex;
			}
			set {
				_currEQIndex = value;
			}
		}
		/// <summary>
		/// Resets every band, restores its fixed frequency, then sends the whole array in one
		/// update.
		/// </summary>
		public void Reset() {
			for (int i = 0; i < BandCount; i++) {
				EQs[i].Reset();
				EQs[i].freq = frequencies[i];
			}
			commSvc.UpdateModuleEQs(ModuleIndex, EQs);
		}
		/// <summary>
		/// hpf参数设置
		///范围0～143
		/// </summary>
		public short _hpf {
			get {
				return _FilterPoints[HPF_INDEX].EQ.freqIndex;
			}
			set {
				_FilterPoints[HPF_INDEX].EQ.freqIndex = value;
			}
		}

		public short hpf {
			get {
				return _hpf;
			}
			set {
				_hpf = value;
				commSvc.UpdateMICParam(lmCommProtocol.lmMICParam.hpf, _hpf);
			}
		}


		public short fbe {
			get {
				return _fbe;
			}
			// Goes through fbe_, so the value is clamped to 0..3, the MIC_FBEs indices, before
			// _fbe is sent. For example, 7 is sent as 3.
			set {
				fbe_ = value;
				commSvc.UpdateMICParam(lmCommProtocol.lmMICParam.fbe, _fbe);
			}
		}

		public short mute {
			get {
				return _mute;
			}
			set {
				_mute = value;
			}
		}

		/// <summary>
		/// Clamps to 0..143 (MAX_HPF) and writes the filter point without sending.
		/// </summary>
		public short hpf_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_HPF);
				_hpf = value;
			}
		}

		public short currEQIndex_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, (short)(EQCount - 1));
				_currEQIndex = value;
			}
		}

		public short fbe_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, (short)(MIC_FBEs.Length - 1));
				_fbe = value;
			}
		}
		/// <summary>
		/// Clamps to 0..10, the indices of MIC_MUTEs.
		/// </summary>
		public short mute_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, (short)(MIC_MUTEs.Length - 1));
				_mute = value;
			}
		}
		/// <summary>
		/// at_, rt_, al_ and ratio_ write the compressor, which clamps them, with no device update.
		/// The plain properties below write the same fields and then send the stored value.
		/// </summary>
		public short at_ {
			set {
				compressor.at = value;
			}
		}
		public short rt_ {
			set {
				compressor.rt = value;
			}
		}
		public short al_ {
			set {
				compressor.al = value;
			}
		}
		public short ratio_ {
			set {
				compressor.ratio = value;
			}
		}
		public short at {
			get{
				return compressor.at;
			}
			set {
				compressor.at = value;
				commSvc.UpdateMICParam(lmCommProtocol.lmMICParam.at, compressor.at);

			}
		}
		public short rt {
			get {
				return compressor.rt;
			}
			set {
				compressor.rt = value;
				commSvc.UpdateMICParam(lmCommProtocol.lmMICParam.rt, compressor.rt);

			}
		}
		public short al {
			get {
				return compressor.al;
			}
			set {
				compressor.al = value;
				commSvc.UpdateMICParam(lmCommProtocol.lmMICParam.al, compressor.al);

			}
		}
		public short ratio {
			get {
				return compressor.ratio;
			}
			set {
				compressor.ratio = value;
				commSvc.UpdateMICParam(lmCommProtocol.lmMICParam.ratio, compressor.ratio);

			}
		}
	}
}
