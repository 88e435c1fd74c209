/*
 * Captures one WMI processor record, one per processor package, as settable properties.
 * FromManagementObject reads each property by its WMI name through Property.GetValue and
 * overwrites them all on each call.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    /// <summary>
    /// Holds one Win32_Processor instance.
    /// </summary>
    public sealed class Processor : IWmiQueryable
    {
        /// <summary>
        /// Architecture is kept as the raw WMI code. It is not cast to an enum the way
        /// OperatingSystem casts its codes.
        /// </summary>
        public ushort Architecture { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// Clock speeds are in megahertz. The current speed can sit below the maximum when the
        /// processor is throttled.
        /// </summary>
        public uint CurrentClockSpeed { get; set; }
        public string Description { get; set; }
        public string DeviceID { get; set; }
        public string Manufacturer { get; set; }
        public uint MaxClockSpeed { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Cores count the physical cores of this one processor, and logical processors count its
        /// hardware threads, so 8 cores with two threads each report 16.
        /// </summary>
        public uint NumberOfCores { get; set; }
        public uint NumberOfLogicalProcessors { get; set; }
        public string ProcessorId { get; set; }
        public string Status { get; set; }

        public void FromManagementObject(ManagementObject obj)
        {
            Architecture = Property.GetValue<ushort>(obj, "Architecture");
            Caption = Property.GetValue<string>(obj, "Caption");
            CurrentClockSpeed = Property.GetValue<uint>(obj, "CurrentClockSpeed");
            Description = Property.GetValue<string>(obj, "Description");
            DeviceID = Property.GetValue<string>(obj, "DeviceID");
            Manufacturer = Property.GetValue<string>(obj, "Manufacturer");
            MaxClockSpeed = Property.GetValue<uint>(obj, "MaxClockSpeed");
            Name = Property.GetValue<string>(obj, "Name");
            NumberOfCores = Property.GetValue<uint>(obj, "NumberOfCores");
            NumberOfLogicalProcessors = Property.GetValue<uint>(obj, "NumberOfLogicalProcessors");
            ProcessorId = Property.GetValue<string>(obj, "ProcessorId");
            Status = Property.GetValue<string>(obj, "Status");
        }
    }
}
