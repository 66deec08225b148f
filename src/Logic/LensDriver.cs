using System;
using System.Collections;
using System.IO.Ports;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using Lens_Driver_Firmware_Upgrade_Utility;
using Lens_Driver_Firmware_Upgrade_Utility.Dto;
using Lens_Driver_Firmware_Upgrade_Utility.Forms;

namespace Lens_Driver_Firmware_Upgrade_Utility.Logic
{
    //Event Message for Lens Driver needed for Starting Firmware Upgrade
    public class LensDriverMessageEventArgs : EventArgs
    {
        public readonly LensDriver.MessageType MessageType;

        public LensDriverMessageEventArgs(LensDriver.MessageType newMessageType)
        {
            MessageType = newMessageType;
        }
    }

    public delegate void LensDriverMessageEventHandler(object sender, LensDriverMessageEventArgs e);

    /// <summary>
    /// Wraps the serial link to the board. Commands are written and their replies read
    /// synchronously on the calling thread, and the public state is set from those replies.
    /// </summary>
    public class LensDriver
    {
        public enum Channel
        {
            A,
            B,
            Both,
            None
        }

        public enum OperatingMode
        {
            Undefined,
            DC,
            FocalPower,
            Sinusoidal,
            Triangular,
            Rectangular
        }

        /// <summary>
        /// All message types.
        /// </summary>
        public enum MessageType
         {
            FocusLockStatusChannelA,
            SensorControlChannelA,
            TimeOut,
            Initialization,
            Calibration,
            ModeUpdateChannelA,
            ModeUpdateChannelB,
            Temperature,
            WrongFimwareVersion,
            WrongHardwareID,
            HardwareID,
            Error,
            DistanceA,
            DistanceB,
            CurrentUpdateChannelA,
            CurrentUpdateChannelB,
            FocalPowerUpdateChannelA,
            FocalPowerUpdateChannelB
        }

        //FI_C

        /// <summary>
        /// Indicates if the command is ran from within a Handler. We need this to disable the Handler when running async
        /// </summary>
        private bool _dontRunHandler;

        private SerialPort _comport = new System.IO.Ports.SerialPort();

        /// <summary>
        /// The JobQueue, Jobs are Arrays of Byte
        /// </summary>
        private FixedSizedQueue<byte[]> _jobQueue = new FixedSizedQueue<byte[]>(10);

        private static object _serialPortLocker = new object();

        //Used for debugging
        private static bool DEBUG_MODE = true;

        /// <summary>
        /// The deviceManager Friendly name of the connected lens driver module.
        /// We need that for detecting if the module is still connected
        /// </summary>
        public string deviceManagerHardwareIdentificationString { get; set; }

        //OperatingMode
        public OperatingMode operationModeChannelA { get; private set; }
        public OperatingMode operationModeChannelB { get; private set; }

        //Variables
        public string ID { get; private set; }

        public FirmwareVersion firmwareVersionObject { get; private set; }

        public bool linkEstablished { get; private set; }
        private List<FirmwareVersion> compatibilityList;
        private System.Timers.Timer timerConnectionCheck;

        //Event Handler
        public event LensDriverMessageEventHandler Message;

        private bool _IDOK;
        private bool _checkFirmwareCompatibility;

        //FI_C - Form Init
        /// <summary>
        /// Construct. Init ClassVariables
        /// </summary>
        public LensDriver()
        {
            _comport.DataReceived += new SerialDataReceivedEventHandler(ReceivedData);
            ID = string.Empty;
            firmwareVersionObject = new FirmwareVersion(1, 0, 0, 0);

            string contents;
            contents = FileReader.GetTextFileContents(Application.StartupPath + ReferenceSettings.Default.FirmwareCompatibilityListPath);

            char[] delimiters = new char[] { ',' };
            compatibilityList = new List<FirmwareVersion>();
            // Entries are comma separated; empty entries, such as one left by a trailing comma,
            // are skipped.
            foreach (string s in contents.Split(delimiters, StringSplitOptions.RemoveEmptyEntries))
            {
                compatibilityList.Add(new FirmwareVersion(s));
            }

            //connectionCheck
            linkEstablished = false;
            _IDOK = false;
            timerConnectionCheck = new System.Timers.Timer();
            timerConnectionCheck.Interval = 1000; //every second
            // Elapsed fires on a thread-pool thread, so this check and the Deinitialize it may
            // trigger run outside the UI thread.
            timerConnectionCheck.Elapsed += (sender, args) => connectionCheck_Tick();    //invokes  connectionCheck_Tick() with each tick
            timerConnectionCheck.Enabled = false;
        }

