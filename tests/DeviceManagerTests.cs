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

        [Fact]
        public void FindsOnlyDevicesWhosePortIsConnected()
        {
            string friendlyName = "Test Lens " + Guid.NewGuid().ToString("N");
            string plugged = "COMT" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string unplugged = plugged + "X";
            try
            {
                using (RegistryKey serialComm = Registry.LocalMachine.CreateSubKey(SerialComm))
                    serialComm.SetValue(@"\Device\" + plugged, plugged);
                foreach (string port in new[] { plugged, unplugged })
                {
                    using (RegistryKey instance = Registry.LocalMachine.CreateSubKey(UsbDevice + @"\" + port))
                    using (RegistryKey parameters = instance.CreateSubKey("Device Parameters"))
                    {
                        instance.SetValue("FriendlyName", friendlyName + " (" + port + ")");
                        parameters.SetValue("PortName", port);
                    }
                }

                Assert.Equal(new[] { plugged }, DeviceManager.DetectComDevice(friendlyName));
                Assert.True(DeviceManager.DetectDevice(friendlyName));
            }
            finally
            {
                using (RegistryKey serialComm = Registry.LocalMachine.CreateSubKey(SerialComm))
                    serialComm.DeleteValue(@"\Device\" + plugged, false);
                Registry.LocalMachine.DeleteSubKeyTree(UsbDevice, false);
            }
        }
    }
}
