/*
 * Holds the reverb section, which has no EQ bands. On the mic side it keeps reverb and direct
 * levels with phase flags, reverb time, pre-delay, HPF and LPF. On the music side it keeps level,
 * phase, HPF, LPF, and treble and bass damping. The plain setters for the mic values and for music
 * level and phase store the field and send it through UpdateReverbEffect, turning phase flags into
 * shorts with Bool2Short. The music HPF, music LPF and both damp setters only store. Underscore
 * setters clamp to the MAX_ constants and store without sending.
 */
using lmUtility;
using lmComm;
using lmEQ;
using lmEffector;
namespace lmCore {
	/// <summary>
	/// reverb模块 操作 对象
	/// 参数使用 s:setting
	/// </summary>
	public class lmReverbEffect : lmModuleBase {

		private const short MAX_LEVEL = 100;
		private const short MAX_REVERB_TIME = 80;
		private const short MAX_REVERB_PRE_TIME = 100;
		//HPF & LPF
		private const short MAX_HPF = 205;
		/// <summary>
		/// HPF and LPF positions use the same 0..205 and 0..65 bounds as the echo section's
		/// filters.
		/// </summary>
		private const short MAX_LPF = 65;

		private const short MAX_DAMP = 10;

		/// <summary>
		/// Passed to the base as the band count; this module creates no EQ array and has no reset
		/// method.
		/// </summary>
		private const int BAND_COUNT = 0;

		/// <summary>
		/// M5: reverbModuleIndex: 4, M10:5
		/// </summary>
		public const int MODULE_INDEX = 4;
		public bool _reverbMicLevelPhase;
		public short _reverbMicLevel;
		public bool _directMicLevelPhase;
		public short _directMicLevel;
		public short _reverbTime;
		public short _reverbPreDelay;
		public short _reverbMicHPF;
		public short _reverbMicLPF;

		public bool _reverbMusicLevelPhase;
		public short _reverbMusicLevel;
		public short _reverbMusicHPF;
		public short _reverbMusicLPF;
		public short _reverbTrebleDamp;
		public short _reverbBassDamp;

		/// <summary>
		/// Every field keeps its default, false or 0, until a setter runs.
		/// </summary>
		public lmReverbEffect()
			: base(BAND_COUNT,MODULE_INDEX) {

		}

		/// <summary>
		/// The phase flag is sent as its own update, separate from the reverbMicLevel value.
		/// </summary>
		public bool reverbMicLevelPhase {
			get {
				return _reverbMicLevelPhase;
			}
			set {
				_reverbMicLevelPhase = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.reverbMicLevelPhase, lmUtility.lmUtility.Bool2Short(_reverbMicLevelPhase));
			}
		}

		public short reverbMicLevel {
			get {
				return _reverbMicLevel;
			}
			set {
				_reverbMicLevel = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.reverbMicLevel, _reverbMicLevel);
			}
		}

		public bool directMicLevelPhase {
			get {
				return _directMicLevelPhase;
			}
			set {
				_directMicLevelPhase = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.directMicLevelPhase, lmUtility.lmUtility.Bool2Short(_directMicLevelPhase));
			}
		}

		public short directMicLevel {
			get {
				return _directMicLevel;
			}
			set {
				_directMicLevel = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.directMicLevel, _directMicLevel);
			}
		}

		/// <summary>
		/// Sent exactly as stored, with no range check; only reverbTime_ limits it to 0..80.
		/// </summary>
		public short reverbTime {
			get {
				return _reverbTime;
			}
			set {
				_reverbTime = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.reverbTime, _reverbTime);
			}
		}

		public short reverbPreDelay {
			get {
				return _reverbPreDelay;
			}
			set {
				_reverbPreDelay = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.reverbPreDelay, _reverbPreDelay);
			}
		}

		public short reverbMicHPF {
			get {
				return _reverbMicHPF;
			}
			set {
				_reverbMicHPF = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.reverbMicHPF, _reverbMicHPF);
			}
		}

		public short reverbMicLPF {
			get {
				return _reverbMicLPF;
			}
			set {
				_reverbMicLPF = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.reverbMicLPF, _reverbMicLPF);
			}
		}

		public bool reverbMusicLevelPhase {
			get {
				return _reverbMusicLevelPhase;
			}
			set {
				_reverbMusicLevelPhase = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.reverbMusicLevelPhase, lmUtility.lmUtility.Bool2Short(_reverbMusicLevelPhase));
			}
		}

		public short reverbMusicLevel {
			get {
				return _reverbMusicLevel;
			}
			set {
				_reverbMusicLevel = value;
				commSvc.UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam.reverbMusicLevel, _reverbMusicLevel);
			}
		}

		public short reverbMusicHPF {
			get {
				return _reverbMusicHPF;
			}
			set {
				_reverbMusicHPF = value;
			}
		}

		public short reverbMusicLPF {
			get {
				return _reverbMusicLPF;
			}
			set {
				_reverbMusicLPF = value;
			}
		}

		public short reverbTrebleDamp {
			get {
				return _reverbTrebleDamp;
			}
			set {
				_reverbTrebleDamp = value;
			}
		}

		public short reverbBassDamp {
			get {
				return _reverbBassDamp;
			}
			set {
				_reverbBassDamp = value;
			}
		}

		/// <summary>
		/// Mic and music levels share MAX_LEVEL, so both clamp to 0..100; 150 becomes 100 and -5
		/// becomes 0.
		/// </summary>
		public short reverbMicLevel_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_LEVEL);
				_reverbMicLevel = value;
			}
		}

		public short directMicLevel_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_LEVEL);
				_directMicLevel = value;
			}
		}

		/// <summary>
		/// Clamps to 0..80 (MAX_REVERB_TIME) and stores without sending.
		/// </summary>
		public short reverbTime_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_REVERB_TIME);
				_reverbTime = value;
			}
		}

		/// <summary>
		/// Pre-delay uses MAX_REVERB_PRE_TIME, so it clamps to 0..100, a wider range than reverb
		/// time's 0..80.
		/// </summary>
		public short reverbPreDelay_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_REVERB_PRE_TIME);
				_reverbPreDelay = value;
			}
		}

		/// <summary>
		/// Mic and music HPF both clamp to 0..205, and both LPFs clamp to 0..65.
		/// </summary>
		public short reverbMicHPF_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_HPF);
				_reverbMicHPF = value;
			}
		}

		public short reverbMicLPF_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_LPF);
				_reverbMicLPF = value;
			}
		}

		public short reverbMusicLevel_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_LEVEL);
				_reverbMusicLevel = value;
			}
		}
		public short reverbMusicHPF_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_HPF);
				_reverbMusicHPF = value;
			}
		}

		public short reverbMusicLPF_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_LPF);
				_reverbMusicLPF = value;
			}
		}

		/// <summary>
		/// Treble and bass damp both clamp to 0..10. Like their plain setters, they never send
		/// anything from this class.
		/// </summary>
		public short reverbTrebleDamp_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_DAMP);
				_reverbTrebleDamp = value;
			}
		}

		public short reverbBassDamp_ {
			set {
				value = lmUtility.lmUtility.ConstrainValue(value,
						0, MAX_DAMP);
				_reverbBassDamp = value;
			}
		}
	}

}
