using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Lens_Driver_Firmware_Upgrade_Utility.Dto;
using Lens_Driver_Firmware_Upgrade_Utility.Logic;
using Xunit;
using static Lens_Driver_Firmware_Upgrade_Utility.Logic.LensDriver.MessageType;

// The boards share the registry, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lens_Driver_Firmware_Upgrade_Utility.Tests
{
    /// <summary>
    /// Each test plugs in its own board stand-in, under a friendly name of its own, and drives
    /// LensDriver as the main window does.
    /// </summary>
    public class LensDriverTests : IDisposable
    {
        [DllImport("libc")]
        private static extern int kill(int pid, int signal);

        private readonly string friendlyName = "Test Lens Driver " + Guid.NewGuid().ToString("N");
        private readonly List<LensDriver.MessageType> messages = new List<LensDriver.MessageType>();
        private LensDriver lensDriver;
        private Process board;

        public LensDriverTests()
        {
            // LensDriver reads the compatibility list next to the program, here the test host; a
            // list left there by an earlier build is replaced.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FirmwareCompatibilityList.txt");
            string list = Path.Combine(Application.StartupPath, "FirmwareCompatibilityList.txt");
            if (Path.GetFullPath(shipped) != Path.GetFullPath(list))
                File.Copy(shipped, list, true);
        }

        private void Connect(string id, string version)
        {
            string boardPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LensDriverBoard.exe");
            board = Process.Start(new ProcessStartInfo("mono", "\"" + boardPath + "\" " + id + " " + version + " \"" + friendlyName + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            board.StandardOutput.ReadLine(); // its port, once registered
            Initalize();
        }

        private void Initalize()
        {
            lensDriver = new LensDriver();
            lensDriver.Message += (sender, e) => { lock (messages) messages.Add(e.MessageType); };
            lensDriver.Initalize(LensDriver.OperatingMode.Undefined, LensDriver.OperatingMode.Undefined, friendlyName);
        }

        public void Dispose()
        {
            lensDriver.Deinitialize();
            if (board == null)
                return;
            if (!board.HasExited)
                kill(board.Id, 15);
            board.WaitForExit();
        }

        [Fact]
        public void ConnectReadsIdAndFirmwareVersion()
        {
            Connect("LENS0001", "1.6.1.300");

            Assert.Equal(new[] { HardwareID, Initialization }, messages.ToArray());
            Assert.Equal("LENS0001", lensDriver.ID);
            Assert.Equal(new FirmwareVersion(1, 6, 1, 300), lensDriver.firmwareVersionObject);
            Assert.True(lensDriver.linkEstablished);
        }

        [Fact]
        public void FirmwareVersionNotOnCompatibilityListIsReportedBeforeInitialization()
        {
            Connect("LENS0002", "9.0.0.0");

            Assert.Equal(new[] { HardwareID, WrongFimwareVersion, Initialization }, messages.ToArray());
        }

        [Fact]
        public void ShortIdIsWrongHardwareIdAndNoVersionIsAsked()
        {
            Connect("LENS3", "1.5.0.0");

            Assert.Equal(new[] { WrongHardwareID }, messages.ToArray());
            Assert.Equal(new FirmwareVersion(1, 0, 0, 0), lensDriver.firmwareVersionObject);
            Assert.False(lensDriver.linkEstablished);
        }

        [Fact]
        public void PortThatCannotBeOpenedRaisesError()
        {
            DeviceManagerTests.PlugIn("COMTEST3", friendlyName);
            try
            {
                Initalize();
            }
            finally
            {
                DeviceManagerTests.Unplug("COMTEST3");
            }

            Assert.Equal(new[] { Error }, messages.ToArray());
            Assert.False(lensDriver.linkEstablished);
        }

        [Fact]
        public void DfuModeMakesTheBoardLeaveAndTheConnectionCheckNoticeIt()
        {
            Connect("LENS0004", "1.5.0.0");
            messages.Clear();

            lensDriver.EnableDFUMode();

            Assert.True(board.WaitForExit(5000));
            Assert.Equal("RESET", board.StandardOutput.ReadLine());
            for (int i = 0; i < 50 && !messages.Contains(Initialization); i++)
                Thread.Sleep(100);
            Assert.Equal(new[] { Initialization }, messages.ToArray());
            Assert.False(lensDriver.linkEstablished);
        }

        [Fact]
        public void DeinitializeClosesTheLink()
        {
            Connect("LENS0005", "1.5.0.0");
            messages.Clear();

            lensDriver.Deinitialize();

            Assert.Equal(new[] { Initialization }, messages.ToArray());
            Assert.False(lensDriver.linkEstablished);
        }
    }
}
