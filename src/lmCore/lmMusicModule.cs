/*
 * Holds the music section's state: two seven-band EQ banks, one for Sing and one for Disco, plus a
 * work mode, a work select and a pass flag for each bank. The work select decides which bank EQs,
 * currEQIndex and isPass read and write, so changing workSelect first changes what every later EQ
 * call touches. Setters without a trailing underscore store the value and send it through commSvc.
 * The underscore setters constrain the value and only store it.
 */
using lmUtility;
using lmComm;
using lmEQ;
using lmEffector;

namespace lmCore {
	/// <summary>
	/// music 模块 操作 对象
	/// </summary>
	public class lmMusicModule : lmModuleBase {
		/// <summary>
		/// 频段设置
		/// </summary>
		public static readonly float[] frequencies = { 31.9F, 62.5F, 123F, 241F, 520F, 1020F, 2200F, 5240F, 12000F };

		private const int BAND_COUNT = 7;

		/// <summary>
		/// M5: music index: 0, M10:1
		/// </summary>
		public const int MODULE_INDEX = 0;

		public lmWorkSelect _workSelect = lmWorkSelect.Sing;

		public short _currSingEQIndex = 0;
		public bool _singEQIsPass;
		public lmEQ.lmEQ[] singEQs;

		public short _currDiscoEQIndex = 0;
		public bool _discoEQIsPass;
		public lmEQ.lmEQ[] discoEQs;

		/// <summary>
		/// HPF freq of music mode
		/// </summary>
		private const float MaxHPFFreq = 303F;

		public lmWorkMode _workMode = lmWorkMode.Manual;

		/// <summary>
		/// Both banks start identical. Band i gets index i and frequencies[i], so band 2 is 123 Hz
		/// in Sing and in Disco.
		/// </summary>
		public lmMusicModule()
			: base(BAND_COUNT, MODULE_INDEX) {
			singEQs = new lmEQ.lmEQ[BandCount];
			discoEQs = new lmEQ.lmEQ[BandCount];
			for (int i = 0; i < BandCount; i++) {
				singEQs[i] = new lmEQ.lmEQ();
				singEQs[i].index = i;
				singEQs[i].freq = frequencies[i];

				discoEQs[i] = new lmEQ.lmEQ();
				discoEQs[i].index = i;
				discoEQs[i].freq = frequencies[i];
			}
		}

		public lmEQ.lmEQ[] EQs {
			get {
				if (_workSelect == lmWorkSelect.Sing) {
					return singEQs;
				} else {
					return discoEQs;
				}
			}
		}

		public short currEQIndex {
			get {
				if (isSing) {
					return _currSingEQIndex;
				} else {
					return _currDiscoEQIndex;
				}
			}
			// Values outside 0..EQCount-1 are ignored rather than clamped, so the old index stays.
			// Nothing is sent to the device.
			set {
				if (!(value < 0 || value >= EQCount)) {
					if( isSing ) {
						_currSingEQIndex = value;
					} else {
						_currDiscoEQIndex = value;
					}
				}
			}
		}

		public lmWorkMode workMode {
			get {
				return _workMode;
			}
			// Stores the mode and sends it as a short via WorkMode2Short. The isAuto setter goes
			// through here, so toggling isAuto also sends.
			set {
				_workMode = value;
				commSvc.UpdateMusicParam(lmCommProtocol.lmMusicParam.workMode, lmUtility.lmUtility.WorkMode2Short(value));
			}
		}
		public lmWorkSelect workSelect {
			get {
				return _workSelect;
			}
			// The DEQ modules read and set this same property through lmModules, so it also
			// selects their Sing or Disco bank.
			set {
				_workSelect = value;
				commSvc.UpdateMusicParam(lmCommProtocol.lmMusicParam.workSelect, lmUtility.lmUtility.WorkSelect2Short(value));
			}
		}

		public bool isAuto {
			get {
				return workMode == lmWorkMode.Auto;
			}
			set {
				if (value) {
					workMode = lmWorkMode.Auto;
				} else {
					workMode = lmWorkMode.Manual;
				}
			}
		}

		public bool isSing {
			get {
				return workSelect == lmWorkSelect.Sing;
			}
			set {
				if (value) {
					workSelect = lmWorkSelect.Sing;
				} else {
					workSelect = lmWorkSelect.Disco;
				}
			}
		}

		public bool isPass {
			get {
				if (isSing) {
					return _singEQIsPass;
				} else {
					return _discoEQIsPass;
				}
			}
			// Writes the flag of the bank chosen by the current work select, then sends that flag
			// as read back through the getter.
			set {
				if( isSing ) {
					_singEQIsPass = value;
				} else {
					_discoEQIsPass = value;
				}
				commSvc.UpdateEQIsPass(ModuleIndex, isPass);
			}
		}
		/// <summary>
		/// reset the EQs of the current work select
		/// using the default arguments
		/// </summary>
		public void Reset() {
			// Resets only the bank of the current work select. A value other than Sing or Disco
			// resets nothing, but the current EQs are still sent.
			if (_workSelect == lmWorkSelect.Sing) {
				ResetSingEQ();
			} else if (_workSelect == lmWorkSelect.Disco) {
				ResetDiscoEQ();
			}
			commSvc.UpdateModuleEQs(ModuleIndex, EQs);
		}

		/// <summary>
		/// reset the EQs of the sing mode.
		/// using the default arguments
		/// </summary>
		public void ResetSingEQ() {
			// The frequency is restored after each band's Reset so the band stays at its fixed
			// position in frequencies. Nothing is sent here; Reset sends the bank afterwards.
			for (int i = 0; i < BandCount; i++) {
				singEQs[i].Reset();
				singEQs[i].freq = frequencies[i];
			}
		}
		/// <summary>
		/// reset the EQs of the disco mode.
		/// using the default arguments
		/// </summary>
		public void ResetDiscoEQ() {
			for (int i = 0; i < BandCount; i++) {
				discoEQs[i].Reset();
				discoEQs[i].freq = frequencies[i];
			}
		}

		/// <summary>
		/// Constrains to 0..BandCount-1 and stores without sending, whatever the current work
		/// select is; with seven bands, 9 becomes 6.
		/// </summary>
		public short currSingEQIndex_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, (short)(BandCount - 1));
				_currSingEQIndex = value;
			}
		}
		public short currDiscoEQIndex_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, (short)(BandCount - 1));
				_currDiscoEQIndex = value;
			}
		}
	}

}
