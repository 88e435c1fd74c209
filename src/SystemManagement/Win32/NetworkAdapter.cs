/*
 * Copies one WMI network adapter record into plain settable properties. FromManagementObject reads
 * each value by its WMI property name through Property.GetValue, whose type argument matches the
 * property's declared type. It overwrites every property on each call, so one object can be
 * refilled from another ManagementObject.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    /// <summary>
    /// Holds one Win32_NetworkAdapter instance.
    /// </summary>
    public sealed class NetworkAdapter : IWmiQueryable
    {
        public string AdapterType { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string DeviceID { get; set; }
        public string MACAddress { get; set; }
        public string Name { get; set; }
        public string NetConnectionID { get; set; }
        public bool NetEnabled { get; set; }
        public bool PhysicalAdapter { get; set; }
        /// <summary>
        /// Link speed as WMI reports it, in bits per second; it is a ulong because the WMI property
        /// is 64-bit.
        /// </summary>
        public ulong Speed { get; set; }
        public string Status { get; set; }

        public void FromManagementObject(ManagementObject obj)
        {
            AdapterType = Property.GetValue<string>(obj, "AdapterType");
            Caption = Property.GetValue<string>(obj, "Caption");
            Description = Property.GetValue<string>(obj, "Description");
            DeviceID = Property.GetValue<string>(obj, "DeviceID");
            // The MAC address stays the string WMI gives and is not parsed into bytes.
            MACAddress = Property.GetValue<string>(obj, "MACAddress");
            Name = Property.GetValue<string>(obj, "Name");
            NetConnectionID = Property.GetValue<string>(obj, "NetConnectionID");
            NetEnabled = Property.GetValue<bool>(obj, "NetEnabled");
            PhysicalAdapter = Property.GetValue<bool>(obj, "PhysicalAdapter");
            Speed = Property.GetValue<ulong>(obj, "Speed");
            Status = Property.GetValue<string>(obj, "Status");
        }
    }
}
