using System.IO;

namespace Lens_Driver_Firmware_Upgrade_Utility
{
    public static class FileReader
    {
        /// <summary>
        /// Returns the whole text of the file at path.
        /// </summary>
        public static string GetTextFileContents(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
