/*
 * Fills a record of one WMI plug-and-play device from a ManagementObject, reading each property by
 * name through Property.GetValue. HardwareID is a WMI string array that is copied into a new list.
 * Every other property is a single value assigned directly.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System.Collections.Generic;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    /// <summary>
    /// Holds one Win32_PnPEntity instance. The list property starts empty and stays empty when
    /// its array is absent.
    /// </summary>
    public sealed class PnPEntity : IWmiQueryable
    {
        public string Caption { get; set; }
        public string ClassGuid { get; set; }
        public string Description { get; set; }
        public string DeviceID { get; set; }
        public List<string> HardwareID { get; set; }
        public string Manufacturer { get; set; }
        public string Name { get; set; }
        public string PNPClass { get; set; }
        public bool Present { get; set; }
        public string Service { get; set; }
        public string Status { get; set; }

        public PnPEntity()
        {
            HardwareID = new List<string>();
        }

        public void FromManagementObject(ManagementObject obj)
        {
            Caption = Property.GetValue<string>(obj, "Caption");
            ClassGuid = Property.GetValue<string>(obj, "ClassGuid");
            Description = Property.GetValue<string>(obj, "Description");
            DeviceID = Property.GetValue<string>(obj, "DeviceID");
            // Only a non-null array replaces the list. A second call on an object that lacks
            // HardwareID therefore keeps the list from the earlier call instead of clearing it. A
            // new list is built each time, so the array itself is not held.
            string[] hardwareID = Property.GetValue<string[]>(obj, "HardwareID");
            if (hardwareID != null)
                HardwareID = new List<string>(hardwareID);
            Manufacturer = Property.GetValue<string>(obj, "Manufacturer");
            Name = Property.GetValue<string>(obj, "Name");
            PNPClass = Property.GetValue<string>(obj, "PNPClass");
            Present = Property.GetValue<bool>(obj, "Present");
            Service = Property.GetValue<string>(obj, "Service");
            Status = Property.GetValue<string>(obj, "Status");
        }
    }
}
