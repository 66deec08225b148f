namespace Lens_Driver_Firmware_Upgrade_Utility.Dto
{
    /// <summary>
    /// Firmware version of the Lens Driver: major.minor.build.revision
    /// </summary>
    public class FirmwareVersion
    {
        public int major { get; set; }
        public int minor { get; set; }
        public int build { get; set; }
        public int revision { get; set; }

        public FirmwareVersion(int major, int minor, int build, int revision)
        {
            this.major = major;
            this.minor = minor;
            this.build = build;
            this.revision = revision;
        }

        /// <summary>
        /// Parses a version written as "1.5.0.0"
        /// </summary>
        public FirmwareVersion(string version)
        {
            string[] parts = version.Trim().Split('.');
            major = int.Parse(parts[0]);
            minor = int.Parse(parts[1]);
            build = int.Parse(parts[2]);
            revision = int.Parse(parts[3]);
        }

        public override bool Equals(object obj)
        {
            FirmwareVersion other = obj as FirmwareVersion;
            return other != null && major == other.major && minor == other.minor
                && build == other.build && revision == other.revision;
        }

        public override int GetHashCode()
        {
            return (((major * 397) ^ minor) * 397 ^ build) * 397 ^ revision;
        }

        public override string ToString()
        {
            return major + "." + minor + "." + build + "." + revision;
        }
    }
}
