using System.Collections.Generic;
using Microsoft.Win32;

namespace Lens_Driver_Firmware_Upgrade_Utility.Logic
{
    /// <summary>
    /// Finds serial devices as Windows' Device Manager lists them, from the registry.
    /// </summary>
    public static class DeviceManager
    {
        /// <summary>
        /// Port names of the connected serial devices whose friendly name contains friendlyName.
        /// </summary>
        public static List<string> DetectComDevice(string friendlyName)
        {
            List<string> portList = new List<string>();
            List<string> connectedPorts = new List<string>();

            using (RegistryKey serialComm = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
            {
                if (serialComm == null) { return portList; }
                foreach (string valueName in serialComm.GetValueNames())
                    connectedPorts.Add(serialComm.GetValue(valueName) as string);
            }

            // Windows keeps the Enum keys of unplugged devices, so a port only counts when it is
            // also among the connected ports.
            using (RegistryKey usb = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB"))
            {
                if (usb == null) { return portList; }
                foreach (string device in usb.GetSubKeyNames())
                {
                    using (RegistryKey deviceKey = usb.OpenSubKey(device))
                    {
                        foreach (string instance in deviceKey.GetSubKeyNames())
                        {
                            using (RegistryKey instanceKey = deviceKey.OpenSubKey(instance))
                            using (RegistryKey parameters = instanceKey.OpenSubKey("Device Parameters"))
                            {
                                string name = instanceKey.GetValue("FriendlyName") as string;
                                string portName = parameters == null ? null : parameters.GetValue("PortName") as string;

                                if (name != null && name.Contains(friendlyName) && connectedPorts.Contains(portName))
                                    portList.Add(portName);
                            }
                        }
                    }
                }
            }

            return portList;
        }

        /// <summary>
        /// True while at least one connected serial device has friendlyName in its friendly name.
        /// </summary>
        public static bool DetectDevice(string friendlyName)
        {
            return DetectComDevice(friendlyName).Count > 0;
        }
    }
}
