/*
 * Integration tests that drive lmCommService against the DeviceStub program over loopback TCP. The
 * DeviceStubProcess fixture starts one stub per test class. It can also read a single word of a
 * module block through the read protocol, so tests check where a write landed. DeviceTestBase
 * saves the shared module state before each test and points the service at the stub. Afterwards it
 * disconnects and loads the saved state back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using lmComm;
using lmCore;
using Xunit;

// The tests share the lmModules and lmCommService singletons: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace renbeRen.Tests
{
    /// <summary>Starts the device stand-in (stubs/DeviceStub) on a free loopback port.</summary>
    public class DeviceStubProcess : IDisposable
    {
        public readonly int port = FreePort();
        private readonly Process _stub;

        public DeviceStubProcess()
        {
            // Walks up from the test output directory to the first ancestor holding stubs, taken
            // as the repository root.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent;
            string exe = Path.Combine(dir.FullName, "stubs", "DeviceStub", "bin", "Debug", "net48", "DeviceStub.exe");
            if (!File.Exists(exe))
                throw new FileNotFoundException("Build stubs/DeviceStub first", exe);
            // Runs the stub under mono with the port as its only argument; the path is quoted in
            // case it contains spaces.
            _stub = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false });
            // Polls up to 100 times, 100ms apart, until the stub accepts a connection. If it never
            // does, the constructor still returns and the first connect in a test fails.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public static int FreePort()
        {
            // Port 0 makes the system choose a free port; the listener is stopped so the port can
            // be handed on.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Reads one word of a module's block from the device, through the protocol.</summary>
        public short Word(int module, int word)
        {
            using (var client = new TcpClient("127.0.0.1", port))
            {
                var cmd = lmCommProtocol.GetReadModuleCmd(module);
                client.GetStream().Write(cmd, 0, cmd.Length);
                var bytes = new List<byte>();
                var frame = new byte[512];
                var buffer = new byte[512];
                while (!lmCommProtocol.CheckReadResponseIsOk(bytes, frame))
                    bytes.AddRange(buffer.Take(client.GetStream().Read(buffer, 0, buffer.Length)));
                // Data words start after the six bytes FC C1 len A0 module 00 and take two bytes
                // each, so word 24 is read at offset 54.
                return lmCommProtocol.GetDoublebyte(frame, 6 + 2 * word);
            }
        }

        public void Dispose()
        {
            _stub.Kill();
        }
    }

    /// <summary>Points the link at the stand-in; the shared modules are put back after each test.</summary>
    [Collection("device")]
    public class DeviceTestBase : IClassFixture<DeviceStubProcess>, IDisposable
    {
        protected static readonly lmModules modules = lmModules.GetInstance();
        protected static readonly lmCommService svc = lmCommService.GetInstance();
        protected readonly DeviceStubProcess device;
        readonly string snapshot = Path.GetTempFileName();

        public DeviceTestBase(DeviceStubProcess device)
        {
            this.device = device;
            // xUnit builds a fresh instance for each test, so this save and the load in Dispose
            // wrap every test.
            lmDataStorage.Save(snapshot);
            svc.address = "127.0.0.1";
            svc.port = device.port;
        }

        public void Dispose()
        {
            // Disconnecting first makes the restore run offline, where setters send nothing to the
            // device, as OfflineSettersSendNothing checks.
            svc.Disconnect();
            string err;
            lmDataStorage.Load(snapshot, out err);
            File.Delete(snapshot);
        }
    }

    public class CommTests : DeviceTestBase
    {
        readonly List<string> messages = new List<string>();

        public CommTests(DeviceStubProcess device) : base(device)
        {
        }

        short[] Values()
        {
            // One value per module block, plus the system value and the reverb treble damp. The
            // mute bool counts as 1 when true, so the download test can compare all of them to 1.
            return new short[] { modules.music.discoEQs[3].gainIndex, modules.mic.EQs[14].QIndex,
                modules.musicDEQ.discoDEQs[2].dynamicScaleIndex, modules.echoEffect.EQs[2].SIndex,
                modules.reverbEffect._reverbMusicLevel, modules.mainOutput.EQs[4].freqIndex, modules.subOutput._lpfQ,
                modules.centerOutput._delay, lmUtility.lmUtility.Bool2Short(modules.surOutput._rightChMute),
                modules.system._micMaxVolume, modules.reverbEffect._reverbTrebleDamp };
        }

        void SetValues(short v)
        {
            modules.music.discoEQs[3].gainIndex = v;
            modules.mic.EQs[14].QIndex = v;
            modules.musicDEQ.discoDEQs[2].dynamicScaleIndex = v;
            modules.echoEffect.EQs[2].SIndex = v;
            modules.reverbEffect._reverbMusicLevel = v;
            modules.mainOutput.EQs[4].freqIndex = v;
            modules.subOutput._lpfQ = v;
            modules.centerOutput._delay = v;
            modules.surOutput._rightChMute = v != 0;
            modules.system._micMaxVolume = v;
            modules.reverbEffect._reverbTrebleDamp = v;
        }

        [Fact]
        public void DownloadedModulesComeBackOnTheNextConnect()
        {
            Assert.True(svc.Connect(messages.Add), string.Join("\n", messages));
            SetValues(1);
            Assert.True(svc.Download(messages.Add), string.Join("\n", messages));
            // Local values are cleared after the download, so the all-1 check below can only pass
            // if Connect reads them back from the device.
            SetValues(0);

            Assert.True(svc.Connect(messages.Add), string.Join("\n", messages));
            Assert.All(Values(), v => Assert.Equal(1, v));
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, modules.system._deviceId);
        }

        [Fact]
        public void SettersReachTheDeviceBlockAtTheirWord()
        {
            Assert.True(svc.Connect(messages.Add), string.Join("\n", messages));
            modules.mic.hpf = 33;
            modules.mainOutput.leftChDelay = 123;
            modules.music.workSelect = lmWorkSelect.Disco;
            modules.music.EQs[2].gainIndex = 17;
            svc.UpdateEQ(modules.music.ModuleIndex, modules.music.EQs[2]);
            modules.mainOutput.EQs[1].gainIndex = 19;
            modules.mainOutput.UpdateEQ(modules.mainOutput.EQs[1]);
            modules.centerOutput.currEQIndex = 3;

            // Mic word 0 is hpf and main output word 24 is the left delay. Music word 1 is the
            // work select, 1 for Disco.
            Assert.Equal(33, device.Word(1, 0));
            Assert.Equal(123, device.Word(5, 24));
            Assert.Equal(1, device.Word(0, 1));
            // With Disco selected, the stub sends music writes from word 2 on to the bank at 52.
            // The current band is at 54 and bands start at 56, five words each with gain third, so
            // band 2's gain is word 68.
            Assert.Equal(2, device.Word(0, 54));      // Disco bank: current band, then band 2's gain
            Assert.Equal(17, device.Word(0, 56 + 5 * 2 + 2));
            Assert.Equal(1, device.Word(5, 28));
            // The main output keeps its current band at 28 and its bands from 30, so band 1's gain
            // is word 37.
            Assert.Equal(19, device.Word(5, 30 + 5 * 1 + 2));
            Assert.Equal(3, device.Word(modules.centerOutput.ModuleIndex, 26));   // after the mute word
        }

        /// <summary>A frame after stray bytes: not taken while it is cut off, taken whole once it is complete.</summary>
        [Fact]
        public void ReadCheckFindsAFrameAfterStrayBytes()
        {
            var frame = lmCommProtocol.GetConnection().ToList();
            var bytes = new List<byte> { 0x00 };
            bytes.AddRange(frame.Take(frame.Count - 1));
            var buffer = new byte[64];
            Assert.False(lmCommProtocol.CheckReadResponseIsOk(bytes));
            Assert.False(lmCommProtocol.CheckReadResponseIsOk(bytes, buffer));

            bytes.Add(frame.Last());
            // Failed checks and the check without a buffer leave bytes intact, since the buffered
            // check still finds the whole frame. By the end bytes is empty, stray byte included.
            Assert.True(lmCommProtocol.CheckReadResponseIsOk(bytes));
            Assert.True(lmCommProtocol.CheckReadResponseIsOk(bytes, buffer));
            Assert.Equal(frame, buffer.Take(frame.Count));
            Assert.Empty(bytes);
        }

        [Fact]
        public void DiscoLevelWritesLandOnTheDiscoWord()
        {
            Assert.True(svc.Connect(messages.Add), string.Join("\n", messages));
            modules.music.workSelect = lmWorkSelect.Sing;
            modules.mainOutput.micLevel = 5;
            modules.music.workSelect = lmWorkSelect.Disco;
            modules.mainOutput.micLevel = 9;
            modules.mainOutput.reverbLevelPhase = true;

            // The same micLevel setter writes a different word depending on the work select at the
            // time of the write.
            Assert.Equal(5, device.Word(5, (int)lmCommProtocol.lmOutputBaseParam.singMicLevel));
            Assert.Equal(9, device.Word(5, (int)lmCommProtocol.lmOutputBaseParam.discoMicLevel));
            Assert.Equal(1, device.Word(5, (int)lmCommProtocol.lmOutputBaseParam.discoReverbLevelPhase));
        }

        [Fact]
        public void SavedDeviceModeIsCalledBack()
        {
            Assert.True(svc.Connect(messages.Add), string.Join("\n", messages));
            modules.mic.hpf = 10;
            Assert.True(svc.SaveDeviceMode(3, "Party", messages.Add), string.Join("\n", messages));
            modules.mic.hpf = 20;

            // hpf 20 was sent to the device after the save, so reading 10 back shows the call
            // restored the saved blocks and reloaded them.
            Assert.True(svc.CallDeviceMode(3, messages.Add), string.Join("\n", messages));
            Assert.Equal(10, modules.mic.hpf);
            Assert.True(svc.Connect(messages.Add));
            // StartsWith is used because the name travels in a fixed 20-byte field.
            Assert.StartsWith("Party", modules.system._deviceModeNames[3]);
        }

        [Fact]
        public void OfflineSettersSendNothing()
        {
            Assert.True(svc.Connect(messages.Add), string.Join("\n", messages));
            modules.mic.fbe = 2;
            svc.Disconnect();
            modules.mic.fbe = 7;
            modules.music.Reset();

            Assert.False(svc.isConnected);
            // Only the write made while connected reached mic word 1; the later setter and Reset
            // sent nothing.
            Assert.Equal(2, device.Word(1, 1));
            Assert.False(svc.Download(messages.Add));
            Assert.Equal("Not connected", messages.Last());
        }

        [Fact]
        public void RefusedConnectionAndTimeoutGiveTheirMessage()
        {
            svc.port = DeviceStubProcess.FreePort();
            Assert.False(svc.Connect(messages.Add));
            Assert.Contains("Cannot connect", messages.Last());

            var silent = new TcpListener(IPAddress.Loopback, 0);   // accepts the link, never answers
            silent.Start();
            svc.port = ((IPEndPoint)silent.LocalEndpoint).Port;
            // The listener's backlog completes the TCP connect though nothing is accepted or
            // answered, so Connect fails on its timeout.
            Assert.False(svc.Connect(messages.Add));
            Assert.Equal("The device did not answer in time", messages.Last());
            Assert.False(svc.isConnected);
            silent.Stop();
        }
    }
}
