/*
 * Holds the device-wide settings for the system module: mode names, music input, passwords,
 * volumes, user and lock flags. Setting input port or gain through its property sends it to the
 * device at once. The underscore-suffixed properties only clamp a value into range and send
 * nothing. ConstraintParamFromFile applies those clamps to values read from a file, maximum
 * volumes before start volumes, so each start volume ends up within its final maximum.
 */
using lmComm;

namespace lmCore
{
    /// <summary>
    /// 系统模块：设备模式、音乐输入、开机音量和最大音量、用户权限等
    /// </summary>
    public class lmSystemModule : lmModuleBase
    {
        public const int DEVICE_MODE_COUNT = 15;
        private const short MAX_VOLUME = 100;

        /// <summary>
        /// One name per device mode, 15 slots; entries stay null until filled in, and FormMain
        /// lists them numbered from 1.
        /// </summary>
        public string[] _deviceModeNames = new string[DEVICE_MODE_COUNT];
        public short _deviceModeSave;
        public short _deviceModeCall;
        public lmMusicInputGain _musicInputGain = lmMusicInputGain.Input0dB;
        public lmMusicInputPort _musicInputPort = lmMusicInputPort.Port1;
        public byte[] _systemAuthorityPassword;
        public byte[] _keyboardLockPassword;
        public short _musicStartVolume;
        /// <summary>
        /// Maximums start at 100 and start volumes at 0, so the defaults already satisfy start ≤
        /// max.
        /// </summary>
        public short _musicMaxVolume = MAX_VOLUME;
        public short _micStartVolume;
        public short _micMaxVolume = MAX_VOLUME;
        public short _effectStartVolume;
        public short _effectMaxVolume = MAX_VOLUME;
        public short _musicVolume;
        public short _micVolume;
        public short _effectVolume;
        public lmUser _user = lmUser.Administrator;
        public bool _isAutoLockKeyboard;
        public bool _isEnableRemote;
        public byte[] _deviceId = new byte[4];

        public lmSystemModule()
            : base(0, lmCommProtocol.systemModuleIndex)
        {
        }

        #region 类型转换
        public static lmMusicInputGain short2Gain(short value)
        {
            // Out-of-range values are clamped, not defaulted: 5 becomes Input6dB and −1 becomes
            // Input0dB.
            return (lmMusicInputGain)lmUtility.lmUtility.ConstrainValue(value, (short)lmMusicInputGain.Input0dB, (short)lmMusicInputGain.Input6dB);
        }

        public static lmUser short2User(short value)
        {
            // Only 0 gives User; any other value gives Administrator.
            return value == (short)lmUser.User ? lmUser.User : lmUser.Administrator;
        }

        public static lmMusicInputPort short2Port(short value)
        {
            // Only 1 gives Port2; every other value falls back to Port1.
            return value == (short)lmMusicInputPort.Port2 ? lmMusicInputPort.Port2 : lmMusicInputPort.Port1;
        }
        #endregion

        #region 发送到设备
        public lmMusicInputPort musicInputPort
        {
            get { return _musicInputPort; }
            set
            {
                _musicInputPort = value;
                // The field is updated before the command, so the model holds the new value even
                // if nothing could be sent.
                commSvc.UpdateSystemParam(lmCommProtocol.lmSystemParam.musicInputPort, (short)value);
            }
        }

        public lmMusicInputGain musicInputGain
        {
            get { return _musicInputGain; }
            set
            {
                _musicInputGain = value;
                commSvc.UpdateSystemParam(lmCommProtocol.lmSystemParam.musicInputGain, (short)value);
            }
        }

        public lmUser user
        {
            get { return _user; }
        }
        #endregion

        #region 范围限制
        public short deviceModeSave_
        {
            // Keeps the index within the 15 modes, 0..14.
            set { _deviceModeSave = lmUtility.lmUtility.ConstrainValue(value, 0, DEVICE_MODE_COUNT - 1); }
        }
        public short deviceModeCall_
        {
            set { _deviceModeCall = lmUtility.lmUtility.ConstrainValue(value, 0, DEVICE_MODE_COUNT - 1); }
        }
        public short musicStartVolume_
        {
            // Clamps against the current maximum, so set the maximum first: with a maximum of 80,
            // a start of 95 becomes 80.
            set { _musicStartVolume = lmUtility.lmUtility.ConstrainValue(value, 0, _musicMaxVolume); }
        }
        public short musicMaxVolume_
        {
            set { _musicMaxVolume = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_VOLUME); }
        }
        public short micStartVolume_
        {
            set { _micStartVolume = lmUtility.lmUtility.ConstrainValue(value, 0, _micMaxVolume); }
        }
        public short micMaxVolume_
        {
            set { _micMaxVolume = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_VOLUME); }
        }
        public short effectStartVolume_
        {
            set { _effectStartVolume = lmUtility.lmUtility.ConstrainValue(value, 0, _effectMaxVolume); }
        }
        public short effectMaxVolume_
        {
            set { _effectMaxVolume = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_VOLUME); }
        }
        public short musicVolume_
        {
            set { _musicVolume = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_VOLUME); }
        }
        public short micVolume_
        {
            set { _micVolume = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_VOLUME); }
        }
        public short effectVolume_
        {
            set { _effectVolume = lmUtility.lmUtility.ConstrainValue(value, 0, MAX_VOLUME); }
        }

        /// <summary>
        /// 文件中读出的值限制到有效范围，开机音量不超过最大音量
        /// </summary>
        public void ConstraintParamFromFile()
        {
            // Order matters: with 150 and 120 from a file, the maximum first becomes 100 and then
            // the start becomes 100; clamping the start first would leave 120 above the final
            // maximum.
            musicMaxVolume_ = _musicMaxVolume;
            micMaxVolume_ = _micMaxVolume;
            effectMaxVolume_ = _effectMaxVolume;
            musicStartVolume_ = _musicStartVolume;
            micStartVolume_ = _micStartVolume;
            effectStartVolume_ = _effectStartVolume;
        }
        #endregion
    }
}
