using System;
using System.Windows.Forms;
using Lens_Driver_Firmware_Upgrade_Utility.Logic;

namespace Lens_Driver_Firmware_Upgrade_Utility.Forms
{
    /// <summary>
    /// Main window: connects to the Lens Driver, shows its ID and firmware version and switches
    /// it into DFU mode for the firmware upgrade.
    /// </summary>
    public partial class WizardContainer : Form
    {
        private LensDriver lensDriver = new LensDriver();

        public WizardContainer()
        {
            InitializeComponent();
            lensDriver.Message += new LensDriverMessageEventHandler(lensDriver_Message);
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            lensDriver.Initalize(LensDriver.OperatingMode.Undefined, LensDriver.OperatingMode.Undefined, ReferenceSettings.Default.LensDriverFriendlyName);
        }

        private void buttonUpgrade_Click(object sender, EventArgs e)
        {
            lensDriver.EnableDFUMode();
            labelUpgrade.Text = "Restarting in DFU mode, ready for the firmware download.";
        }

        private void WizardContainer_FormClosing(object sender, FormClosingEventArgs e)
        {
            lensDriver.Deinitialize();
        }

        private void lensDriver_Message(object sender, LensDriverMessageEventArgs e)
        {
            // The connection check raises its messages on a timer thread.
            if (InvokeRequired)
            {
                BeginInvoke(new LensDriverMessageEventHandler(lensDriver_Message), sender, e);
                return;
            }

            switch (e.MessageType)
            {
                case LensDriver.MessageType.HardwareID:
                    labelID.Text = lensDriver.ID;
                    break;
                case LensDriver.MessageType.Initialization:
                    if (lensDriver.linkEstablished)
                    {
                        labelFirmwareVersion.Text = lensDriver.firmwareVersionObject.ToString();
                        labelStatus.Text = "Lens Driver connected.";
                    }
                    else
                    {
                        labelID.Text = labelFirmwareVersion.Text = "-";
                        labelStatus.Text = "Lens Driver not connected.";
                    }
                    groupBoxUpgrade.Enabled = lensDriver.linkEstablished;
                    break;
                case LensDriver.MessageType.WrongFimwareVersion:
                    MessageBox.Show("The firmware version " + lensDriver.firmwareVersionObject + " of the Lens Driver is not on the compatibility list.",
                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case LensDriver.MessageType.WrongHardwareID:
                    labelStatus.Text = "The Lens Driver sent a wrong hardware ID.";
                    break;
                case LensDriver.MessageType.TimeOut:
                    labelStatus.Text = "The Lens Driver did not answer in time.";
                    break;
                case LensDriver.MessageType.Error:
                    labelStatus.Text = "The Lens Driver's port could not be opened.";
                    break;
            }
        }
    }
}
