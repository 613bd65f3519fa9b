/*
 * Builds and parses checksummed byte frames for a device's music, mic, effect, output and system
 * modules. Each frame is 0xFC, 0xC1, a length byte equal to total size minus 3, a read (0xA0) or
 * write (0xA7) code, a module byte, an address byte, the payload and a trailing checksum.
 * Parameter writes carry one little-endian 16-bit word. Whole-module writes serialize a module
 * from the lmModules singleton into consecutive words under the system module's download
 * parameter. The Parse methods read responses back into that singleton in the same word order,
 * after CheckReadResponseIsOk has cut a checksum-valid frame out of the receive list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using lmUtility;
using lmCore;
using lmEQ;

namespace lmComm
{
    /// <summary>
    /// 通信协议的顶层包装类
    /// </summary>
    public class lmCommProtocol
    {
        #region 无关模块编号
        /// <summary>
        /// 系统模块编号
        /// </summary>
        public static byte systemModuleIndex = 9;
        /// <summary>
        /// 音乐通道编号
        /// </summary>
        public static byte musicModuleIndex = 0;
        /// <summary>
        /// mic通道编号
        /// </summary>
        public static byte micModuleIndex = 1;
        /// <summary>
        /// 回声效果器
        /// </summary>
        public static byte echoEffectModule = 3;
        /// <summary>
        /// 混响效果器
        /// </summary>
        public static byte reverbEffectModule = 4;
        #endregion

        #region 定义通信协议常量
        /// <summary>
        /// 报头
        /// </summary>
        private const byte Header = 0xFC;
        /// <summary>
        /// 识别码
        /// </summary>
        private const byte Identity = 0xC1;
        /// <summary>
        /// 读命令码
        /// </summary>
        private const byte ReadCmd = 0xA0;
        /// <summary>
        /// 写命令码
        /// </summary>
        private const byte WriteCmd = 0xA7;
        /// <summary>
        /// 写数据命令的长度（9 个字节）
        /// </summary>
        private const byte DataLength = 9;
        /// <summary>
        /// 写 EQ 命令的长度（19 个字节）
        /// </summary>
        private const byte WriteEQCmdLength = 19;
        /// <summary>
        /// 前三个字节：0XFC，0XC1，0X09(读命令长度)
        /// </summary>
        private const byte BeforCmdLength = 3;
        /// <summary>
        /// 读系统的命令：0XFC，0XC1，0X04，A0，09，addr，校验和
        /// </summary>
        private const byte ReadSysCmdLength = 7;
        /// <summary>
        /// Frame size of a DEQ write: six header bytes, the band index and a zero byte, a 16-bit
        /// value in bytes 8–9, then the checksum in byte 10. The length byte becomes 8.
        /// </summary>
        private const byte WriteDEQCmdLength = 11;
        //有效数据的起始位置
        private const int DATA_START_INDEX = 6;
        /// <summary>
        /// Every parameter in a module payload is one little-endian 16-bit word, so word n of a
        /// read response sits at byte DATA_START_INDEX + 2n.
        /// </summary>
        private const int DOUBLE_BYTE_SIZE = 2;
        //wince 系统录制的名称偏移量
        private const byte OffsetWinceRecName = 32;
        //wince 系统密码
        private const byte OffsetWincePass = 48;
        //模块设置
        private const byte MODULE_EFFECTIVE_DATA_START_INDEX = 6;
        #endregion

        #region 无关模块
        /// <summary>
        /// 设备连接状态
        /// </summary>
        public enum lmConnectionFlag : int 
        {
            /// <summary>
            /// These values go into byte 6 of the connection-status write built by GetConnection,
            /// GetOnline and GetOffline.
            /// </summary>
            Connect = 0x11,					//连接
            Online = 0x66,					//在线状态
            Disconnect = 0xAA                //断开连接
        };
        /// <summary>
        /// 系统模块参数序号
        /// </summary>
        public enum lmSystemParam
        {
            /// <summary>
            /// Values are written into byte 5 as the address of system-module reads and writes, and
            /// ParseSystemData switches on the same byte of a response.
            /// </summary>
            deviceModeName = 0x00,		//设备模式名称
            deviceModeSave = 0x01,		//设备模式保存
            deviceModeCall = 0x02,		//主机调用设备模式
            musicInputGain = 0x03,		//音乐输入增益
            systemAuthorityPassword = 0x04,	//系统权限密码
            keyboardLockPassword = 0x05,		//键盘锁密码
            musicStartVolume = 0x06,		//音乐开机音量
            musicMaxVolume = 0x07,		//音乐最大音量
            micStartVolume = 0x08,		//MIC开机音量
            micMaxVolume = 0x09,			//MIC最大音量
            effectStartVolume = 0x0A,		//效果器开机音量
            effectMaxVolume = 0x0B,		//效果器最大音量
            authorityUser = 0x0C,		//权限用户
            autoLockKeyboard = 0x0D,		//自动锁定键盘
            musicInputPort = 0x0E,		//音乐输入端口
            musicVolume = 0x20,			//音乐音量
            micVolume = 0x21,			//MIC音量
            effectVolume = 0x22,		//效果器音量
            connectionStatus = 0x30,		//连接状态
            deviceId = 0x40,				//设备编号
            verificationCode = 0x50,		//验证码
            pcDataDownload2Device = 0x0F, //将PC数据下载到设备
            deviceDataUpload2Pc = 0x10,   //将设备数据上传到 PC
            enableRemote = 0x11,	//允许远程控制
        };

        //系统模块设置
        //获取模式名的命令
        /// <summary>
        /// 读系统模式名字命令
        /// </summary>
        /// <param name="modeIndex"></param>
        /// <returns></returns>
        public static byte[] GetReadDeviceModeName(byte modeIndex)
        {
            // Nine-byte read frame: length byte 6, the mode index in byte 6 with a zero high byte
            // in byte 7, and the checksum in byte 8.
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = ReadCmd;
            cmd[4] = lmCommProtocol.systemModuleIndex;
            cmd[5] = (byte)lmSystemParam.deviceModeName;
            cmd[6] = modeIndex;
            cmd[7] = 0x00;
            // GenCheckSum must come last because it sums bytes that have to be filled already.
            GenCheckSum(cmd);
            return cmd;
        }

        /// <summary>
        /// Seven-byte read with no payload: length byte 4, the address in byte 5 and the checksum
        /// in byte 6.
        /// </summary>
        public static byte[] GetReadSystemModule(lmSystemParam param)
        {
            var cmd = new byte[ReadSysCmdLength];
            FillThe1st3Byte(cmd);
            cmd[3] = ReadCmd;
            cmd[4] = lmCommProtocol.systemModuleIndex;
            cmd[5] = (byte)param;
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// The value is split little-endian into bytes 6 and 7. For example, 300 (0x012C) gives
        /// 0x2C and then 0x01.
        /// </summary>
        public static byte[] GetWriteSystemModule(lmSystemParam param, short value)
        {
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = systemModuleIndex;
            cmd[5] = (byte)param;
            cmd[6] = GetLowByte(value);
            cmd[7] = GetHighByte(value);
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// Frame size follows the password: 6 header bytes, one byte per password byte and one
        /// checksum byte. A 4-byte password yields 11 bytes with length byte 8, and an empty one
        /// yields 7 bytes with the checksum in byte 6.
        /// </summary>
        public static byte[] GetWriteSystemPasswordModule(lmSystemParam param, byte[] password)
        {
            int dataLen = password.Length;
            var cmd = new byte[DATA_START_INDEX + dataLen + 1];  //指定数据长度
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = systemModuleIndex;
            cmd[5] = (byte)param;
            for (int i = 0; i < password.Length; i++)
            {
                cmd[DATA_START_INDEX + i] = password[i];
            }
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// Fixed 29-byte frame with length byte 26: the mode index word in bytes 6–7, a 20-byte
        /// name field from byte 8, and the checksum in byte 28.
        /// </summary>
        public static byte[] GetWriteDeviceMode(short modeIndex, string modeName)
        {
            int dataLen = 20; //字段长度为固定 20 个字节
            var cmd = new byte[8 + dataLen + 1];  //指定数据长度
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = systemModuleIndex;
            cmd[5] = (byte)lmSystemParam.deviceModeSave;
            cmd[6] = GetLowByte(modeIndex);
            cmd[7] = GetHighByte(modeIndex);
            // The name is shifted by the recording-name offset. Bytes beyond 20 are dropped, and a
            // shorter name leaves the rest of the field zero.
            var nameBuffer = lmString2Binary(modeName, OffsetWinceRecName);
            for (int i = 0; i < nameBuffer.Length && i < dataLen; i++)
            {
                cmd[8 + i] = nameBuffer[i];
            }
            GenCheckSum(cmd);
            return cmd;
        }
        #endregion

        #region 模块参数写命令
        /// <summary>
        /// 是否为读命令
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static bool CmdIsRead(byte[] buffer)
        {
            // Only byte 3 is inspected. The Length > 4 guard keeps a short buffer from throwing.
            if (buffer.Length > 4 && buffer[3] == ReadCmd)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Music single-parameter write. The lmMusicParam values 0 and 1 are the word positions of
        /// workMode and workSelect in the music block.
        /// </summary>
        public static byte[] GetWriteMusicParam(lmMusicParam param, short value)
        {
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = musicModuleIndex;
            cmd[5] = (byte)param;
            cmd[6] = GetLowByte(value);
            cmd[7] = GetHighByte(value);
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// Mic single-parameter write, with the value in bytes 6–7 and the static micModuleIndex as
        /// the target.
        /// </summary>
        public static byte[] GetWriteMICParam(lmMICParam param, short value)
        {
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = micModuleIndex;
            cmd[5] = (byte)param;
            cmd[6] = GetLowByte(value);
            cmd[7] = GetHighByte(value);
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// Builds an 11-byte frame addressed at the module's isPass word. The band index goes in
        /// byte 6 and the flag as a word in bytes 8–9. An unlisted module index throws from
        /// GetEQIsPassAddr before any checksum is computed.
        /// </summary>
        public static byte[] GetWriteDEQIsPass(int moduleIndex, int eqIndex, bool isPass)
        {
            var cmd = new byte[WriteDEQCmdLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = (byte)moduleIndex;
            cmd[5] = GetEQIsPassAddr(moduleIndex);
            cmd[6] = (byte)eqIndex;
            cmd[7] = 0x00;
            cmd[8] = (byte)(isPass ? 0x01 : 0x00);
            cmd[9] = 0x00;
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// 根据 DEQ 参数类型取出对应的值
        /// </summary>
        /// <param name="deq"></param>
        /// <param name="param"></param>
        /// <param name="value"></param>
        private static void GetDEQParamValue(lmCore.lmDEQ deq, lmDEQParam param, out short value)
        {
            // Parameters not in the switch leave the value at 0, so GetWriteDEQParam then sends 0.
            value = 0;
            switch (param)
            {
                case lmDEQParam.cm:
                    value = (short)deq.controlMode;
                    break;
                case lmDEQParam.at:
                    value = deq.attackTimeIndex;
                    break;
                case lmDEQParam.rt:
                    value = deq.releaseTimeIndex;
                    break;
                case lmDEQParam.al:
                    value = deq.attackLevelIndex;
                    break;
                case lmDEQParam.dr:
                    value = deq.dynamicScaleIndex;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The enum value itself is the address in byte 5, and the band comes from deq.EQ.index
        /// rather than from a parameter. The 16-bit value goes in bytes 8–9 of the 11-byte frame.
        /// </summary>
        public static byte[] GetWriteDEQParam(int moduleIndex, lmCore.lmDEQ deq, lmDEQParam param)
        {
            short value = 0;
            GetDEQParamValue(deq, param, out value);
            var cmd = new byte[WriteDEQCmdLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = (byte)moduleIndex;
            cmd[5] = (byte)param;
            cmd[6] = (byte)deq.EQ.index;
            cmd[7] = 0x00;
            cmd[8] = GetLowByte(value);
            cmd[9] = GetHighByte(value);
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// Echo single-parameter write, addressed by an lmEchoEffectParam word position and sent to
        /// the static echoEffectModule target.
        /// </summary>
        public static byte[] GetWriteEchoEffect(lmEchoEffectParam param, short value)
        {
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = echoEffectModule;
            cmd[5] = (byte)param;
            cmd[6] = GetLowByte(value);
            cmd[7] = GetHighByte(value);
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// Reverb single-parameter write, addressed by an lmReverbEffectParam word position and
        /// sent to the static reverbEffectModule target.
        /// </summary>
        public static byte[] GetWriteReverbEffect(lmReverbEffectParam param, short value)
        {
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = reverbEffectModule;
            cmd[5] = (byte)param;
            cmd[6] = GetLowByte(value);
            cmd[7] = GetHighByte(value);
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// moduleIndex is narrowed to a byte, so only its low 8 bits are sent. The address is one
        /// of the sixteen shared level words.
        /// </summary>
        public static byte[] GetWriteOutputBase(short moduleIndex, lmOutputBaseParam param, short value)
        {
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = (byte)moduleIndex;
            cmd[5] = (byte)param;
            cmd[6] = GetLowByte(value);
            cmd[7] = GetHighByte(value);
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// Takes a raw address byte, so any output word position, such as a MainOutputParam or
        /// SUBOutputParam value, can be sent with this frame.
        /// </summary>
        public static byte[] GetWriteOutput(short moduleIndex, byte addr, short value)
        {
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = (byte)moduleIndex;
            cmd[5] = addr;
            cmd[6] = GetLowByte(value);
            cmd[7] = GetHighByte(value);
            GenCheckSum(cmd);
            return cmd;
        }
        #endregion

        #region byte[] 数据通讯
        /// <summary>
        /// 读模块命令
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        public static byte[] GetReadModuleCmd(int module)
        {
            // A module read is a system-module read of the upload parameter, with the wanted
            // module number in byte 6. The reply carries that module's index in bytes 4–5, which
            // ParseModuleData dispatches on.
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = ReadCmd;
            cmd[4] = systemModuleIndex;
            cmd[5] = (byte)lmSystemParam.deviceDataUpload2Pc;
            cmd[6] = (byte)module;
            cmd[7] = 0x00;
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// 写模块命令
        /// </summary>
        /// <param name="moduleData"></param>
        /// <param name="moduleIndex">区分什么模块</param>
        /// <returns></returns>
        public static byte[] FillWriteModuleCmd(byte[] moduleData, byte moduleIndex)
        {
            // The payload starts at byte 8, after the target module and a zero byte. For example,
            // a 28-byte reverb payload gives a 37-byte frame with length byte 34.
            int dataLen = moduleData.Length;
            int cmdLen = 8 + dataLen + 1;
            var cmd = new byte[cmdLen];
            FillThe1st3Byte(cmd);
            // The one-byte length field holds cmdLen - 3, so it stays within 255 only for payloads
            // up to 246 bytes.
            cmd[2] = (byte)(cmdLen - 3);
            cmd[3] = WriteCmd;
            cmd[4] = systemModuleIndex;
            cmd[5] = (byte)lmSystemParam.pcDataDownload2Device;
            cmd[6] = moduleIndex;
            cmd[7] = 0x00;
            int startIndex = 8;
            Array.Copy(moduleData, 0, cmd, startIndex, dataLen);
            GenCheckSum(cmd);
            return cmd;
        }

        /// <summary>
        /// 获取模块写字节串
        /// </summary>
        /// <param name="moduleIndex"></param>
        /// <returns></returns>
        public static byte[] GetWriteModuleCmd(int moduleIndex)
        {
            // Indices outside the switch, including System (9), return null.
            byte[] cmd = null;
            switch (moduleIndex)
            {
                case (int)lmAllModuleIndex.Music:
                    cmd = WriteMusicModuleCmd();
                    break;
                case (int)lmAllModuleIndex.MIC:
                    cmd = WriteMICModuleCmd();
                    break;
                case (int)lmAllModuleIndex.MusicDEQ:
                    cmd = WriteMusicDEQModuleCmd();
                    break;
                case (int)lmAllModuleIndex.EchoEffect:
                    cmd = WriteEchoEffectModuleCmd();
                    break;
                case (int)lmAllModuleIndex.ReverbEffect:
                    cmd = WriteReverbEffectModuleCmd();
                    break;
                case (int)lmAllModuleIndex.MainOutput:
                    cmd = WriteMainOutputModuleCmd();
                    break;
                case (int)lmAllModuleIndex.AUX1://SUB module
                    cmd = WriteSUBOutputModuleCmd();
                    break;
                case (int)lmAllModuleIndex.AUX2://centre module
                    cmd = WriteCenterOutputModuleCmd();
                    break;
                case (int)lmAllModuleIndex.SUROutput://Sur module
                    cmd = WriteSUROutputModuleCmd();
                    break;
                default:
                    break;
            }
            return cmd;
        }
        #endregion

        #region EQModules 数据通讯
        /// <summary>
        /// Numbering matches the public static module fields (music 0, mic 1, echo 3, reverb 4,
        /// system 9). It is used as the switch keys for whole-module writes and for the EQ address
        /// tables.
        /// </summary>
        enum lmAllModuleIndex
        {
            Music = 0,
            MIC = 1,
            MusicDEQ = 2,
            EchoEffect = 3,
            ReverbEffect = 4,
            MainOutput = 5,
            AUX1 = 6,
            AUX2 = 7,
            SUROutput = 8,
            System = 9,
        }

        //EQ 模块
        /// <summary>
        /// 根据模块序号，返回EQ 参数所在地址
        /// </summary>
        /// <param name="moduleIndex"></param>
        /// <returns></returns>
        private static byte GetEQIsPassAddr(int moduleIndex)
        {
            // Returns the word address of the module's EQ bypass flag. These agree with the block
            // layouts: 3 is the music isPass word after workMode, workSelect and currSingEQIndex,
            // and 29 equals MainOutputParam.isPass.
            byte eqIsPassAddr = 0;
            switch (moduleIndex)
            {
                case (int)lmAllModuleIndex.Music:
                    eqIsPassAddr = 3;
                    break;
                case (int)lmAllModuleIndex.MIC:
                    eqIsPassAddr = 3;
                    break;
                case (int)lmAllModuleIndex.MusicDEQ:
                    eqIsPassAddr = 1;
                    break;
                case (int)lmAllModuleIndex.EchoEffect:
                    eqIsPassAddr = 12;
                    break;
                case (int)lmAllModuleIndex.MainOutput:
                    eqIsPassAddr = 29;
                    break;
                case (int)lmAllModuleIndex.AUX1:
                    eqIsPassAddr = 27;
                    break;
                case (int)lmAllModuleIndex.AUX2:
                    eqIsPassAddr = 27;
                    break;
                case (int)lmAllModuleIndex.SUROutput:
                    eqIsPassAddr = 27;
                    break;
                case (int)lmAllModuleIndex.System:
                    eqIsPassAddr = 33;
                    break;
                default:
                    // ReverbEffect and any unknown index throw, so a bypass write for them fails
                    // before a frame is produced.
                    throw new Exception("EQ索引不合法,超出范围");
            }
            return eqIsPassAddr;
        }
        /// <summary>
        /// Nine-byte write that sets a module's EQ bypass flag as a 16-bit 1 or 0. The address
        /// comes from GetEQIsPassAddr, which throws on modules it does not list.
        /// </summary>
        public static byte[] GetWriteEQIsPass(int moduleIndex, bool isPass)
        {
            var cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = (byte)moduleIndex;
            cmd[5] = GetEQIsPassAddr(moduleIndex);
            cmd[6] = (byte)(isPass ? 0x01 : 0x00);
            cmd[7] = 0x00;
            GenCheckSum(cmd);
            return cmd;
        }
        /// <summary>
        /// Writes one full EQ band as six words (index, type, freq, gain, Q, S) in bytes 6–17 of a
        /// 19-byte frame. The frame is addressed at the module's current-EQ-index word.
        /// </summary>
        public static byte[] GetWriteEQ(int moduleIndex, lmEQ.lmEQ eq)
        {
            var cmd = new byte[WriteEQCmdLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = (byte)moduleIndex;
            cmd[5] = GetCurrEQIndexAddr(moduleIndex);
            cmd[6] = GetLowByte((short)(eq.index));
            cmd[7] = GetHighByte((short)(eq.index));
            cmd[8] = GetLowByte((short)(eq.type));
            cmd[9] = GetHighByte((short)(eq.type));
            cmd[10] = GetLowByte(eq.freqIndex);
            cmd[11] = GetHighByte(eq.freqIndex);
            cmd[12] = GetLowByte(eq.gainIndex);
            cmd[13] = GetHighByte(eq.gainIndex);
            cmd[14] = GetLowByte(eq.QIndex);
            cmd[15] = GetHighByte(eq.QIndex);
            cmd[16] = GetLowByte(eq.SIndex);
            cmd[17] = GetHighByte(eq.SIndex);
            GenCheckSum(cmd);
            return cmd;
        }
        private static byte GetCurrEQIndexAddr(int moduleIndex)
        {
            // Word address of each module's current EQ index. For every module listed here it is
            // one below its isPass address from GetEQIsPassAddr: 2/3 for music and mic, 0/1 for
            // the DEQ, 11/12 for echo, 28/29 for main output and 26/27 for the other outputs.
            byte currEQIndexAddr = 0;
            switch (moduleIndex)
            {
                case (int)lmAllModuleIndex.Music:
                    currEQIndexAddr = 2;
                    break;
                case (int)lmAllModuleIndex.MIC:
                    currEQIndexAddr = 2;
                    break;
                case (int)lmAllModuleIndex.MusicDEQ:
                    currEQIndexAddr = 0;
                    break;
                case (int)lmAllModuleIndex.EchoEffect:
                    currEQIndexAddr = 11;
                    break;
                case (int)lmAllModuleIndex.MainOutput:
                    currEQIndexAddr = 28;
                    break;
                case (int)lmAllModuleIndex.AUX1:
                    currEQIndexAddr = 26;
                    break;
                case (int)lmAllModuleIndex.AUX2:
                    currEQIndexAddr = 26;
                    break;
                case (int)lmAllModuleIndex.SUROutput:
                    currEQIndexAddr = 26;
                    break;
                default:
                    // ReverbEffect and System have no entry here and throw.
                    throw new Exception("EQ索引不合法,超出范围");
            }
            return currEQIndexAddr;
        }
        #endregion

        #region lmComm 模块接口
        #region 解析模块数据

        /// <summary>
        /// 根据不同的连接通道，解析
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseModuleData(byte[] buffer)
        {
            // Only read responses carry module data, so write acknowledgements are ignored.
            if (buffer[3] != ReadCmd)
            {
                return;
            }
            // The module number is read as a 16-bit word from bytes 4–5, so byte 5 must be zero
            // for it to match any ModuleIndex. Each Parse method then re-checks byte 4 on its own.
            short moduleIndex = GetDoublebyte(buffer, DATA_START_INDEX - 2);
            // Comparisons use the singleton's ModuleIndex values and the first match wins. An
            // unmatched index falls through, and nothing is parsed.
            if (moduleIndex == lmCore.lmModules.GetInstance().music.ModuleIndex)
            {
                ParseMusicModuleData(buffer); //音乐模块
            }
            else if (moduleIndex == lmCore.lmModules.GetInstance().mic.ModuleIndex)
            {
                ParseMICModuleData(buffer);  //MIC模块
            }
            else if (moduleIndex == lmCore.lmModules.GetInstance().musicDEQ.ModuleIndex)
            {
                ParseDEQModuleData(buffer);  //音乐输入DEQ模块
            }
            else if (moduleIndex == lmCore.lmModules.GetInstance().echoEffect.ModuleIndex)
            {
                ParseEchoEffectModuleData(buffer);  //回声效果模块
            }
            else if (moduleIndex == lmCore.lmModules.GetInstance().reverbEffect.ModuleIndex)
            {
                ParseReverbEffectModuleData(buffer);  //混响效果模块
            }
            else if (moduleIndex == lmCore.lmModules.GetInstance().mainOutput.ModuleIndex)
            {
                ParseMainOutputData(buffer);  //主输出
            }
            else if (moduleIndex == lmCore.lmModules.GetInstance().subOutput.ModuleIndex)
            {
                ParseSUBOutputData(buffer);   //SUB输出
            }
            else if (moduleIndex == lmCore.lmModules.GetInstance().centerOutput.ModuleIndex)
            {
                ParseCenterOutputData(buffer);  //中置输出
            }
            else if (moduleIndex == lmCore.lmModules.GetInstance().surOutput.ModuleIndex)
            {
                ParseSUROutputData(buffer);   //环绕输出
            }
        }
        #endregion

        #region 系统模块的处理


        /// <summary>
        /// 转换字符串为 byte 数据
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public static byte[] lmPassword2Binary(string password)
        {
            // Password characters are shifted by OffsetWincePass (48) instead of the name offset,
            // so '7' (55) becomes 7.
            return lmString2Binary(password, OffsetWincePass);
        }
        /// <summary>
        /// 转换字符串为 byte 数据
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] lmString2Binary(string str, byte offset = OffsetWinceRecName)
        {
            // Encoding.ASCII turns characters outside ASCII into '?' before the shift is applied.
            byte[] data = Encoding.ASCII.GetBytes(str);
            for (int i = 0; i < data.Length; i++)
            {
                // Subtraction wraps in the byte cast. With offset 32, 'A' (65) becomes 33 and a
                // space becomes 0, while a character below the offset wraps past 255.
                data[i] = (byte)(data[i] - offset);
            }

            return data;
        }
        private static string lmBinary2Password(byte[] password)
        {
            // Adds 48 back to each byte, reversing lmPassword2Binary.
            return lmBinary2String(password, OffsetWincePass);
        }
        /// <summary>
        /// 读取解析后的字节的数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string lmBinary2String(byte[] data, byte offset = OffsetWinceRecName)
        {
            // A null array yields an empty string, which is how a rejected GetValidData result
            // ends up stored as an empty mode name.
            if (data != null)
            {
                int i;
                for (i = 0; i < data.Length; i++)
                {
                    // The offset is added in place, so the caller's array is changed. Byte
                    // addition wraps, which exactly undoes the subtraction in lmString2Binary.
                    data[i] += offset;
                }
                System.Text.Decoder asciiDecoder = Encoding.ASCII.GetDecoder();
                // The character count is taken first so the char array is sized exactly for the
                // decoded text.
                int charCount = asciiDecoder.GetCharCount(data, 0, data.Length);
                char[] chars = new char[charCount];
                asciiDecoder.GetChars(data, 0, data.Length, chars, 0);
                return new String(chars);
            }
            else
            {
                return String.Empty;
            }

        }
        private static byte[] GetValidData(byte[] buffer)
        {
            // Rejects a frame whose declared length exceeds the buffer, that is not a read, or
            // that does not come from the system module.
            if (buffer[2] + 3 > buffer.Length || buffer[3] != ReadCmd || buffer[4] != systemModuleIndex)
            {
                return null;
            }
            var completeLength = buffer[2] + 3;
            //报头，识别码，数据长度 + 1
            var startIndex = DATA_START_INDEX;
            // For example, length byte 8 gives a complete frame of 11 bytes. That leaves 11 - 1 -
            // 6 = 4 data bytes at indices 6–9, with the checksum at index 10.
            var effectiveDataLen = completeLength - 1 - startIndex;
            // A frame with no data bytes yields null rather than an empty array.
            if (effectiveDataLen <= 0)
            {
                return null;
            }
            var data = new byte[effectiveDataLen];
            Array.Copy(buffer, startIndex, data, 0, effectiveDataLen);
            return data;
        }
        public static bool ParseDeviceModeNameData(byte[] buffer, int modeIndex)
        {
            // The mode index must lie in 0..DEVICE_MODE_COUNT-1. Out of range, the stored names
            // are untouched and the method returns false.
            if (!(modeIndex >= 0 && modeIndex < lmSystemModule.DEVICE_MODE_COUNT))
            {
                return false;
            }
            byte[] data = GetValidData(buffer);
            // If GetValidData rejects the buffer, the name becomes an empty string and the method
            // still returns true.
            string deviceModeName = lmBinary2String(data);
            lmCore.lmModules.GetInstance().system._deviceModeNames[modeIndex] = deviceModeName;
            return true;
        }
        public static bool ParseSystemData(byte[] buffer)
        {
            if (buffer[3] != ReadCmd || buffer[4] != systemModuleIndex)
            {
                return false;
            }
            lmSystemModule system = lmCore.lmModules.GetInstance().system;
            // Byte 5 of the response selects the parameter, and bytes 6–7 hold its little-endian
            // value. The password cases ignore this word and store the whole payload from
            // GetValidData instead.
            int param = buffer[DATA_START_INDEX - 1];
            short data = GetDoublebyte(buffer, DATA_START_INDEX);
            switch (param)
            {
                case (int)lmSystemParam.deviceModeSave:
                    system.deviceModeSave_ = data;
                    break;
                case (int)lmSystemParam.deviceModeCall:
                    system.deviceModeCall_ = data;
                    break;
                case (int)lmSystemParam.musicInputGain:
                    system._musicInputGain = lmSystemModule.short2Gain(data);
                    break;
                case (int)lmSystemParam.systemAuthorityPassword:
                    system._systemAuthorityPassword = GetValidData(buffer);
                    break;
                case (int)lmSystemParam.keyboardLockPassword:
                    system._keyboardLockPassword = GetValidData(buffer);
                    break;
                case (int)lmSystemParam.musicStartVolume:
                    system.musicStartVolume_ = data;
                    break;
                case (int)lmSystemParam.musicMaxVolume:
                    system.musicMaxVolume_ = data;
                    break;
                case (int)lmSystemParam.micStartVolume:
                    system.micStartVolume_ = data;
                    break;
                case (int)lmSystemParam.micMaxVolume:
                    system.micMaxVolume_ = data;
                    break;
                case (int)lmSystemParam.effectStartVolume:
                    system.effectStartVolume_ = data;
                    break;
                case (int)lmSystemParam.effectMaxVolume:
                    system.effectMaxVolume_ = data;
                    break;
                case (int)lmSystemParam.authorityUser:
                    system._user = lmSystemModule.short2User(data);
                    break;
                case (int)lmSystemParam.autoLockKeyboard:
                    // Any nonzero word counts as true.
                    system._isAutoLockKeyboard = (data == 0x00 ? false : true);
                    break;
                case (int)lmSystemParam.musicInputPort:
                    system._musicInputPort = lmSystemModule.short2Port(data);
                    break;
                case (int)lmSystemParam.enableRemote:
                    system._isEnableRemote = (data == 0x00 ? false : true);
                    break;
                case (int)lmSystemParam.musicVolume:
                    system.musicVolume_ = data;
                    break;
                case (int)lmSystemParam.micVolume:
                    system.micVolume_ = data;
                    break;
                case (int)lmSystemParam.effectVolume:
                    system.effectVolume_ = data;
                    break;
                case (int)lmSystemParam.deviceId:
                    // The device id is copied only when the length byte is 8, an 11-byte frame
                    // whose data starts at index 6. The loop copies _deviceId.Length bytes from
                    // there.
                    if (buffer[2] == 8)
                    {
                        for (int i = 0; i < system._deviceId.Length; i++)
                        {
                            system._deviceId[i] = buffer[DATA_START_INDEX + i];
                        }
                    }
                    break;
                default:
                    // Parameters without a case, such as the mode name, connection status or
                    // verification code, return false and change nothing.
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 解析主输出的模块数据
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseMainOutputData(byte[] buffer)
        {
            lmMainOutput main = lmCore.lmModules.GetInstance().mainOutput;
            // Besides a wrong module byte, a response shorter than a nine-byte frame, or whose
            // declared length overruns the buffer, is dropped without changes.
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length || buffer[4] != main.ModuleIndex)
            {
                return;
            }
            // Words 0–15 are the four level groups shared with the center and surround outputs,
            // decoded by ParseOutputBaseData.
            ParseOutputBaseData(buffer, main);

            short[] moduleEffectiveData = GetModuleEffectiveData(buffer);
            // hpfFreq sits at word 16, and words 17–19 are skipped. This matches the three zero
            // words WriteMainOutputModuleCmd pads after it and the MainOutputParam addresses 0x10
            // and 0x14.
            int i = 16;
            main.hpfFreq_ = moduleEffectiveData[i];
            // Prints the stored high-pass value to the console.
            Console.WriteLine("hpf = {0}", main._hpfFreq);
            i = 20;
            main.at_ = moduleEffectiveData[i++];
            main.rt_ = moduleEffectiveData[i++];
            main.al_ = moduleEffectiveData[i++];
            main.lr_ = moduleEffectiveData[i++];
            main.leftChDelay_ = moduleEffectiveData[i++];
            main.rightChDelay_ = moduleEffectiveData[i++];
            main._leftChMute = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
            main._rightChMute = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
            main.currEQIndex = moduleEffectiveData[i++];
            main._isPass = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
            // Each band takes five consecutive words (type, freq, gain, Q, S). A response with
            // fewer words than the loop needs throws IndexOutOfRangeException from the word array.
            for (int j = 0; j < main.BandCount; j++)
            {
                main.EQs[j].type = lmUtility.lmUtility.Short2EQType(moduleEffectiveData[i++]);
                main.EQs[j].freqIndex = moduleEffectiveData[i++];
                main.EQs[j].gainIndex = moduleEffectiveData[i++];
                main.EQs[j].QIndex = moduleEffectiveData[i++];
                main.EQs[j].SIndex = moduleEffectiveData[i++];
            }
        }
        /// <summary>
        /// 解析SUB输出
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseSUBOutputData(byte[] buffer)
        {
            lmSUBOutput sub = lmCore.lmModules.GetInstance().subOutput;
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length || buffer[4] != sub.ModuleIndex)
            {
                return;
            }
            // The SUB output has no echo or reverb level groups. So only the music and mic levels
            // are read from words 0–7, instead of calling ParseOutputBaseData.
            short[] moduleEffectiveData = GetModuleEffectiveData(buffer);
            int word = 0;
            sub._musicLevel.sing_ = moduleEffectiveData[word++];
            sub._musicLevel.disco_ = moduleEffectiveData[word++];
            sub._musicLevel.singPhase = (moduleEffectiveData[word++] == 0 ? false : true);
            sub._musicLevel.discoPhase = (moduleEffectiveData[word++] == 0 ? false : true);
            sub._micLevel.sing_ = moduleEffectiveData[word++];
            sub._micLevel.disco_ = moduleEffectiveData[word++];
            sub._micLevel.singPhase = (moduleEffectiveData[word++] == 0 ? false : true);
            sub._micLevel.discoPhase = (moduleEffectiveData[word++] == 0 ? false : true);
            // Filter settings sit on the even words 8–18, with the odd words between them unused.
            // This matches the SUBOutputParam addresses and the zero words WriteSUBOutputModuleCmd
            // inserts.
            sub._hpfType = lmUtility.lmUtility.Short2FilterMode(moduleEffectiveData[word]);
            word = 10;
            sub._hpfFreq = moduleEffectiveData[word];
            word = 12;
            sub.hpfQ_ = moduleEffectiveData[word];
            word = 14;
            sub._lpfType = lmUtility.lmUtility.Short2FilterMode(moduleEffectiveData[word]);
            word = 16;
            sub.lpfFreq_ = moduleEffectiveData[word];
            word = 18;
            sub.lpfQ_ = moduleEffectiveData[word];
            word = 20;
            // From word 20 onward the fields are consecutive, ending with currEQIndex at 26 and
            // isPass at 27.
            sub.at_ = moduleEffectiveData[word++];
            sub.rt_ = moduleEffectiveData[word++];
            sub.al_ = moduleEffectiveData[word++];
            sub.lr_ = moduleEffectiveData[word++];
            sub.delay_ = moduleEffectiveData[word++];
            sub._mute = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[word++]);
            sub.currEQIndex_ = moduleEffectiveData[word++];
            sub._isPass = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[word++]);
            for (int j = 0; j < sub.BandCount; j++)
            {
                sub.EQs[j].type = lmUtility.lmUtility.Short2EQType(moduleEffectiveData[word++]);
                sub.EQs[j].freqIndex = moduleEffectiveData[word++];
                sub.EQs[j].gainIndex = moduleEffectiveData[word++];
                sub.EQs[j].QIndex = moduleEffectiveData[word++];
                sub.EQs[j].SIndex = moduleEffectiveData[word++];
            }
        }
        /// <summary>
        /// 解析中置输出
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseCenterOutputData(byte[] buffer)
        {
            lmCenterOutput center = lmCore.lmModules.GetInstance().centerOutput;
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length || buffer[4] != center.ModuleIndex)
            {
                return;
            }
            ParseOutputBaseData(buffer, center);

            short[] moduleEffectiveData = GetModuleEffectiveData(buffer);
            // Same layout as the main output up to word 23. From word 24 the center output has a
            // single delay and mute where the main output has left and right pairs, so its
            // currEQIndex is word 26 and isPass word 27.
            int i = 16;
            center.hpfFreq_ = moduleEffectiveData[i];
            i = 20;
            center.at_ = moduleEffectiveData[i++];
            center.rt_ = moduleEffectiveData[i++];
            center.al_ = moduleEffectiveData[i++];
            center.lr_ = moduleEffectiveData[i++];
            center.delay_ = moduleEffectiveData[i++];
            center._mute = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
            center._currEQIndex = moduleEffectiveData[i++];
            center._isPass = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
            for (int j = 0; j < center.BandCount; j++)
            {
                center.EQs[j].type = lmUtility.lmUtility.Short2EQType(moduleEffectiveData[i++]);
                center.EQs[j].freqIndex = moduleEffectiveData[i++];
                center.EQs[j].gainIndex = moduleEffectiveData[i++];
                center.EQs[j].QIndex = moduleEffectiveData[i++];
                center.EQs[j].SIndex = moduleEffectiveData[i++];
            }
        }
        /// <summary>
        /// 解析左右环绕输出
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseSUROutputData(byte[] buffer)
        {
            lmSUROutput sur = lmCore.lmModules.GetInstance().surOutput;
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length || buffer[4] != sur.ModuleIndex)
            {
                return;
            }
            ParseOutputBaseData(buffer, sur);

            short[] moduleEffectiveData = GetModuleEffectiveData(buffer);
            int i = 16;
            sur.hpfFreq_ = moduleEffectiveData[i];
            // Surround pads only one word after hpfFreq, so at starts at word 18. Everything after
            // shifts two words down from the main output, leaving currEQIndex at 26 and isPass at
            // 27.
            i = 18;
            sur.at_ = moduleEffectiveData[i++];
            sur.rt_ = moduleEffectiveData[i++];
            sur.al_ = moduleEffectiveData[i++];
            sur.lr_ = moduleEffectiveData[i++];
            sur.leftChDelay_ = moduleEffectiveData[i++];
            sur.rightChDelay_ = moduleEffectiveData[i++];
            sur._leftChMute = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
            sur._rightChMute = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
            sur.currEQIndex = moduleEffectiveData[i++];
            sur._isPass = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
            for (int j = 0; j < sur.BandCount; j++)
            {
                sur.EQs[j].type = lmUtility.lmUtility.Short2EQType(moduleEffectiveData[i++]);
                sur.EQs[j].freqIndex = moduleEffectiveData[i++];
                sur.EQs[j].gainIndex = moduleEffectiveData[i++];
                sur.EQs[j].QIndex = moduleEffectiveData[i++];
                sur.EQs[j].SIndex = moduleEffectiveData[i++];
            }
        }
        /// <summary>
        /// 解析总输出
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseOutputData(byte[] buffer)
        {
            lmMainOutput obj = lmCore.lmModules.GetInstance().mainOutput;
            lmSUROutput surObj = lmCore.lmModules.GetInstance().surOutput;
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length)
            {
                return;
            }
        }
        /// <summary>
        /// Serializes the main output into words in the order ParseMainOutputData reads them. The
        /// words are sent as a download frame through the List&lt;short&gt; overload of
        /// GetWriteModuleCmd.
        /// </summary>
        public static byte[] WriteMainOutputModuleCmd()
        {
            var main = lmCore.lmModules.GetInstance().mainOutput;
            var datas = GetOutputBaseData(main);
            datas.Add(main.hpfFreq);
            // Three zero words keep at on word 20.
            Send0BufferData2List(datas, 3);
            datas.Add(main._at);
            datas.Add(main._rt);
            datas.Add(main._al);
            datas.Add(main._lr);
            datas.Add(main._leftChDelay);
            datas.Add(main._rightChDelay);
            datas.Add(Bool2Short(main._leftChMute));
            datas.Add(Bool2Short(main._rightChMute));
            datas.Add(main.currEQIndex);
            datas.Add(Bool2Short(main.isPass));
            for (int i = 0; i < main.BandCount; i++)
            {
                datas.Add((short)main.EQs[i].type);
                datas.Add(main.EQs[i].freqIndex);
                datas.Add(main.EQs[i].gainIndex);
                datas.Add(main.EQs[i].QIndex);
                datas.Add(main.EQs[i].SIndex);
            }
            return GetWriteModuleCmd(datas, (byte)main.ModuleIndex);
        }
        /// <summary>
        /// Builds its own level list because the SUB output has only music and mic groups, not the
        /// sixteen words of GetOutputBaseData.
        /// </summary>
        public static byte[] WriteSUBOutputModuleCmd()
        {
            var aux1 = lmCore.lmModules.GetInstance().subOutput;
            var datas = new List<short>();
            datas.Add(aux1._musicLevel.sing);
            datas.Add(aux1._musicLevel.disco);
            datas.Add(Bool2Short(aux1._musicLevel.singPhase));
            datas.Add(Bool2Short(aux1._musicLevel.discoPhase));
            datas.Add(aux1._micLevel.sing);
            datas.Add(aux1._micLevel.disco);
            datas.Add(Bool2Short(aux1._micLevel.singPhase));
            datas.Add(Bool2Short(aux1._micLevel.discoPhase));
            datas.Add((short)aux1.hpfType);
            // Each zero word keeps the next filter field on the even word that ParseSUBOutputData
            // and SUBOutputParam expect.
            datas.Add(0);
            datas.Add(aux1.hpfFreq);
            datas.Add(0);
            datas.Add(aux1.hpfQ);
            datas.Add(0);
            datas.Add((short)aux1.lpfType);
            datas.Add(0);
            datas.Add(aux1.lpfFreq);
            datas.Add(0);
            datas.Add(aux1.lpfQ);
            datas.Add(0);

            datas.Add(aux1._at);
            datas.Add(aux1._rt);
            datas.Add(aux1._al);
            datas.Add(aux1._lr);
            datas.Add(aux1._delay);
            datas.Add(Bool2Short(aux1._mute));
            datas.Add(aux1.currEQIndex);
            datas.Add(Bool2Short(aux1.isPass));
            for (int i = 0; i < aux1.BandCount; i++)
            {
                datas.Add((short)aux1.EQs[i].type);
                datas.Add(aux1.EQs[i].freqIndex);
                datas.Add(aux1.EQs[i].gainIndex);
                datas.Add(aux1.EQs[i].QIndex);
                datas.Add(aux1.EQs[i].SIndex);
            }
            return GetWriteModuleCmd(datas, (byte)aux1.ModuleIndex);
        }
        public static byte[] WriteCenterOutputModuleCmd()
        {
            var aux2 = lmCore.lmModules.GetInstance().centerOutput;
            var datas = GetOutputBaseData(aux2);

            datas.Add(aux2.hpfFreq);
            // As in the main output, three zero words keep at on word 20.
            Send0BufferData2List(datas, 3);
            datas.Add(aux2._at);
            datas.Add(aux2._rt);
            datas.Add(aux2._al);
            datas.Add(aux2._lr);
            datas.Add(aux2._delay);
            datas.Add(Bool2Short(aux2._mute));
            datas.Add(aux2.currEQIndex);
            datas.Add(Bool2Short(aux2.isPass));
            for (int i = 0; i < aux2.BandCount; i++)
            {
                datas.Add((short)aux2.EQs[i].type);
                datas.Add(aux2.EQs[i].freqIndex);
                datas.Add(aux2.EQs[i].gainIndex);
                datas.Add(aux2.EQs[i].QIndex);
                datas.Add(aux2.EQs[i].SIndex);
            }
            return GetWriteModuleCmd(datas, (byte)aux2.ModuleIndex);
        }
        public static byte[] WriteSUROutputModuleCmd()
        {
            var sur = lmCore.lmModules.GetInstance().surOutput;
            var datas = GetOutputBaseData(sur);

            datas.Add(sur.hpfFreq);
            // Only one zero word here, so at lands on word 18 as SUROutputParam expects.
            Send0BufferData2List(datas, 1);
            datas.Add(sur._at);
            datas.Add(sur._rt);
            datas.Add(sur._al);
            datas.Add(sur._lr);
            datas.Add(sur._leftChDelay);
            datas.Add(sur._rightChDelay);
            datas.Add(Bool2Short(sur._leftChMute));
            datas.Add(Bool2Short(sur._rightChMute));
            datas.Add(sur.currEQIndex);
            datas.Add(Bool2Short(sur.isPass));
            for (int i = 0; i < sur.BandCount; i++)
            {
                datas.Add((short)sur.EQs[i].type);
                datas.Add(sur.EQs[i].freqIndex);
                datas.Add(sur.EQs[i].gainIndex);
                datas.Add(sur.EQs[i].QIndex);
                datas.Add(sur.EQs[i].SIndex);
            }
            return GetWriteModuleCmd(datas, (byte)sur.ModuleIndex);
        }
        /// <summary>
        /// 通道基础电平参数的处理
        /// </summary>
        /// <returns></returns>
        private static List<short> GetOutputBaseData(lmOutputBase output)
        {
            // Sixteen words in four groups, each holding sing, disco, sing phase and disco phase,
            // in the order music, mic, echo, reverb. Their indices are the lmOutputBaseParam
            // values 0x00–0x0F.
            return new List<short>() 
            {             
                output._musicLevel.sing,
                output._musicLevel.disco,
                Bool2Short(output._musicLevel.singPhase),
                Bool2Short(output._musicLevel.discoPhase),
                output._micLevel.sing,
                output._micLevel.disco,
                Bool2Short(output._micLevel.singPhase),
                Bool2Short(output._micLevel.discoPhase),
              
                output._echoLevel.sing,
                output._echoLevel.disco,
                Bool2Short(output._echoLevel.singPhase),
                Bool2Short(output._echoLevel.discoPhase),

                output._reverbLevel.sing,
                output._reverbLevel.disco,
                Bool2Short(output._reverbLevel.singPhase),
                Bool2Short(output._reverbLevel.discoPhase),
            };
        }
        /// <summary>
        /// Reverses GetOutputBaseData on words 0–15 of the response. Any nonzero phase word is read
        /// as true.
        /// </summary>
        public static void ParseOutputBaseData(byte[] buffer, lmOutputBase outputBase)
        {
            short[] moduleEffectiveData = GetModuleEffectiveData(buffer);
            int i = 0;
            outputBase._musicLevel.sing_ = moduleEffectiveData[i++];
            outputBase._musicLevel.disco_ = moduleEffectiveData[i++];
            outputBase._musicLevel.singPhase = (moduleEffectiveData[i++] == 0 ? false : true);
            outputBase._musicLevel.discoPhase = (moduleEffectiveData[i++] == 0 ? false : true);

            outputBase._micLevel.sing_ = moduleEffectiveData[i++];
            outputBase._micLevel.disco_ = moduleEffectiveData[i++];
            outputBase._micLevel.singPhase = (moduleEffectiveData[i++] == 0 ? false : true);
            outputBase._micLevel.discoPhase = (moduleEffectiveData[i++] == 0 ? false : true);

            outputBase._echoLevel.sing_ = moduleEffectiveData[i++];
            outputBase._echoLevel.disco_ = moduleEffectiveData[i++];
            outputBase._echoLevel.singPhase = (moduleEffectiveData[i++] == 0 ? false : true);
            outputBase._echoLevel.discoPhase = (moduleEffectiveData[i++] == 0 ? false : true);

            outputBase._reverbLevel.sing_ = moduleEffectiveData[i++];
            outputBase._reverbLevel.disco_ = moduleEffectiveData[i++];
            outputBase._reverbLevel.singPhase = (moduleEffectiveData[i++] == 0 ? false : true);
            outputBase._reverbLevel.discoPhase = (moduleEffectiveData[i++] == 0 ? false : true);
        }
        #endregion

        #region 效果器的模块数据处理
        /// <summary>
        /// 解析混响
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseReverbEffectModuleData(byte[] buffer)
        {
            lmReverbEffect reverb = lmCore.lmModules.GetInstance().reverbEffect;
            // Reads fourteen consecutive words straight from the buffer, in the order
            // WriteReverbEffectModuleCmd writes them. lmReverbEffectParam numbers the first ten of
            // them.
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length || buffer[4] != reverb.ModuleIndex)
            {
                return;
            }
            int word = 0;
            // word++ inside the expression yields the current word and then advances it, so each
            // line reads the next two bytes: word 0 is bytes 6–7, word 1 is bytes 8–9.
            reverb._reverbMicLevelPhase = (GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++) == 0 ? false : true);
            reverb.reverbMicLevel_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb._directMicLevelPhase = (GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++) == 0 ? false : true);
            reverb.directMicLevel_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb.reverbTime_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb.reverbPreDelay_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb.reverbMicHPF_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb.reverbMicLPF_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb._reverbMusicLevelPhase = (GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++) == 0 ? false : true);
            reverb.reverbMusicLevel_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb.reverbMusicHPF_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb.reverbMusicLPF_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb.reverbBassDamp_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            reverb.reverbTrebleDamp_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
        }
        public static byte[] WriteReverbEffectModuleCmd()
        {
            var reverb = lmCore.lmModules.GetInstance().reverbEffect;
            // 14 words of two bytes each. With 28 payload bytes, the frame from FillWriteModuleCmd
            // is 37 bytes long.
            var length = 14 * 2;
            var data = new byte[length];
            int i = 0;
            // Bool fields are written as a 1 or 0 word through the bool FillData overload.
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbMicLevelPhase);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbMicLevel);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._directMicLevelPhase);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._directMicLevel);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbTime);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbPreDelay);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbMicHPF);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbMicLPF);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbMusicLevelPhase);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbMusicLevel);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbMusicHPF);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbMusicLPF);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbBassDamp);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), reverb._reverbTrebleDamp);
            // The target comes from the static reverbEffectModule field rather than from the
            // singleton's ModuleIndex.
            return FillWriteModuleCmd(data, lmCommProtocol.reverbEffectModule);
        }
        /// <summary>
        /// 解析回声模块
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseEchoEffectModuleData(byte[] buffer)
        {
            lmEchoEffect echo = lmCore.lmModules.GetInstance().echoEffect;
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length || buffer[4] != echo.ModuleIndex)
            {
                return;
            }
            int word = 0;
            // Words 0–10 are the echo scalars in lmEchoEffectParam order. Words 11 and 12 hold
            // currEQIndex and isPass, the addresses GetCurrEQIndexAddr and GetEQIsPassAddr give
            // for echo.
            echo._echoLevelPhase = (GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++) == 0 ? false : true);
            echo.echoLevel_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo._directLevelPhase = (GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++) == 0 ? false : true);
            echo.directLevel_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo.echoHPF_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo.echoLPF_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo.echoPreDelay_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo.echoDelayTime_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo.echoRepeat_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo.echoRChDelayTime_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo.echoRChPreDelay_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo.currEQIndex_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
            echo._isPass = (GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++)) == 0 ? false : true);
            // Bands follow from word 13, five words each.
            for (int i = 0; i < echo.BandCount; i++)
            {
                short type = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
                short freqIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
                short gainIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
                short QIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
                short SIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * (word++));
                echo.EQs[i].type = lmUtility.lmUtility.Short2EQType(type);
                echo.EQs[i].freqIndex = freqIndex;
                echo.EQs[i].gainIndex = gainIndex;
                echo.EQs[i].QIndex = QIndex;
                echo.EQs[i].SIndex = SIndex;
            }
        }
        /// <summary>
        /// Writes the echo scalars and then the bands through FillData into a flat byte array, and
        /// sends it to the static echoEffectModule target.
        /// </summary>
        public static byte[] WriteEchoEffectModuleCmd()
        {
            var echo = lmCore.lmModules.GetInstance().echoEffect;
            // Reserves 16 scalar words but fills only 13, so the last three words of the buffer
            // stay zero after the bands. For example, 5 bands give (16 + 25) * 2 = 82 bytes, of
            // which 76 are written.
            var len = (16 + 5 * echo.EQCount) * 2;  //每个参数都占有两个位置
            var data = new byte[len];
            int i = 0;
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._echoLevelPhase);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._echoLevel);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._directLevelPhase);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._directLevel);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._echoHPF);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._echoLPF);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._echoPreDelay);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._echoDelayTime);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._echoRepeat);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._echoRChDelayTime);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._echoRChPreDelay);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._currEQIndex);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), echo._isPass);
            for (int j = 0; j < echo.EQCount; j++)
            {
                FillData(data, DOUBLE_BYTE_SIZE * (i++), (short)echo.EQs[j].type);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), echo.EQs[j].freqIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), echo.EQs[j].gainIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), echo.EQs[j].QIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), echo.EQs[j].SIndex);
            }
            return FillWriteModuleCmd(data, lmCommProtocol.echoEffectModule);
        }
        #endregion

        #region DEQ的效果器的模块数据处理
        /// <summary>
        /// 解析DEQ的基类
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="deq"></param>
        public static void ParseDEQBaseModuleData(byte[] buffer, lmDEQBase deq)
        {
            // Layout: currSingEQIndex, then 11 words per sing band (isPass, type, freq, gain, Q,
            // S, control mode, attack time, release time, attack level, dynamic scale). Then come
            // currDiscoEQIndex and the disco bands in the same shape, 2 + 22 × EQCount words in
            // all.
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length || buffer[4] != deq.ModuleIndex)
            {
                return;
            }
            short[] moduleEffectiveData = GetModuleEffectiveData(buffer);
            int i = 0;
            deq.currSingEQIndex = moduleEffectiveData[i++];
            for (int j = 0; j < deq.EQCount; j++)
            {
                deq.singDEQs[j].isPass = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
                deq.singDEQs[j].EQ.type = lmUtility.lmUtility.Short2EQType(moduleEffectiveData[i++]);
                deq.singDEQs[j].EQ.freqIndex = moduleEffectiveData[i++];
                deq.singDEQs[j].EQ.gainIndex = moduleEffectiveData[i++];
                deq.singDEQs[j].EQ.QIndex = moduleEffectiveData[i++];
                deq.singDEQs[j].EQ.SIndex = moduleEffectiveData[i++];
                deq.singDEQs[j].controlMode = lmUtility.lmUtility.Short2ControlMode(moduleEffectiveData[i++]);
                deq.singDEQs[j].attackTimeIndex_ = moduleEffectiveData[i++];
                deq.singDEQs[j].releaseTimeIndex_ = moduleEffectiveData[i++];
                deq.singDEQs[j].attackLevelIndex_ = moduleEffectiveData[i++];
                deq.singDEQs[j].dynamicScaleIndex_ = moduleEffectiveData[i++];
            }
            deq.currDiscoEQIndex = moduleEffectiveData[i++];
            for (int j = 0; j < deq.EQCount; j++)
            {
                deq.discoDEQs[j].isPass = lmUtility.lmUtility.Short2Bool(moduleEffectiveData[i++]);
                deq.discoDEQs[j].EQ.type = lmUtility.lmUtility.Short2EQType(moduleEffectiveData[i++]);
                deq.discoDEQs[j].EQ.freqIndex = moduleEffectiveData[i++];
                deq.discoDEQs[j].EQ.gainIndex = moduleEffectiveData[i++];
                deq.discoDEQs[j].EQ.QIndex = moduleEffectiveData[i++];
                deq.discoDEQs[j].EQ.SIndex = moduleEffectiveData[i++];
                deq.discoDEQs[j].controlMode = lmUtility.lmUtility.Short2ControlMode(moduleEffectiveData[i++]);
                deq.discoDEQs[j].attackTimeIndex_ = moduleEffectiveData[i++];
                deq.discoDEQs[j].releaseTimeIndex_ = moduleEffectiveData[i++];
                deq.discoDEQs[j].attackLevelIndex_ = moduleEffectiveData[i++];
                deq.discoDEQs[j].dynamicScaleIndex_ = moduleEffectiveData[i++];
            }
        }
        public static void ParseDEQModuleData(byte[] buffer)
        {
            lmMusicDEQModule musicDeq = lmCore.lmModules.GetInstance().musicDEQ;
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length)
            {
                return;
            }
            // Only the music DEQ is recognized here. Any other module byte returns without
            // parsing.
            lmDEQBase deq = null;
            if (buffer[4] == musicDeq.ModuleIndex)
            {
                deq = musicDeq;
            }
            else
            {
                return;
            }
            ParseDEQBaseModuleData(buffer, deq);
        }
        public static byte[] WriteMusicDEQModuleCmd()
        {
            return WriteDEQBaseCmd(lmCore.lmModules.GetInstance().musicDEQ);
        }
        /// <summary>
        /// Builds the word order ParseDEQBaseModuleData reads. With the current index at word 0,
        /// band 0's control mode through dynamic scale land on words 7–11, which are the lmDEQParam
        /// values.
        /// </summary>
        public static byte[] WriteDEQBaseCmd(lmDEQBase deq)
        {
            var datas = new List<short>();
            datas.Add(deq.currSingEQIndex);
            for (int i = 0; i < deq.EQCount; i++)
            {
                datas.Add(Bool2Short(deq.singDEQs[i].isPass));
                datas.Add((short)deq.singDEQs[i].EQ.type);
                datas.Add(deq.singDEQs[i].EQ.freqIndex);
                datas.Add(deq.singDEQs[i].EQ.gainIndex);
                datas.Add(deq.singDEQs[i].EQ.QIndex);
                datas.Add(deq.singDEQs[i].EQ.SIndex);
                datas.Add((short)deq.singDEQs[i].controlMode);
                datas.Add(deq.singDEQs[i].attackTimeIndex);
                datas.Add(deq.singDEQs[i].releaseTimeIndex);
                datas.Add(deq.singDEQs[i].attackLevelIndex);
                datas.Add(deq.singDEQs[i].dynamicScaleIndex);
            }
            datas.Add(deq.currDiscoEQIndex);
            for (int i = 0; i < deq.EQCount; i++)
            {
                datas.Add(Bool2Short(deq.discoDEQs[i].isPass));
                datas.Add((short)deq.discoDEQs[i].EQ.type);
                datas.Add(deq.discoDEQs[i].EQ.freqIndex);
                datas.Add(deq.discoDEQs[i].EQ.gainIndex);
                datas.Add(deq.discoDEQs[i].EQ.QIndex);
                datas.Add(deq.discoDEQs[i].EQ.SIndex);
                datas.Add((short)deq.discoDEQs[i].controlMode);
                datas.Add(deq.discoDEQs[i].attackTimeIndex);
                datas.Add(deq.discoDEQs[i].releaseTimeIndex);
                datas.Add(deq.discoDEQs[i].attackLevelIndex);
                datas.Add(deq.discoDEQs[i].dynamicScaleIndex);
            }
            return GetWriteModuleCmd(datas, (byte)deq.ModuleIndex);
        }
        #endregion

        #region Mic的效果器的模块数据处理
        /// <summary>
        /// 解析Mic通道
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseMICModuleData(byte[] buffer)
        {
            lmMICModule mic = lmCore.lmModules.GetInstance().mic;
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length || buffer[4] != mic.ModuleIndex)
            {
                return;
            }
            int word = 0;
            // Mic block: hpf, fbe, currEQIndex and isPass on words 0–3, five words per band, then
            // at, rt, al and ratio.
            mic.hpf_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            mic.fbe_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            mic.currEQIndex_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            mic._isPass = lmUtility.lmUtility.Short2Bool(GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++));
            for (int i = 0; i < mic.EQCount; i++)
            {
                short type = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short freqIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short gainIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short QIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short SIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                mic.EQs[i].type = lmUtility.lmUtility.Short2EQType(type);
                mic.EQs[i].freqIndex = freqIndex;
                mic.EQs[i].gainIndex = gainIndex;
                mic.EQs[i].QIndex = QIndex;
                mic.EQs[i].SIndex = SIndex;
            }
            // at, rt, al and ratio follow the last band, so their word positions shift with
            // EQCount.
            mic.at_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            mic.rt_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            mic.al_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            mic.ratio_ = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
        }
        /// <summary>
        /// Writes the mic block in the order ParseMICModuleData reads it, and sends it to the
        /// static micModuleIndex target.
        /// </summary>
        public static byte[] WriteMICModuleCmd()
        {
            var mic = lmCore.lmModules.GetInstance().mic;
            // Eight scalar words plus five per band, two bytes each. For example, 10 bands give (2
            // + 52 + 4) * 2 = 116 bytes, all of them written.
            var length = (2 + (2 + 5 * mic.EQCount) + 4) * 2;  //每个参数都占有两个位置
            var data = new byte[length];
            int i = 0;
            FillData(data, DOUBLE_BYTE_SIZE * (i++), mic._hpf);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), mic._fbe);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), mic._currEQIndex);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), mic._isPass);
            for (int j = 0; j < mic.EQCount; j++)
            {
                FillData(data, DOUBLE_BYTE_SIZE * (i++), (short)mic.EQs[j].type);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), mic.EQs[j].freqIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), mic.EQs[j].gainIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), mic.EQs[j].QIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), mic.EQs[j].SIndex);
            }
            FillData(data, DOUBLE_BYTE_SIZE * (i++), mic.at);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), mic.rt);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), mic.al);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), mic.ratio);
            return FillWriteModuleCmd(data, lmCommProtocol.micModuleIndex);
        }
        #endregion

        #region 音乐的模块数据处理
        /// <summary>
        /// 解析音乐模块的模块数据
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseMusicModuleData(byte[] buffer)
        {
            lmMusicModule music = lmCore.lmModules.GetInstance().music;
            if (buffer.Length < DataLength || buffer[2] + 3 > buffer.Length || buffer[4] != music.ModuleIndex)
            {
                return;
            }
            int word = 0;
            // Words 0 and 1 hold work mode and work select. The sing block then starts at word 2
            // with its current index and bypass flag.
            short workModeValue = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            short workSelectValue = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            music._workMode = lmUtility.lmUtility.Short2WorkMode(workModeValue);
            music._workSelect = lmUtility.lmUtility.Short2WorkSelect(workSelectValue);
            //音乐输入 单次播放的 EQ
            short currSingEQIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            short singEQIsPass = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            music.currSingEQIndex_ = currSingEQIndex;
            music._singEQIsPass = lmUtility.lmUtility.Short2Bool(singEQIsPass);
            // After the sing bands, the parser skips 15 words (three five-word EQ slots) before
            // the disco block's current index. This is the same gap WriteMusicModuleCmd leaves
            // zero.
            for (int i = 0; i < music.EQCount; i++)
            {
                short type = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short freqIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short gainIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short QIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short SIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                music.singEQs[i].type = lmUtility.lmUtility.Short2EQType(type);
                music.singEQs[i].freqIndex = freqIndex;
                music.singEQs[i].gainIndex = gainIndex;
                music.singEQs[i].QIndex = QIndex;
                music.singEQs[i].SIndex = SIndex;
            }
            //音乐输入 DEQ 高音 EQ
            //音乐输入 DEQ 低音 EQ
            //音乐输入 DEQ 带通 EQ

            word += 15;
            //连续播放的 EQ
            short currDiscoEQIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            short discoEQIsPass = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
            music.currDiscoEQIndex_ = currDiscoEQIndex;
            music._discoEQIsPass = lmUtility.lmUtility.Short2Bool(discoEQIsPass);
            for (int i = 0; i < music.EQCount; i++)
            {
                short type = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short freqIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short gainIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short QIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                short SIndex = GetDoublebyte(buffer, DATA_START_INDEX + DOUBLE_BYTE_SIZE * word++);
                music.discoEQs[i].type = lmUtility.lmUtility.Short2EQType(type);
                music.discoEQs[i].freqIndex = freqIndex;
                music.discoEQs[i].gainIndex = gainIndex;
                music.discoEQs[i].QIndex = QIndex;
                music.discoEQs[i].SIndex = SIndex;
            }
        }
        /// <summary>
        /// Writes work mode and select, the sing block, a 15-word gap and the disco block, in the
        /// layout ParseMusicModuleData reads.
        /// </summary>
        public static byte[] WriteMusicModuleCmd()
        {
            var music = lmCore.lmModules.GetInstance().music;
            // Allocates 2 + 2 × (2 + 5 × (EQCount + 3)) words, which gives each block three extra
            // band slots. The sing block's extras are the 15 skipped words, and the disco block's
            // stay zero at the end. With 10 bands that is 136 words, or 272 bytes.
            var dataLength = (2 + (2 + 5 * (music.EQCount + 3)) * 2) * 2;  //每个参数都占有两个位置
            var data = new byte[dataLength];
            int i = 0;
            FillData(data, DOUBLE_BYTE_SIZE * (i++), (short)music._workMode);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), (short)music._workSelect);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), music._currSingEQIndex);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), music._singEQIsPass);
            for (int j = 0; j < music.EQCount; j++)
            {
                FillData(data, DOUBLE_BYTE_SIZE * (i++), (short)music.singEQs[j].type);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), music.singEQs[j].freqIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), music.singEQs[j].gainIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), music.singEQs[j].QIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), music.singEQs[j].SIndex);
            }

            // Skipping 15 words puts the disco block where ParseMusicModuleData looks for it. The
            // skipped bytes stay zero.
            i += 15;
            FillData(data, DOUBLE_BYTE_SIZE * (i++), music._currDiscoEQIndex);
            FillData(data, DOUBLE_BYTE_SIZE * (i++), music._discoEQIsPass);
            for (int j = 0; j < music.EQCount; j++)
            {
                FillData(data, DOUBLE_BYTE_SIZE * (i++), (short)music.discoEQs[j].type);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), music.discoEQs[j].freqIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), music.discoEQs[j].gainIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), music.discoEQs[j].QIndex);
                FillData(data, DOUBLE_BYTE_SIZE * (i++), music.discoEQs[j].SIndex);
            }
            return FillWriteModuleCmd(data, lmCommProtocol.musicModuleIndex);
        }
        #endregion
        #endregion

        #region 评估设备调试助手接口
        /// <summary>
        /// 读系统返回指令的解析
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static bool CheckReadResponseIsOk(List<byte> bytes, byte[] buffer)
        {
            // Scans the receive list for the first position holding 0xFC, then 0xC1, then enough
            // bytes for the length its third byte declares. Incomplete candidates are passed over
            // and the scan continues.
            var buffer_ = bytes.ToArray();
            var data_length = buffer_.Length;
            for (int i = 0; i < data_length; i++)
            {
                if (buffer_[i] == Header && i + 1 < data_length && buffer_[i + 1] == Identity && i + 2 < data_length && i + buffer_[i + 2] + 3 <= data_length)
                {
                    //获取一条字节命令的长度 = 包头（1）+ 识别码（1）+ 数据长度（1）+ 数据
                    int length_ = (buffer_[i + 2] + 3);
                    //校验和的位置
                    int checkSumIndex = i + length_ - 1;
                    //命令中的校验和
                    byte dataCheckSum = buffer_[checkSumIndex];
                    //实际命令的校验和
                    byte[] newbuffer_ = new byte[length_];
                    System.Array.Copy(buffer_, i, newbuffer_, 0, length_);
                    // The checksum is recomputed over the extracted frame by the same rule
                    // GenCheckSum uses, so the frame's last byte is left out of the sum.
                    byte cmdCheckSum = CalcCheckSum(newbuffer_);
                    // The first complete candidate decides the result. A checksum mismatch returns
                    // false without scanning further or trimming the list.
                    if (cmdCheckSum == dataCheckSum)
                    {
                        // buffer must be at least length_ bytes long, or Array.Copy throws.
                        System.Array.Copy(buffer_, i, buffer, 0, length_);
                        // Removes the frame and every byte before it, so leading junk is discarded
                        // together with the consumed frame.
                        bytes.RemoveRange(0, i + length_);
                        return true;
                    }
                    else
                    {
                        //maybe error data
                        return false;
                    }
                }
            }
            return false;
        }
        public static bool CheckReadResponseIsOk(List<byte> bytes)
        {
            // Same scan and checksum test as the other overload, but the list is left unchanged
            // and no frame is copied out.
            var buffer_ = bytes.ToArray();
            var data_length = buffer_.Length;
            for (int i = 0; i < data_length; i++)
            {
                if (buffer_[i] == Header && i + 1 < data_length && buffer_[i + 1] == Identity && i + 2 < data_length && i + buffer_[i + 2] + 3 <= data_length)
                {
                    int length_ = (buffer_[i + 2] + 3);
                    int checkSumIndex = i + length_ - 1;
                    byte dataCheckSum = buffer_[checkSumIndex];
                    byte[] newbuffer_ = new byte[length_];
                    System.Array.Copy(buffer_, i, newbuffer_, 0, length_);
                    byte cmdCheckSum = CalcCheckSum(newbuffer_);
                    if (cmdCheckSum == dataCheckSum)
                    {
                        return true;
                    }
                    else
                    {
                        //maybe error data
                        return false;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 写命令的返回数据命令的解析
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static bool CheckWriteResponseIsOk(List<byte> bytes)
        {
            var buffer = bytes.ToArray();
            // A list shorter than two bytes cannot hold the byte pair searched for below.
            if (buffer.Length < 2)
            {
                return false;
            }
            // Looks backward for 0xFE followed by 0xBB anywhere in the list, and leaves the list
            // untrimmed.
            for (int i = buffer.Length - 1; i > 0; i--)
            {
                if (buffer[i] == 0xBB && buffer[i - 1] == 0xFE)
                {
                    return true;
                }
            }
            return false;
        }
        public static byte[] GetConnection()
        {
            // Status write with the flag in byte 6. Frame FC C1 06 A7 09 30 11 00 sums
            // 0xFC+0xA7+0x09+0x30+0x11+0x00 = 0x1ED. Its low byte 0xED XOR 0xC1 gives the checksum
            // 0x2C.
            byte[] cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = systemModuleIndex;
            cmd[5] = (byte)lmSystemParam.connectionStatus;
            cmd[6] = (byte)lmConnectionFlag.Connect;
            cmd[7] = 0x00;
            GenCheckSum(cmd);
            return cmd;
        }
        public static byte[] GetOnline()
        {
            // Same frame as GetConnection with a different flag in byte 6, so only that byte and
            // the checksum differ.
            byte[] cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = systemModuleIndex;
            cmd[5] = (byte)lmSystemParam.connectionStatus;
            cmd[6] = (byte)lmConnectionFlag.Online;
            cmd[7] = 0x00;
            GenCheckSum(cmd);
            return cmd;
        }
        public static byte[] GetOffline()
        {
            // Same frame as GetConnection with the Disconnect flag in byte 6.
            byte[] cmd = new byte[DataLength];
            FillThe1st3Byte(cmd);
            cmd[3] = WriteCmd;
            cmd[4] = systemModuleIndex;
            cmd[5] = (byte)lmSystemParam.connectionStatus;
            cmd[6] = (byte)lmConnectionFlag.Disconnect;
            cmd[7] = 0x00;
            GenCheckSum(cmd);
            return cmd;
        }



        private static byte[] GetWriteModuleCmd(List<short> datas, byte moduleIndex)
        {
            // Each short becomes two bytes, low byte first.
            var dataBuffer = ShortData2Bytes(datas);
            // Eight header bytes, the payload and one checksum byte. For example, 16 words give 32
            // bytes and a 41-byte frame with length byte 38.
            var dataLength = 8 + dataBuffer.Count + 1;  //指定数据长度
            var data = new byte[dataLength];
            // Header, identity, length and the write code are derived from the array, so it must
            // already have its final size.
            FillThe1st4WriteByte(data);
            data[4] = systemModuleIndex;
            data[5] = (byte)lmSystemParam.pcDataDownload2Device;
            data[6] = moduleIndex;
            data[7] = 0x00;
            var startIndex = 8;
            dataBuffer.CopyTo(data, startIndex);
            GenCheckSum(data);
            return data;
        }
        //传传递第1个和第2个和第3个的字节值
        private static void FillThe1st3Byte(byte[] data)
        {
            // The length byte counts everything after itself, checksum included, so a 9-byte frame
            // gets 6.
            data[0] = Header;
            data[1] = Identity;
            data[2] = (byte)(data.Length - 3);
        }
        private static void FillThe1st4WriteByte(byte[] data)
        {
            FillThe1st3Byte(data);
            data[3] = WriteCmd;
        }
        private static void FillThe1st4ReadCmd(byte[] data)
        {
            FillThe1st3Byte(data);
            data[3] = ReadCmd;
        }
        //计算校验和并填充到最后一个位置
        private static void GenCheckSum(byte[] data)
        {
            // Must run after every other byte is set, because the checksum covers byte 0 and bytes
            // 3 through Length-2.
            data[data.Length - 1] = CalcCheckSum(data);
        }
        /// <summary>
        /// 计算校验和
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static byte CalcCheckSum(byte[] data)
        {
            // The sum starts with the header and skips identity and length. It adds bytes 3
            // through the one before the checksum, keeps the low 8 bits and XORs them with the
            // identity byte. The length byte never affects the result.
            int sum_ = data[0];
            for (int i = 3; i <= data.Length - 2; i++)
            {
                sum_ += data[i];
            }
            byte low = (byte)(sum_ & 0xFF);
            return (byte)(low ^ data[1]);
        }
        /// <summary>
        /// 填充数据 bytes[index] = value 低位 bytes[index + 1] = value 高位
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public static void FillData(byte[] bytes, int index, short value)
        {
            // Writes only if both bytes fit. An index at or past Length-1 is skipped without
            // error.
            if (index < bytes.Length - 1)
            {
                bytes[index] = GetLowByte(value);
                bytes[index + 1] = GetHighByte(value);
            }
        }
        /// <summary>
        /// 填充数据 bytes[index] = value 低位 bytes[index + 1] = value 高位
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public static void FillData(byte[] bytes, int index, bool value)
        {
            // True is stored as the word 1 and false as 0, with the high byte always zero.
            if (index < bytes.Length - 1)
            {
                bytes[index] = (value ? (byte)0x01 : (byte)0x00);
                bytes[index + 1] = 0x00;
            }
        }
        /// <summary>
        /// 向列表追加指定个数的 0
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="length"></param>
        private static void Send0BufferData2List(List<short> datas, int length)
        {
            // new short[length] is zero-filled, so this appends length zero words, and a length of
            // 0 appends nothing.
            datas.AddRange(new short[length]);
        }
        private static short[] GetModuleEffectiveData(byte[] buffer)
        {
            //略过报头 识别码 数据长度 模块标识符 最后的校验和一共 6 个字节
            List<short> words = new List<short>();
            // Starts at byte 6 and pairs bytes while i < Length-2, so the checksum is never read.
            // A 41-byte response yields 17 words, from bytes 6–7 through 38–39.
            for (int i = DATA_START_INDEX; i < buffer.Length - 2; i += 2)
            {
                words.Add(GetDoublebyte(buffer, i));
            }
            return words.ToArray();
        }
        private static List<byte> ShortData2Bytes(List<short> datas)
        {
            var buffer = new List<byte>();
            for (int i = 0; i < datas.Count; i++)
            {
                buffer.Add(GetLowByte(datas[i]));
                buffer.Add(GetHighByte(datas[i]));
            }
            return buffer;
        }
        /// <summary>
        /// 获取双字节数据 bytes[index + 1] 高位 bytes[index] 低位
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static short GetDoublebyte(byte[] bytes, int index)
        {
            // Little-endian: bytes 0x2C, 0x01 give 0x012C = 300. The sum is cast to short, so a
            // high byte of 0x80 or above gives a negative value. Reading past the end returns -1
            // instead of throwing.
            if (index < bytes.Length - 1)
            {
                short low = bytes[index];
                short high = bytes[index + 1];
                return (short)(low + (high << 8));
            }
            else
            {
                return -1;
            }
        }
        public static byte GetLowByte(short value)
        {
            // The mask keeps the bottom eight bits: -2 is 0xFFFE and gives 0xFE.
            return (byte)(value & 0xFF);
        }
        public static byte GetHighByte(short value)
        {
            // The shift acts on a sign-extended int, and the mask drops the extension: -2 gives
            // 0xFF and 300 gives 0x01.
            return (byte)((value >> 8) & 0xFF);
        }

        public static short Bool2Short(bool value)
        {
            // Maps true to 1, which the parsers' nonzero tests read back as true.
            if (!value)
                return 0;
            else
                return 1;
        }
        #endregion
        #region music中设置 workMode 和 workSelect 的相关的类型
        /// <summary>
        /// Address bytes for GetWriteMusicParam. 0 and 1 are the first two words of the music
        /// block.
        /// </summary>
        public enum lmMusicParam
        {
            workMode = 0x00,
            workSelect = 0x01,
        }
        #endregion

        #region mic
        /// <summary>
        /// Address bytes for GetWriteMICParam. hpf and fbe are words 0 and 1 of the mic block.
        /// </summary>
        public enum lmMICParam
        {
            hpf = 0x00,
            fbe = 0x01,
            at = 0x4F,
            rt = 0x50,
            al = 0x51,
            ratio = 0x52,
        }
        #endregion

        #region echo
        /// <summary>
        /// Address bytes for GetWriteEchoEffect. 0x00–0x0A follow the first eleven words of the
        /// echo block, in the order ParseEchoEffectModuleData reads them.
        /// </summary>
        public enum lmEchoEffectParam
        {
            echoLevelPhase = 0x00,
            echoLevel = 0x01,
            directLevelPhase = 0x02,
            directLevel = 0x03,
            echoHPF = 0x04,
            echoLPF = 0x05,
            echoPreDelay = 0x06,
            echoDelayTime = 0x07,
            echoRepeat = 0x08,
            echoRChDelayTime = 0x09,
            echoRChPreDelay = 0x0A
        }
        #endregion

        #region reverb
        /// <summary>
        /// Address bytes for GetWriteReverbEffect. 0x00–0x09 are the first ten of the fourteen
        /// reverb words, in parse order.
        /// </summary>
        public enum lmReverbEffectParam
        {
            reverbMicLevelPhase = 0x00,
            reverbMicLevel = 0x01,
            directMicLevelPhase = 0x02,
            directMicLevel = 0x03,
            reverbTime = 0x04,
            reverbPreDelay = 0x05,
            reverbMicHPF = 0x06,
            reverbMicLPF = 0x07,
            reverbMusicLevelPhase = 0x08,
            reverbMusicLevel = 0x09
        }
        #endregion

        #region 用户参数中的 DEQ 的参数
        /// <summary>
        /// Address bytes for GetWriteDEQParam. GetDEQParamValue maps each one to the matching lmDEQ
        /// field, and any other value sends 0.
        /// </summary>
        public enum lmDEQParam
        {
            cm = 0x07,
            at = 0x08,
            rt = 0x09,
            al = 0x0A,
            dr = 0x0B,
        }
        #endregion

        /// <summary>
        /// Word positions of the sixteen level words built by GetOutputBaseData. GetWriteOutputBase
        /// passes them as the address byte.
        /// </summary>
        public enum lmOutputBaseParam
        {
            singMusicLevel = 0x00,
            discoMusicLevel = 0x01,
            singMusicLevelPhase = 0x02,
            discoMusicLevelPhase = 0x03,
            singMicLevel = 0x04,
            discoMicLevel = 0x05,
            singMicLevelPhase = 0x06,
            discoMicLevelPhase = 0x07,
            singEchoLevel = 0x08,
            discoEchoLevel = 0x09,
            singEchoLevelPhase = 0x0A,
            discoEchoLevelPhase = 0x0B,
            singReverbLevel = 0x0C,
            discoReverbLevel = 0x0D,
            singReverbLevelPhase = 0x0E,
            discoReverbLevelPhase = 0x0F,
        }
        /// <summary>
        /// Word positions in the main output block, matching ParseMainOutputData: hpfFreq at 16,
        /// three unused words, then at from 20 through isPass at 29.
        /// </summary>
        public enum MainOutputParam
        {
            hpfFreq = 0x10,
            at = 0x14,
            rt = 0x15,
            al = 0x16,
            lr = 0x17,
            leftChDelay = 0x18,
            rightChDelay = 0x19,
            leftChMute = 0x1A,
            rightChMute = 0x1B,
            currEQIndex = 0x1C,
            isPass = 0x1D,
        }
        /// <summary>
        /// Word positions in the SUB block. The filter fields sit on even words with unused words
        /// between them, and isPass at 27 matches GetEQIsPassAddr.
        /// </summary>
        public enum SUBOutputParam
        {
            hpfType = 0x08,//这些参数影响滤波线的设置
            hpfFreq = 0x0A,
            hpfQ = 0x0C,
            lpfType = 0x0E,
            lpfFreq = 0x10,
            lpfQ = 0x12,
            at = 0x14,
            rt = 0x15,
            al = 0x16,
            lr = 0x17,
            delay = 0x18,
            mute = 0x19,
            currEQIndex = 0x1A,
            isPass = 0x1B
        }
        /// <summary>
        /// Surround positions: one unused word after hpfFreq, so at is 18 and isPass 27, the value
        /// GetEQIsPassAddr gives for surround.
        /// </summary>
        public enum SUROutputParam
        {
            hpfFreq = 0x10,
            at = 0x12,
            rt = 0x13,
            al = 0x14,
            lr = 0x15,
            leftChDelay = 0x16,
            rightChDelay = 0x17,
            leftChMute = 0x18,
            rightChMute = 0x19,
            currEQIndex = 0x1A,
            isPass = 0x1B,
        }

        /// <summary>
        /// Center positions: like the main output through lr, then a single delay and mute, leaving
        /// currEQIndex at 26 and isPass at 27.
        /// </summary>
        public enum CenterOutputParam
        {
            hpfFreq = 0x10,
            at = 0x14,
            rt = 0x15,
            al = 0x16,
            lr = 0x17,
            delay = 0x18,
            mute = 0x19,
            currEQIndex = 0x1A,
            isPass = 0x1B,
        }


    }
}
