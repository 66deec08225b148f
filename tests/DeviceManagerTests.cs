using System;
using Lens_Driver_Firmware_Upgrade_Utility.Logic;
using Microsoft.Win32;
using Xunit;

namespace Lens_Driver_Firmware_Upgrade_Utility.Tests
{
    public class DeviceManagerTests
    {
        private const string SerialComm = @"HARDWARE\DEVICEMAP\SERIALCOMM";
        private const string UsbDevice = @"SYSTEM\CurrentControlSet\Enum\USB\VID_0000&PID_TEST";

        /// <summary>
        /// Writes a device as Windows shows it; a connected one also has its port in SERIALCOMM.
        /// </summary>
        internal static void PlugIn(string port, string friendlyName, bool connected = true)
        {
            if (connected)
                using (RegistryKey serialComm = Registry.LocalMachine.CreateSubKey(SerialComm))
                    serialComm.SetValue(@"\Device\" + port, port);
            using (RegistryKey instance = Registry.LocalMachine.CreateSubKey(UsbDevice + @"\" + port))
            using (RegistryKey parameters = instance.CreateSubKey("Device Parameters"))
            {
                instance.SetValue("FriendlyName", friendlyName + " (" + port + ")");
                parameters.SetValue("PortName", port);
            }
        }

        internal static void Unplug(string port)
        {
            using (RegistryKey serialComm = Registry.LocalMachine.CreateSubKey(SerialComm))
                serialComm.DeleteValue(@"\Device\" + port, false);
            Registry.LocalMachine.DeleteSubKeyTree(UsbDevice + @"\" + port, false);
        }

        [Fact]
        public void FindsOnlyDevicesWhosePortIsConnected()
        {
            string friendlyName = "Test Lens " + Guid.NewGuid().ToString("N");
            try
            {
                PlugIn("COMTEST1", friendlyName);
                PlugIn("COMTEST2", friendlyName, false);

                Assert.Equal(new[] { "COMTEST1" }, DeviceManager.DetectComDevice(friendlyName));
                Assert.True(DeviceManager.DetectDevice(friendlyName));
            }
            finally
            {
                Unplug("COMTEST1");
                Unplug("COMTEST2");
            }
        }
    }
}
