// Stand-in for the lens driver board, which these machines lack. It opens a pseudo-terminal,
// registers it as Windows' Device Manager would show the board's serial port, and answers the
// commands LensDriver sends from the ID and firmware version given as arguments.
// Usage: mono LensDriverBoard.exe ID a.b.c.d [friendly name]
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Mono.Unix;
using Mono.Unix.Native;

class LensDriverBoard
{
    const int O_RDWR = 2, O_CREAT = 0x40, O_NOCTTY = 0x100, LOCK_EX = 2;
    const string SerialComm = @"HARDWARE\DEVICEMAP\SERIALCOMM";

    [DllImport("libc")] static extern int posix_openpt(int flags);
    [DllImport("libc")] static extern int grantpt(int fd);
    [DllImport("libc")] static extern int unlockpt(int fd);
    [DllImport("libc")] static extern IntPtr ptsname(int fd);
    [DllImport("libc")] static extern int open(string path, int flags, int mode);
    [DllImport("libc")] static extern int close(int fd);
    [DllImport("libc")] static extern int flock(int fd, int operation);
    [DllImport("libc")] static extern int read(int fd, byte[] buffer, IntPtr count);
    [DllImport("libc")] static extern int write(int fd, byte[] buffer, IntPtr count);

    static string port, valueName, instanceKey;

    static int Main(string[] args)
    {
        string id = args[0];
        string[] version = args[1].Split('.');
        string friendlyName = args.Length > 2 ? args[2] : "Lens Driver";

        int master = posix_openpt(O_RDWR | O_NOCTTY);
        grantpt(master);
        unlockpt(master);
        port = Marshal.PtrToStringAnsi(ptsname(master));
        // Holding the slave open keeps the terminal alive between the program's connections.
        open(port, O_RDWR | O_NOCTTY, 0);

        // Ctrl+C or a plain kill unplugs the board before it goes. A signal is counted from here
        // on, but WaitAny only wakes for one that comes while it waits, so the counts are checked
        // again every half second.
        UnixSignal[] stopSignals = { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) };

        valueName = @"\Device\LensDriverBoard" + Syscall.getpid();
        instanceKey = @"SYSTEM\CurrentControlSet\Enum\USB\VID_1234&PID_0001\" + Syscall.getpid();
        ChangeRegistry(() =>
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SerialComm))
                key.SetValue(valueName, port);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(instanceKey))
            using (RegistryKey parameters = key.CreateSubKey("Device Parameters"))
            {
                key.SetValue("FriendlyName", friendlyName + " (" + port + ")");
                parameters.SetValue("PortName", port);
            }
        });
        new Thread(() =>
        {
            while (!Array.Exists(stopSignals, signal => signal.IsSet))
                UnixSignal.WaitAny(stopSignals, 500);
            Unplug();
            Environment.Exit(0);
        }) { IsBackground = true }.Start();
        Console.WriteLine(port);

        byte[] buffer = new byte[64];
        while (true)
        {
            int count = read(master, buffer, (IntPtr)buffer.Length);
            if (count <= 0) { Thread.Sleep(100); continue; }

            byte[] command = new byte[count];
            Array.Copy(buffer, command, count);
            string text = Encoding.ASCII.GetString(command);
            byte[] reply;

            if (text == "Start")
                reply = Encoding.ASCII.GetBytes("Ready\r\n");
            else if (count < 3 || Crc16(command, count - 2) != (command[count - 2] | command[count - 1] << 8))
                reply = Encoding.ASCII.GetBytes("N\r\n");
            else if (text.StartsWith("IR"))
                reply = Encoding.ASCII.GetBytes("IR" + id + "\r\n");
            else if (text.StartsWith("Vd"))
            {
                int build = int.Parse(version[2]), revision = int.Parse(version[3]);
                reply = new byte[] { (byte)'V', byte.Parse(version[0]), byte.Parse(version[1]),
                    (byte)(build >> 8), (byte)build, (byte)(revision >> 8), (byte)revision, 0x0D, 0x0A };
            }
            else if (text.StartsWith("RESET"))
            {
                // The board restarts into DFU mode: its serial port goes away.
                Console.WriteLine("RESET");
                Unplug();
                return 0;
            }
            else
                reply = Encoding.ASCII.GetBytes("N\r\n");

            write(master, reply, (IntPtr)reply.Length);
        }
    }

    /// <summary>CRC-16/ARC of the first count bytes.</summary>
    static int Crc16(byte[] data, int count)
    {
        int crc = 0;
        for (int i = 0; i < count; i++)
        {
            crc ^= data[i];
            for (int bit = 0; bit < 8; bit++)
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
        }
        return crc;
    }

    static void Unplug()
    {
        ChangeRegistry(() =>
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SerialComm))
                key.DeleteValue(valueName, false);
            Registry.LocalMachine.DeleteSubKeyTree(instanceKey, false);
        });
    }

    /// <summary>
    /// Boards plugged or unplugged at the same time take turns: Mono rewrites a key's whole
    /// values file when the key is closed.
    /// </summary>
    static void ChangeRegistry(Action change)
    {
        int lockFile = open("/tmp/LensDriverBoard.lock", O_RDWR | O_CREAT, 438);
        flock(lockFile, LOCK_EX);
        change();
        close(lockFile);
    }
}