        /// <summary>
        /// Init Communication. Run DeviceManager Detect and start the comPort "Connection"
        /// </summary>
        /// <param name="modeChannelA"></param>
        /// <param name="modeChannelB"></param>
        /// <param name="nlensDriverFriendlyName"></param>
        /// <param name="checkFirmwareCompatibility"></param>
        public void Initalize(OperatingMode modeChannelA, OperatingMode modeChannelB, string nlensDriverFriendlyName, bool checkFirmwareCompatibility = true)
        {
            deviceManagerHardwareIdentificationString = nlensDriverFriendlyName;
            List<string> portList;
            string portName = string.Empty;
            bool exception = false;

            portList = DeviceManager.DetectComDevice(deviceManagerHardwareIdentificationString);

            if (portList.Count > 1) //Multiple Ports found
            {
                ComPortChooser comPortChooserInstance = new ComPortChooser();
                comPortChooserInstance.loadPortSuggestions(portList);

                if (comPortChooserInstance.ShowDialog() == DialogResult.OK)
                {
                    portName = comPortChooserInstance.selectedPort;
                }
                else
                {
                    // A cancelled port choice opens nothing.
                    exception = true;
                }
            }
            else if (portList.Count == 1) // 1 Port found
            {
                portName = portList[0];
            }
            else //No Port found
            {
                MessageBox.Show("Lens Driver was not found. Please assure that the driver is installed and the board is connected to your PC.");
                exception = true;
            }

            if (!exception)
                LowLevelInitialize(portName, 115200, 8, Parity.None, StopBits.One, modeChannelA, modeChannelB, checkFirmwareCompatibility);
        }

