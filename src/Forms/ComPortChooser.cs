using System.Collections.Generic;
using System.Windows.Forms;

namespace Lens_Driver_Firmware_Upgrade_Utility.Forms
{
    /// <summary>
    /// Lets the user pick one port when several Lens Drivers are found.
    /// </summary>
    public partial class ComPortChooser : Form
    {
        public string selectedPort
        {
            get { return listBoxPorts.SelectedItem as string; }
        }

        public ComPortChooser()
        {
            InitializeComponent();
        }

        public void loadPortSuggestions(List<string> portList)
        {
            listBoxPorts.Items.Clear();
            listBoxPorts.Items.AddRange(portList.ToArray());
            listBoxPorts.SelectedIndex = 0;
        }
    }
}
