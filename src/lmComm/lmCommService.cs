/*
 * Keeps one TCP connection to the device and turns module and system settings into commands built
 * by lmCommProtocol, sending them one at a time and waiting for each reply. Every command goes
 * through Send, which locks the shared receive buffer, clears it, sends, and gathers bytes until a
 * check on the buffer succeeds or TIMEOUT runs out. Write waits for the write acknowledgement, and
 * Read hands a complete reply frame to a parser. Download, CallDeviceMode and SaveDeviceMode need
 * a successful Connect first. A socket error closes the connection, so later calls fail until the
 * next Connect.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Sockets;
using lmCore;

namespace lmComm
{
    /// <summary>
    /// 通信进度（FormShowInfo 据此显示标题）
    /// </summary>
    public enum lmCommProcess
    {
        Connect,
        CallDeviceMode,
        DownloadData,
    }

    /// <summary>
    /// 设备通信服务：经 TCP 发送 lmCommProtocol 生成的命令。
    /// 未连接时所有 Update 调用什么也不发送；出错时通过 report 返回文字，不抛异常。
    /// </summary>
    public class lmCommService
    {
        #region 公共区
        /// <summary>
        /// The single shared service; the socket and receive buffer below belong to it, so every
        /// caller goes through one connection.
        /// </summary>
        private static readonly lmCommService _instance = new lmCommService();
        public static lmCommService GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// 设备地址和端口，取自程序配置 appSettings 的 DeviceAddress / DevicePort
        /// </summary>
        public string address = ConfigurationManager.AppSettings["DeviceAddress"] ?? "127.0.0.1";
        /// <summary>
        /// Address and port are read once, when the shared instance is created; a missing or
        /// non-numeric DevicePort gives 5050.
        /// </summary>
        public int port = int.TryParse(ConfigurationManager.AppSettings["DevicePort"], out int p) ? p : 5050;

        /// <summary>
        /// Only tells whether a socket is held: Close clears it after any send or receive error,
        /// but a device that has gone away is not noticed until the next command runs.
        /// </summary>
        public bool isConnected
        {
            get { return _socket != null; }
        }

        //等待设备应答的时间（毫秒）
        private const int TIMEOUT = 1000;
        private Socket _socket;
        /// <summary>
        /// Reply bytes of the command in flight; Send clears it before each command and also locks
        /// on it, so two commands never interleave their replies.
        /// </summary>
        private readonly List<byte> _bytes = new List<byte>();

        //上传时读取的系统参数（最大音量在开机音量之前，开机音量以最大音量为上限）
        private static readonly lmCommProtocol.lmSystemParam[] _systemParams =
        {
            lmCommProtocol.lmSystemParam.deviceModeSave, lmCommProtocol.lmSystemParam.deviceModeCall,
            lmCommProtocol.lmSystemParam.musicInputGain, lmCommProtocol.lmSystemParam.musicInputPort,
            lmCommProtocol.lmSystemParam.systemAuthorityPassword, lmCommProtocol.lmSystemParam.keyboardLockPassword,
            lmCommProtocol.lmSystemParam.musicMaxVolume, lmCommProtocol.lmSystemParam.musicStartVolume,
            lmCommProtocol.lmSystemParam.micMaxVolume, lmCommProtocol.lmSystemParam.micStartVolume,
            lmCommProtocol.lmSystemParam.effectMaxVolume, lmCommProtocol.lmSystemParam.effectStartVolume,
            lmCommProtocol.lmSystemParam.musicVolume, lmCommProtocol.lmSystemParam.micVolume,
            lmCommProtocol.lmSystemParam.effectVolume, lmCommProtocol.lmSystemParam.authorityUser,
            lmCommProtocol.lmSystemParam.autoLockKeyboard, lmCommProtocol.lmSystemParam.enableRemote,
            lmCommProtocol.lmSystemParam.deviceId,
        };
        #endregion

        #region 模块参数
        public void UpdateMusicParam(lmCommProtocol.lmMusicParam param, short value)
        {
            // Pages pass a null report here, so failures stay silent: Send skips every message
            // when report is null, and the result is dropped.
            Write(lmCommProtocol.GetWriteMusicParam(param, value), null);
        }
        public void UpdateMICParam(lmCommProtocol.lmMICParam param, short value)
        {
            Write(lmCommProtocol.GetWriteMICParam(param, value), null);
        }
        public void UpdateEQIsPass(int moduleIndex, bool isPass)
        {
            Write(lmCommProtocol.GetWriteEQIsPass(moduleIndex, isPass), null);
        }
        public void UpdateModuleEQs(int moduleIndex, lmEQ.lmEQ[] EQs)
        {
            // One command per EQ, in array order; a failure does not stop the loop, but once a
            // send error has closed the connection the remaining calls do nothing.
            foreach (var eq in EQs)
            {
                UpdateEQ(moduleIndex, eq);
            }
        }
        public void UpdateEQ(int moduleIndex, lmEQ.lmEQ eq)
        {
            Write(lmCommProtocol.GetWriteEQ(moduleIndex, eq), null);
        }
        public void UpdateDEQ(int moduleIndex, lmDEQ deq, lmCommProtocol.lmDEQParam param)
        {
            Write(lmCommProtocol.GetWriteDEQParam(moduleIndex, deq, param), null);
        }
        public void UpdateDEQIsPass(int moduleIndex, int deqIndex, bool isPass)
        {
            Write(lmCommProtocol.GetWriteDEQIsPass(moduleIndex, deqIndex, isPass), null);
        }
        public void UpdateEchoEffect(lmCommProtocol.lmEchoEffectParam param, short value)
        {
            Write(lmCommProtocol.GetWriteEchoEffect(param, value), null);
        }
        public void UpdateReverbEffect(lmCommProtocol.lmReverbEffectParam param, short value)
        {
            Write(lmCommProtocol.GetWriteReverbEffect(param, value), null);
        }
        public void UpdateOutputBase(short moduleIndex, lmCommProtocol.lmOutputBaseParam param, short value)
        {
            Write(lmCommProtocol.GetWriteOutputBase(moduleIndex, param, value), null);
        }
        public void UpdateOutput(short moduleIndex, byte addr, short value)
        {
            Write(lmCommProtocol.GetWriteOutput(moduleIndex, addr, value), null);
        }
        public void UpdateSystemParam(lmCommProtocol.lmSystemParam param, short value)
        {
            Write(lmCommProtocol.GetWriteSystemModule(param, value), null);
        }
        #endregion

        #region 连接、上传、下载、设备模式
        /// <summary>
        /// 连接设备，然后上传系统参数、设备编号、模式名称和全部模块
        /// </summary>
        public bool Connect(Action<string> report)
        {
            // Any existing connection is first ended with the offline command, so reconnecting
            // does not leave the old socket open.
            Disconnect();
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                // ConnectAsync returns a Task; Wait returns false after TIMEOUT ms and throws an
                // AggregateException if the connect fails, which is why the catch reports the base
                // exception's message.
                if (!socket.ConnectAsync(address, port).Wait(TIMEOUT))
                {
                    socket.Close();
                    report(string.Format("Connecting to {0}:{1} timed out", address, port));
                    return false;
                }
            }
            catch (Exception e)
            {
                socket.Close();
                report(string.Format("Cannot connect to {0}:{1}: {2}", address, port, e.GetBaseException().Message));
                return false;
            }
            // The socket must be stored before the handshake, because Send refuses to run while
            // isConnected is false.
            _socket = socket;
            report(string.Format("Connected to {0}:{1}", address, port));
            // Handshake first, then a full upload including system parameters and mode names; if
            // either fails the socket is closed without sending the offline command.
            if (!Write(lmCommProtocol.GetConnection(), report) || !Upload(true, report))
            {
                Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 把全部模块和系统音量下载到设备
        /// </summary>
        public bool Download(Action<string> report)
        {
            if (!CheckConnected(report))
            {
                return false;
            }
            // Modules go first, in the order nonSystemModules gives them; the first failed write
            // ends the download, its reason already reported by Send.
            foreach (int module in lmModules.GetInstance().nonSystemModules)
            {
                if (!Write(lmCommProtocol.GetWriteModuleCmd(module), report))
                {
                    return false;
                }
            }
            var system = lmModules.GetInstance().system;
            // Each maximum is written before its start volume, the same order Upload reads them
            // in; && stops at the first failed write, so the later volumes are not sent.
            bool ok = Write(lmCommProtocol.GetWriteSystemModule(lmCommProtocol.lmSystemParam.musicMaxVolume, system._musicMaxVolume), report)
                && Write(lmCommProtocol.GetWriteSystemModule(lmCommProtocol.lmSystemParam.musicStartVolume, system._musicStartVolume), report)
                && Write(lmCommProtocol.GetWriteSystemModule(lmCommProtocol.lmSystemParam.micMaxVolume, system._micMaxVolume), report)
                && Write(lmCommProtocol.GetWriteSystemModule(lmCommProtocol.lmSystemParam.micStartVolume, system._micStartVolume), report)
                && Write(lmCommProtocol.GetWriteSystemModule(lmCommProtocol.lmSystemParam.effectMaxVolume, system._effectMaxVolume), report)
                && Write(lmCommProtocol.GetWriteSystemModule(lmCommProtocol.lmSystemParam.effectStartVolume, system._effectStartVolume), report);
            if (ok)
            {
                report("Data downloaded");
            }
            return ok;
        }

        /// <summary>
        /// 设备调用模式 modeIndex，然后重新上传全部模块
        /// </summary>
        public bool CallDeviceMode(short modeIndex, Action<string> report)
        {
            // Only the non-system modules are read back after the call; system parameters and mode
            // names keep their current values.
            return CheckConnected(report)
                && Write(lmCommProtocol.GetWriteSystemModule(lmCommProtocol.lmSystemParam.deviceModeCall, modeIndex), report)
                && Upload(false, report);
        }

        /// <summary>
        /// 设备把当前数据保存为模式 modeIndex，名称 modeName
        /// </summary>
        public bool SaveDeviceMode(short modeIndex, string modeName, Action<string> report)
        {
            // modeIndex must lie in 0..DEVICE_MODE_COUNT−1, since the local name array is indexed
            // with it once the device has acknowledged.
            if (!CheckConnected(report) || !Write(lmCommProtocol.GetWriteDeviceMode(modeIndex, modeName), report))
            {
                return false;
            }
            lmModules.GetInstance().system._deviceModeNames[modeIndex] = modeName;
            // The message counts modes from 1: index 0 is reported as "Device mode 1 saved",
            // matching the numbering in FormMain's mode list.
            report(string.Format("Device mode {0} saved", modeIndex + 1));
            return true;
        }

        public void Disconnect()
        {
            if (isConnected)
            {
                // The offline command is sent without a report and its result is ignored; the
                // socket is closed either way.
                Write(lmCommProtocol.GetOffline(), null);
                Close();
            }
        }

        /// <summary>
        /// With withSystem, reads the 19 entries of _systemParams and then the 15 mode names before
        /// the modules, so a full connect takes 34 reads plus one per module; the first failed read
        /// ends the upload.
        /// </summary>
        private bool Upload(bool withSystem, Action<string> report)
        {
            if (withSystem)
            {
                foreach (var param in _systemParams)
                {
                    if (!Read(lmCommProtocol.GetReadSystemModule(param), b => lmCommProtocol.ParseSystemData(b), report))
                    {
                        return false;
                    }
                }
                for (byte i = 0; i < lmSystemModule.DEVICE_MODE_COUNT; i++)
                {
                    // The lambda captures the loop variable i; Read calls parse before the loop
                    // advances, so each name is parsed with its own index.
                    if (!Read(lmCommProtocol.GetReadDeviceModeName(i), b => lmCommProtocol.ParseDeviceModeNameData(b, i), report))
                    {
                        return false;
                    }
                }
            }
            foreach (int module in lmModules.GetInstance().nonSystemModules)
            {
                if (!Read(lmCommProtocol.GetReadModuleCmd(module), lmCommProtocol.ParseModuleData, report))
                {
                    return false;
                }
            }
            // Reached only after every read has succeeded.
            report("Data uploaded");
            return true;
        }
        #endregion

        #region 发送与接收
        private bool CheckConnected(Action<string> report)
        {
            // report is invoked directly here, in Connect and in Upload, so those paths need a
            // non-null report, unlike Send and Read.
            if (!isConnected)
            {
                report("Not connected");
            }
            return isConnected;
        }

        //写命令：等待设备应答 FE BB
        private bool Write(byte[] cmd, Action<string> report)
        {
            // The check runs on the buffer after each receive, so a partial acknowledgement just
            // keeps Send waiting.
            return Send(cmd, () => lmCommProtocol.CheckWriteResponseIsOk(_bytes), report);
        }

        //读命令：取出一条完整的应答帧交给 parse
        private bool Read(byte[] cmd, Action<byte[]> parse, Action<string> report)
        {
            byte[] frame = null;
            // The check runs after every receive and each call gives frame a fresh array sized to
            // the bytes collected so far; the array from the call that returned true is the one
            // handed to parse.
            if (!Send(cmd, () => lmCommProtocol.CheckReadResponseIsOk(_bytes, frame = new byte[_bytes.Count]), report))
            {
                return false;
            }
            try
            {
                // A parser exception becomes a report and false, so it never reaches the caller;
                // the connection stays open.
                parse(frame);
                return true;
            }
            catch (Exception)
            {
                report?.Invoke("Bad frame from the device");
                return false;
            }
        }

        /// <summary>
        /// 发送命令并收集应答字节，直到 isAnswered 成立或超时；未连接时什么也不做
        /// </summary>
        private bool Send(byte[] cmd, Func<bool> isAnswered, Action<string> report)
        {
            lock (_bytes)
            {
                // Checked inside the lock, so a command queued behind one that closed the
                // connection sees the closed state and returns at once.
                if (!isConnected)
                {
                    return false;
                }
                try
                {
                    _bytes.Clear();
                    _socket.Send(cmd);
                    var buffer = new byte[1024];
                    // The deadline starts after the send and covers the whole reply, not each
                    // chunk: with TIMEOUT 1000, a reply still incomplete after 1 s fails even if
                    // bytes keep arriving.
                    var deadline = DateTime.Now.AddMilliseconds(TIMEOUT);
                    while (!isAnswered())
                    {
                        int left = (int)(deadline - DateTime.Now).TotalMilliseconds;
                        // Poll takes microseconds, hence left * 1000; a timeout returns false but
                        // keeps the socket open, and the message tells a partial reply apart from
                        // silence.
                        if (left <= 0 || !_socket.Poll(left * 1000, SelectMode.SelectRead))
                        {
                            report?.Invoke(_bytes.Count > 0 ? "Bad frame from the device" : "The device did not answer in time");
                            return false;
                        }
                        int n = _socket.Receive(buffer);
                        // Zero bytes from a readable socket means the device closed the
                        // connection; throwing routes it through the same catch that reports and
                        // closes.
                        if (n == 0)
                        {
                            throw new SocketException((int)SocketError.ConnectionReset);
                        }
                        _bytes.AddRange(new ArraySegment<byte>(buffer, 0, n));
                    }
                    return true;
                }
                catch (Exception e)
                {
                    report?.Invoke("Connection lost: " + e.Message);
                    // Any send or receive error drops the connection, so isConnected turns false.
                    Close();
                    return false;
                }
            }
        }

        private void Close()
        {
            // Does nothing when already closed, so it can follow a Send that has already closed
            // the socket.
            if (_socket != null)
            {
                _socket.Close();
                _socket = null;
            }
        }
        #endregion
    }
}
