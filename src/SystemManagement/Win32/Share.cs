/*
 * Maps one WMI share record onto settable properties, reading each value by its WMI name through
 * Property.GetValue in FromManagementObject.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    /// <summary>
    /// Holds one Win32_Share instance.
    /// </summary>
    public sealed class Share : IWmiQueryable
    {
        public string Caption { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Type is the raw WMI code. The low values give the kind of share, with 0 meaning a disk
        /// drive, and the high bit marks an administrative share.
        /// </summary>
        public uint Type { get; set; }

        public void FromManagementObject(ManagementObject obj)
        {
            Caption = Property.GetValue<string>(obj, "Caption");
            Description = Property.GetValue<string>(obj, "Description");
            Name = Property.GetValue<string>(obj, "Name");
            Path = Property.GetValue<string>(obj, "Path");
            Status = Property.GetValue<string>(obj, "Status");
            Type = Property.GetValue<uint>(obj, "Type");
        }
    }
}