        /// <summary>
        /// Starts the communication and determines the connected hardware Identifier.
        /// </summary>
        /// <param name="PortName"></param>
        /// <param name="Baudrate"></param>
        /// <param name="DataBits"></param>
        /// <param name="_Parity"></param>
        /// <param name="_StopBits"></param>
        /// <param name="modeChannelA"></param>
        /// <param name="modeChannelB"></param>
        /// <returns></returns>
        private bool LowLevelInitialize(string PortName, int Baudrate, int DataBits, Parity _Parity, StopBits _StopBits, OperatingMode modeChannelA, OperatingMode modeChannelB, bool checkFirmwareCompatibility)
        {
            // When the port is already open, the call leaves the existing port settings unchanged
            // and does not handshake again.
            if (_comport.IsOpen == false)
            {
                _comport.BaudRate = Baudrate;
                _comport.DataBits = DataBits;
                _comport.StopBits = _StopBits;
                _comport.Parity = _Parity;
                _comport.PortName = PortName;
                _comport.DtrEnable = true;
                _comport.ReadTimeout = 1000;

                try
                {
                    this.FlushInBuffer();
                    this.FlushOutBuffer();
                    _comport.Open();
                }
                catch (Exception)
                {
                    // On an open failure only Error is raised; the check timer is not started.
                    if (Message != null)
                        Message(this, new LensDriverMessageEventArgs(MessageType.Error));

                    return false;
                }

                // The check timer is started before the handshake; because a tick re-arms it only
                // when linkEstablished is true, a failed handshake stops polling after the first
                // tick.
                timerConnectionCheck.Enabled = true;

                this._checkFirmwareCompatibility = checkFirmwareCompatibility;

                // Order matters: WaitForAnswer sets _IDOK synchronously inside SendIdentCommand,
                // and the version is only requested after a valid ID reply.
                SendStartCommand();
                SendIdentCommand();
                if (_IDOK)
                {
                    SendFirmwareVersionCommand();
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Interface to disconnect from the Lens Driver
        /// </summary>
        /// <param name="force"></param>
        public void Deinitialize(bool force = false)
        {
            if (_comport.IsOpen == true)
            {
                LowLevelDeinitialize(force);
            }
        }

        /// <summary>
        /// Disconnect from the Lens Driver
        /// </summary>
        /// <param name="force"></param>
        /// <returns></returns>
        private bool LowLevelDeinitialize(bool force = false)
        {
            timerConnectionCheck.Enabled = false;

            if (_comport.IsOpen == true)
            {
                try
                {
                    // A forced close skips flushing; it is used when the device has vanished or a
                    // write failed.
                    if (!force)
                    {
                        FlushInBuffer();
                        FlushOutBuffer();
                    }

                    _comport.Close();
                    linkEstablished = false;

                    if (Message != null)
                        Message(this, new LensDriverMessageEventArgs(MessageType.Initialization));

                    return true;
                }
                catch (Exception)
                {
                    //in some cases the port can close (have been seen while developing) but still go into an exception
                    //we need to recheck if the port is closed to find out

                    if (!_comport.IsOpen)
                    {
                        linkEstablished = false;
                        if (Message != null)
                            Message(this, new LensDriverMessageEventArgs(MessageType.Initialization));
                    }
                    else
                    {
                        MessageBox.Show("Could not disconnect from Lens Driver!");
                    }

                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        //FE_C

        /// <summary>
        /// Checks connections to hardware regularly. Deinitalizies its if not connected so the next connection try can fire off
        /// </summary>
        private void connectionCheck_Tick()
        {
            // The timer is paused while the device lookup runs so ticks cannot overlap, and is
            // re-armed only while the link holds; after a disconnect, polling resumes only with
            // the next Initalize.
            timerConnectionCheck.Enabled = false;

            if (!DeviceManager.DetectDevice(deviceManagerHardwareIdentificationString))
                Deinitialize(true);

            if (linkEstablished)
                timerConnectionCheck.Enabled = true;
        }

        /// <summary>
        /// First command to be sent to the lens Driver. Initates the start of the communication
        /// </summary>
        private void SendStartCommand()
        {
            // The DataReceived handler is muted while a command waits, so WaitForAnswer receives
            // the reply bytes instead of the handler showing them in message boxes.
            DisableReceivedEventHandler();
            // Start is the only command sent without a CRC.
            Send(StringToByteArray("Start"));
            WaitForAnswer();
            EnableReceivedEventHandler();
        }

        /// <summary>
        /// Queries the Lens Driver about its ID
        /// </summary>
        private void SendIdentCommand()
        {
            _IDOK = false;
            DisableReceivedEventHandler();
            // Ten characters plus two CRC bytes make a 12-byte request.
            Send(AddCRC(StringToByteArray("IRxxxxxxxx")));
            WaitForAnswer();
            EnableReceivedEventHandler();
        }

        /// <summary>
        /// Queries the Lens Driver about its FirmwareVersion. This is not our Version!
        /// </summary>
        private void SendFirmwareVersionCommand()
        {
            DisableReceivedEventHandler();
            Send(AddCRC(StringToByteArray("Vd")));
            WaitForAnswer();
            EnableReceivedEventHandler();
        }

        /// <summary>
        /// Interface to ForceDFU Command
        /// </summary>
        public void EnableDFUMode()
        {
            if (!linkEstablished) { return; }
            SendDFUModeCommand();
        }

        /// <summary>
        /// Sends the reset command that puts the Lens Driver into DFU mode
        /// </summary>
        private void SendDFUModeCommand()
        {
            // No reply is read after the reset, so no Ready or error message is processed here.
            DisableReceivedEventHandler();
            Send(AddCRC(StringToByteArray("RESET")));
            EnableReceivedEventHandler();
        }

        /// <summary>
        /// Writing our ID to the hardware
        /// </summary>
        /// <param name="ID"></param>
        private void WriteID(string ID)
        {
            //ID Lengh has to be 8. Incorrect length was tested and worked... But better be safe. Fillin up with "-"
            string tempID = ID.Substring(0, Math.Min(ID.Length, 8));

            // Example: "AB12" is sent as "AB12----" and "ABCDEFGHIJ" as "ABCDEFGH", so the command
            // is always "IW", 8 ID characters and 2 CRC bytes.
            if (tempID.Length < 8)
            {
                tempID = tempID.PadRight(8, '-');
            }

            //Sending the Command to the Lens Driver. The ID retrieved by the DeviceManager is used.
            DisableReceivedEventHandler();
            Send(AddCRC(StringToByteArray("IW" + tempID)));
            EnableReceivedEventHandler();
        }

        //FE_C

        //FI_C - SerialPort Communication

        /// <summary>
        /// Sends a Command of type String to the Lens Driver.
        /// </summary>
        /// <param name="s">Command</param>
        public void Send(string s)
        {
            if (_comport.IsOpen)
            {
                try
                {
                    _comport.Write(s);
                }
                catch (Exception)
                {
                    // A failed write closes the port without flushing, which clears
                    // linkEstablished and raises Initialization.
                    LowLevelDeinitialize(true);
                }
            }
        }

        /// <summary>
        /// Sends a Command of type Byte Array to the Lens Driver.
        /// </summary>
        /// <param name="s"></param>
        public void Send(byte[] s)
        {
            if (_comport.IsOpen)
            {
                try
                {
                    // Bytes still pending from an earlier write are discarded so they cannot
                    // precede this command.
                    _comport.DiscardOutBuffer();
                    _comport.Write(s, 0, s.Length);
                }
                catch (Exception)
                {
                    LowLevelDeinitialize(true);
                }
            }
        }

        /// <summary>
        /// Core Serial Port "Listening" Engine
        /// Waiting for an answer to be sent by the hardware in response to a command send command
        /// </summary>
        private void WaitForAnswer()
        {
            if (!_comport.IsOpen) { return; }
            
            string s = String.Empty;
            long ticksAtStart;
            byte[] response;
            int timeout = 1000;
            bool timedOut = false;

            //From https://msdn.microsoft.com/en-us/library/system.io.ports.serialport.readtimeout(v=vs.110).aspx
            //TimeSpan Tick: The time or duration in seconds multiplied by 10000000. So we calculate the ReadTimeout in Millseconds, not in Seconds.
            ticksAtStart = DateTime.Now.Ticks;
            response = new byte[] { };

            while (true)
            {
                //break when timeout is there
                if ((DateTime.Now.Ticks - ticksAtStart) > TimeSpan.TicksPerMillisecond * timeout)
                {
                    timedOut = true;
                    break;
                }

                //We should never receive messages larger then our buffer of 16 so break if the buffer would be overflowing
                if (response.Length > 16)
                {
                    timedOut = true;
                    break;
                }

                //If the data Buffer contains bytes, read them
                if (_comport.BytesToRead > 0)
                {
                    int bytesToReadCount = _comport.BytesToRead;
                    byte[] bytesToReadBuffer = new byte[bytesToReadCount];

                    try
                    {
                        _comport.Read(bytesToReadBuffer, 0, bytesToReadCount);
                    }
                    catch (System.Exception ex)
                    {
                        // After a read failure timedOut stays false, so whatever was already
                        // received is still parsed below.
                        System.Windows.Forms.MessageBox.Show("Could not read from serial port." + "\n" + "Message: " + ex.Message);
                        break;
                    }

                    //Add to unified buffer
                    response = Combine(response, bytesToReadBuffer);

                    //If we received the end characters, break
                    if (response.Length >= 2)
                    {
                        // A reply counts as complete only when its last two bytes are CR LF; a CR
                        // LF inside a chunk that arrives together with later bytes does not end
                        // the wait.
                        if ((response[response.Length - 1] == 0x0A)
                           && (response[response.Length - 2] == 0x0D))
                        {
                            break;
                        }
                    }
                }
            }

            if (timedOut == true)
            {
                if (Message != null)
                    Message(this, new LensDriverMessageEventArgs(MessageType.TimeOut));
            }
            else
            {
                s  = System.Text.Encoding.UTF8.GetString(response);

                //Received Communication Error
                if (s.StartsWith("N\r\n", StringComparison.Ordinal))
                {
                    debugMessage("Communication Error");
                }

                //Received Ready
                else if (s.StartsWith("Ready", StringComparison.Ordinal))
                {
                    debugMessage("Received Ready");
                }

                //Received FirmwareVersion
                else if (s.StartsWith("V", StringComparison.Ordinal))
                {
                    debugMessage("Received Fimware version");

                    // Reply layout is 'V', major, minor, build high, build low, revision high,
                    // revision low, CR LF. Five bytes carry major and minor only; build and
                    // revision then keep their previous values.
                    if (response.Length >= 5)
                    {
                        firmwareVersionObject.major = response[1];
                        firmwareVersionObject.minor = response[2];

                        if (response.Length >= 9)
                        {
                            // Build and revision are big-endian: bytes 0x01 0x2C give 0x012C =
                            // 300.
                            firmwareVersionObject.build = (ushort)((response[3] << 8) | response[4]);
                            firmwareVersionObject.revision = (ushort)((response[5] << 8) | response[6]);
                        }

                        // This is the only place linkEstablished becomes true, so EnableDFUMode
                        // and the connection check only run on after a version reply has been
                        // parsed. The check is re-armed here, as a tick during a handshake longer
                        // than its interval found no link yet and stopped it.
                        linkEstablished = true;
                        timerConnectionCheck.Enabled = true;

                        // WrongFimwareVersion is raised before Initialization, so handlers learn
                        // about the mismatch before the connected state.
                        if (!compatibilityList.Contains(firmwareVersionObject) && Message != null)
                            Message(this, new LensDriverMessageEventArgs(MessageType.WrongFimwareVersion));

                        if (Message != null)
                            Message(this, new LensDriverMessageEventArgs(MessageType.Initialization));
                    }
                }

                //Received IDResponse
                else if (s.StartsWith("IR", StringComparison.Ordinal))
                {
                    debugMessage("Received ID");

                    // "IR" + 8-character ID + CR LF is 12 bytes; the ID is taken from characters 2
                    // to 9.
                    if (response.Length >= 12)
                    {
                        ID = s.Substring(2, 8);
                        _IDOK = true;

                        if (Message != null)
                            Message(this, new LensDriverMessageEventArgs(MessageType.HardwareID)); //Notify that HW ID correct
                    }
                    else
                    {
                        _IDOK = false;

                        if (Message != null)
                            Message(this, new LensDriverMessageEventArgs(MessageType.WrongHardwareID)); //Notify that HW ID was wrong
                    }
                }
            }
        }

        //FE_C

        //FI_C - Helper Functions

        /// <summary>
        /// Handles data sent by the hardware outside of a command/answer cycle
        /// and shows each received line as info or error message.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReceivedData(object sender, SerialDataReceivedEventArgs e)
        {
            // Returns at once while a command is waiting for its own reply.
            if (_dontRunHandler) { return; }

            string s;
            System.Collections.ArrayList bufferArray = new ArrayList();
            List<byte[]> returnBufferList = new List<byte[]>();
            
            while (_comport.BytesToRead > 0)
            {
                byte[] tempBuffer = new byte[_comport.BytesToRead];
                _comport.Read(tempBuffer, 0, 1);
                bufferArray.Add(tempBuffer[0]);

                // A line needs at least one byte before CR LF; a lone CR LF stays in the buffer
                // and becomes the start of the next line.
                if (bufferArray.Count >= 3)
                {
                    if ((byte)bufferArray[bufferArray.Count - 1] == 0x0A && (byte)bufferArray[bufferArray.Count - 2] == 0x0D)
                    {
                        try
                        {
                            returnBufferList.Add((byte[])bufferArray.ToArray(typeof(byte)));
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Couldn't Convert byte [] in readSerialPort()" + "\n" + ex.Message);
                        }

                        bufferArray.Clear();
                    }

                    // Reading stops once more than 100 bytes pile up without a line end; those
                    // bytes, and any unterminated tail, are not shown.
                    if (bufferArray.Count > 100)
                        break;
                }  
            }

            foreach (byte[] response in returnBufferList)
            {
                s = Encoding.UTF8.GetString(response);

                // Lines containing "Info" are shown as info; every other line, including unknown
                // ones, is shown as an error.
                if (s.Contains("Info"))
                {
                    MessageBox.Show("Info: " + s);
                }
                else
                {
                    MessageBox.Show("Error: " + s);
                }
            }
        }

        /// <summary>
        /// Calculates the CRC for proper command usage
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private byte[] AddCRC(byte[] command)
        {
            UInt16 crc = 0;
            byte[] commandWithCRC = new byte[command.Length + 2];

            foreach (byte b in command)
            {
                crc = UpdateCRC16(crc, b);
            }

            Array.Copy(command, 0, commandWithCRC, 0, command.Length);
            // The CRC goes out low byte first: a CRC of 0x1234 is appended as 0x34 then 0x12, so
            // "Vd" becomes four bytes on the wire.
            commandWithCRC[commandWithCRC.Length - 2] = (byte)(crc & 0xFF);
            commandWithCRC[commandWithCRC.Length - 1] = (byte)(crc >> 8);

            return commandWithCRC;
        }

        /// <summary>
        /// Helper function for AddCRC
        /// </summary>
        /// <param name="crc"></param>
        /// <param name="a"></param>
        /// <returns></returns>
        private UInt16 UpdateCRC16(UInt16 crc, byte a)
        {
            // This is the reflected CRC-16 with polynomial 0xA001, processed least significant bit
            // first; starting from 0 as AddCRC does, it matches the common CRC-16/ARC variant.
            crc ^= a;
            for (int i = 0; i < 8; i++)
            {
                if ((crc & 1) > 0)
                    crc = (UInt16)((crc >> 1) ^ 0xA001);
                else
                    crc = (UInt16)(crc >> 1);
            }
            return crc;
        }

        /// <summary>
        /// Disables the ComPort Handler
        /// </summary>
        private void DisableReceivedEventHandler()
        {
            _dontRunHandler = true;
        }

        /// <summary>
        /// Enables the Comport Handler
        /// </summary>
        private void EnableReceivedEventHandler()
        {
            _dontRunHandler = false;
        }

        public void FlushInBuffer()
        {
            if (_comport.IsOpen == true)
            {
                _comport.DiscardInBuffer();
            }
        }

        public void FlushOutBuffer()
        {
            if (_comport.IsOpen == true)
            {
                _comport.DiscardOutBuffer();
            }
        }

        private static byte[] StringToByteArray(String str)
        {
            UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetBytes(str);
        }

        private static byte[] Combine(byte[] a, byte[] b)
        {
            byte[] c = new byte[a.Length + b.Length];
            System.Buffer.BlockCopy(a, 0, c, 0, a.Length);
            System.Buffer.BlockCopy(b, 0, c, a.Length, b.Length);
            return c;
        }

        private void debugMessage(String message)
        {
            if (DEBUG_MODE)
            {
                Console.WriteLine(message);
            }
        }
        //FE_C
    }
}
