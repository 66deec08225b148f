/*
 * Starts the Windows Forms application and runs its message loop on a WizardContainer form until
 * that form closes.
 */
using System;
using System.Windows.Forms;
using Lens_Driver_Firmware_Upgrade_Utility.Forms;

namespace Lens_Driver_Firmware_Upgrade_Utility
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must be called before any window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new WizardContainer());
        }
    }
}
