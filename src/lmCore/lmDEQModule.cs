/*
 * Models a three-band dynamic EQ with separate Sing and Disco banks; each band is an lmDEQ that
 * wraps an lmEQ plus compressor-style settings. The active bank is not stored here. workSelect
 * reads and writes the music module from lmModules.GetInstance(), so switching Sing or Disco there
 * switches it here too. Each Update method checks the band index, changes that band in the active
 * bank and sends it with a tag naming the changed field. The two subclasses fix the module index
 * sent with every update.
 */
using lmUtility;
using lmComm;
using lmEQ;
using lmEffector;//Compressor

namespace lmCore {
	///多功能EQ with compressor :
	///3段的EQ器作为功能
	///模块的压缩器作为功能
	/// 参数使用 d:deq
	public class lmDEQBase : lmModuleBase { 


		private const int BAND_COUNT = 3;

		public static readonly float[] frequencies = { 78.7F, 981F, 11800F };

		private short _currSingEQIndex = 0;
		public lmDEQ[] singDEQs;

		private short _currDiscoEQIndex = 0;
		public lmDEQ[] discoDEQs;



		/// <summary>
		/// Both banks start identical, with band i at frequencies[i], so band 1 is at 981 Hz.
		/// </summary>
		public lmDEQBase(short moduleIndex)
			: base(BAND_COUNT,moduleIndex) {
			singDEQs = new lmDEQ[BandCount];
			discoDEQs = new lmDEQ[BandCount];
			for (int i = 0; i < BandCount; i++) {
				singDEQs[i] = new lmDEQ();
				singDEQs[i].EQ = new lmEQ.lmEQ();
				singDEQs[i].EQ.index = i;
				singDEQs[i].EQ.freq = frequencies[i];

				discoDEQs[i] = new lmDEQ();
				discoDEQs[i].EQ = new lmEQ.lmEQ();
				discoDEQs[i].EQ.index = i;
				discoDEQs[i].EQ.freq = frequencies[i];
			}
		}
		public short currSingEQIndex {
			get {
				return _currSingEQIndex;
			}
			set {
				_currSingEQIndex = lmUtility.lmUtility.ConstrainValue(value, 0, BAND_COUNT - 1);
			}
		}
		public short currDiscoEQIndex {
			get {
				return _currDiscoEQIndex;
			}
			set {
				_currDiscoEQIndex = lmUtility.lmUtility.ConstrainValue(value, 0, BAND_COUNT - 1);
			}
		}
		public lmWorkSelect workSelect {
			get {
				return lmModules.GetInstance().music.workSelect;
			}
			// Setting this changes the music module's work select and sends it, which also
			// switches the music EQ bank.
			set {
				lmModules.GetInstance().music.workSelect = value;
			}
		}
		public lmDEQ[] DEQ {
			get {
				if (workSelect == lmWorkSelect.Sing) {
					return singDEQs;
				} else {
					return discoDEQs;
				}
			}
		}
		public short currEQIndex {
			get {
				if (workSelect == lmWorkSelect.Sing) {
					return _currSingEQIndex;
				} else {
					return _currDiscoEQIndex;
				}
			}
			// Clamps to 0..2 and stores into the index of the active bank only; for example, 5
			// becomes 2.
			set {
				short val = lmUtility.lmUtility.ConstrainValue(value, 0, BAND_COUNT - 1);
				if (workSelect == lmWorkSelect.Sing) {
					_currSingEQIndex = val;
				} else {
					_currDiscoEQIndex = val;
				}
			}
		}



		/// <summary>
		/// Indices outside 0..BandCount-1 are ignored, with nothing stored or sent. The same check
		/// guards every Update method below.
		/// </summary>
		public void UpdateIsPass(int deqIndex, bool isPass) {
			if( deqIndex>=0 && deqIndex<BandCount ) {
				DEQ[deqIndex].isPass = isPass;
				commSvc.UpdateDEQIsPass(ModuleIndex, deqIndex, isPass);
			}
		}

		public void UpdateCM(int deqIndex, lmDEQControlMode cm) {
			if (deqIndex >= 0 && deqIndex < BandCount) {
				DEQ[deqIndex].controlMode = cm;
				commSvc.UpdateDEQ(ModuleIndex, DEQ[deqIndex], lmCommProtocol.lmDEQParam.cm);
			}
		}
		public void UpdateAT(int deqIndex, short at) {
			if (deqIndex >= 0 && deqIndex < BandCount) {
				DEQ[deqIndex].attackTimeIndex = at;
				commSvc.UpdateDEQ(ModuleIndex, DEQ[deqIndex], lmCommProtocol.lmDEQParam.at);
			}
		}
		public void UpdateRT(int deqIndex, short rt) {
			if (deqIndex >= 0 && deqIndex < BandCount) {
				DEQ[deqIndex].releaseTimeIndex = rt;
				commSvc.UpdateDEQ(ModuleIndex, DEQ[deqIndex], lmCommProtocol.lmDEQParam.rt);
			}
		}
		public void UpdateAL(int deqIndex, short al) {
			if (deqIndex >= 0 && deqIndex < BandCount) {
				DEQ[deqIndex].attackLevelIndex = al;
				commSvc.UpdateDEQ(ModuleIndex, DEQ[deqIndex], lmCommProtocol.lmDEQParam.al);
			}
		}
		/// <summary>
		/// The dynamic scale is sent under the dr parameter tag.
		/// </summary>
		public void UpdateDS(int deqIndex, short ds) {
			if (deqIndex >= 0 && deqIndex < BandCount) {
				DEQ[deqIndex].dynamicScaleIndex = ds;
				commSvc.UpdateDEQ(ModuleIndex, DEQ[deqIndex], lmCommProtocol.lmDEQParam.dr);
			}
		}
		/// <summary>
		/// Only stores the mode in the active band; no UpdateDEQ call follows.
		/// </summary>
		public void UpdateDM(int deqIndex, lmDynamicMode dm) {
			if (deqIndex >= 0 && deqIndex < BandCount) {
				DEQ[deqIndex].dynamicMode = dm;
			}
		}
	}

	/// <summary>
	/// Music 模块内置的 DEQ 模块，操作对象
	/// </summary>
	public class lmMusicDEQModule : lmDEQBase {
		/// <summary>
		/// Module index sent with every update from this DEQ.
		/// </summary>
		public const int MODULE_INDEX = 2;
		public lmMusicDEQModule()
			: base(MODULE_INDEX) {
		}
	}

	/// <summary>
	/// Mic 模块 内置的 DEQ 模块，操作对象
	/// </summary>
	public class lmMICDEQModule : lmDEQBase {
		public const int MODULE_INDEX = 3;
		public lmMICDEQModule()
			: base(MODULE_INDEX) {
		}

	}

}
