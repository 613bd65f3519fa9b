/*
 * DeviceStub stands in for the karaoke audio processor, which we don't have. It listens on
 * 127.0.0.1 (port from the command line, default 5050) and speaks the bytes of lmComm's protocol:
 * frames FC C1 len cmd ... checksum; every accepted write is answered FE BB, a frame with a bad
 * checksum gets no answer. It keeps the device state as 16-bit words per module, laid out as the
 * program's module write commands lay them out (a parameter address is the word's index in its
 * module's block), plus the system parameters and 15 saved device modes.
 *   mono DeviceStub.exe [port]
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

class DeviceStub
{
    const byte Header = 0xFC, Identity = 0xC1, ReadCmd = 0xA0, WriteCmd = 0xA7, SystemModule = 9;
    const int ModeCount = 15;
    // Words per block of modules 0..8: music, mic, music DEQ, echo, reverb, main, SUB, center, SUR.
    static readonly int[] BlockSizes = { 106, 83, 68, 31, 14, 55, 43, 43, 43 };
    // Where the Disco bank starts after the Sing bank: music (0) and music DEQ (2) keep both banks.
    static readonly int[] DiscoOffset = { 52, 0, 34, 0, 0, 0, 0, 0, 0 };

    short[][] blocks = BlockSizes.Select(n => new short[n]).ToArray();
    // System parameters: the data bytes as written, by parameter address.
    Dictionary<int, byte[]> system = new Dictionary<int, byte[]>
    {
        { 0x04, new byte[6] }, { 0x05, new byte[6] },                    // passwords (offset-encoded "000000")
        { 0x07, new byte[] { 100, 0 } }, { 0x09, new byte[] { 100, 0 } }, { 0x0B, new byte[] { 100, 0 } }, // max volumes
        { 0x0C, new byte[] { 1, 0 } },                                   // administrator
        { 0x40, new byte[] { 0x12, 0x34, 0x56, 0x78 } },                 // device id
    };
    byte[][] modeNames = Enumerable.Repeat(new byte[0], ModeCount).ToArray();
    short[][][] modes = new short[ModeCount][][];

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5050;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("DeviceStub listening on 127.0.0.1:{0}", port);
        var device = new DeviceStub();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => device.Serve(client)) { IsBackground = true }.Start();
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var bytes = new List<byte>();
            var buffer = new byte[1024];
            try
            {
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    bytes.AddRange(buffer.Take(n));
                    byte[] frame;
                    while ((frame = TakeFrame(bytes)) != null)
                    {
                        byte[] answer = null;
                        if (CheckSum(frame) != frame[frame.Length - 1])
                            Console.WriteLine("bad checksum, no answer: " + BitConverter.ToString(frame));
                        else
                            lock (this) answer = Handle(frame);
                        if (answer != null)
                            stream.Write(answer, 0, answer.Length);
                    }
                }
            }
            catch (IOException) { }
        }
    }

    // Takes one whole frame (FC C1 len ...) off the front of bytes, skipping noise before it.
    static byte[] TakeFrame(List<byte> bytes)
    {
        while (bytes.Count > 1 && (bytes[0] != Header || bytes[1] != Identity))
            bytes.RemoveAt(0);
        if (bytes.Count < 3 || bytes.Count < bytes[2] + 3)
            return null;
        var frame = bytes.GetRange(0, bytes[2] + 3).ToArray();
        bytes.RemoveRange(0, frame.Length);
        return frame;
    }

    static byte CheckSum(byte[] f)
    {
        int sum = f[0];
        for (int i = 3; i < f.Length - 1; i++)
            sum += f[i];
        return (byte)((sum & 0xFF) ^ f[1]);
    }

    static short Word(byte[] f, int i) { return (short)(f[i] | (f[i + 1] << 8)); }

    static byte[] Answer(byte b4, byte b5, byte[] data)
    {
        var f = new byte[] { Header, Identity, (byte)(data.Length + 4), ReadCmd, b4, b5 }.Concat(data).Concat(new byte[1]).ToArray();
        f[f.Length - 1] = CheckSum(f);
        return f;
    }

    byte[] Handle(byte[] f)
    {
        try
        {
            int module = f[4], addr = f[5];
            if (f[3] == ReadCmd && module == SystemModule)
            {
                if (f.Length == 9 && addr == 0x10)   // module read: A0 09 10 module
                    return Answer(f[6], 0, blocks[f[6]].SelectMany(w => new[] { (byte)w, (byte)(w >> 8) }).ToArray());
                if (f.Length == 9 && addr == 0x00)   // device mode name read: A0 09 00 mode
                    return Answer(SystemModule, 0, modeNames[f[6]]);
                byte[] data;
                return Answer(SystemModule, (byte)addr, system.TryGetValue(addr, out data) ? data : new byte[2]);
            }
            if (f[3] != WriteCmd)
                throw new InvalidDataException("unknown command");
            if (module == SystemModule)
            {
                var data = f.Skip(6).Take(f.Length - 7).ToArray();
                if (addr == 0x0F)          // module write: A7 09 0F module 00 words
                    blocks[f[6]] = Enumerable.Range(0, (f.Length - 9) / 2).Select(i => Word(f, 8 + 2 * i)).ToArray();
                else if (addr == 0x01)     // save mode: index, 20 name bytes
                {
                    modeNames[Word(f, 6)] = data.Skip(2).ToArray();
                    modes[Word(f, 6)] = blocks.Select(b => (short[])b.Clone()).ToArray();
                }
                else if (addr == 0x02 && modes[Word(f, 6)] != null)   // call mode
                    blocks = modes[Word(f, 6)].Select(b => (short[])b.Clone()).ToArray();
                system[addr] = addr == 0x01 ? data.Take(2).ToArray() : data;
                return new byte[] { 0xFE, 0xBB };
            }
            var block = blocks[module];
            // music word 1 is the work select: with Disco, the music EQ's index, pass and band
            // writes (words 2 on) and the music DEQ's writes go to the Disco bank
            int bank = blocks[0][1] == 1 && (module == 2 || addr >= 2) ? DiscoOffset[module] : 0;
            if (f.Length == 9)             // parameter: addr, value
                block[bank + addr] = Word(f, 6);
            else if (f.Length == 11)       // DEQ band parameter or pass: addr, band, value
                block[bank + addr + 11 * f[6]] = Word(f, 8);
            else if (f.Length == 19)       // EQ band: currEQIndex addr, index, type, freq, gain, Q, S
            {
                int index = Word(f, 6), start = bank + addr + 2 + (module == 2 ? 11 : 5) * index;
                block[bank + addr] = (short)index;
                for (int i = 0; i < 5; i++)
                    block[start + i] = Word(f, 8 + 2 * i);
            }
            else
                throw new InvalidDataException("unknown write");
            return new byte[] { 0xFE, 0xBB };
        }
        catch (Exception e)
        {
            Console.WriteLine("rejected ({0}): {1}", e.Message, BitConverter.ToString(f));
            return null;
        }
    }
}
