/*
 * Maps one WMI network connection record, a connection to a network resource, onto settable
 * properties. FromManagementObject reads each value by its WMI property name through
 * Property.GetValue and replaces every property on each call.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    /// <summary>
    /// Holds one Win32_NetworkConnection instance.
    /// </summary>
    public sealed class NetworkConnection : IWmiQueryable
    {
        public string Caption { get; set; }
        /// <summary>
        /// ConnectionState stays the text WMI returns rather than an enum, so any check against it
        /// is a string comparison.
        /// </summary>
        public string ConnectionState { get; set; }
        public string Description { get; set; }
        public string LocalName { get; set; }
        public string Name { get; set; }
        public bool Persistent { get; set; }
        public string ProviderName { get; set; }
        public string RemoteName { get; set; }
        public string Status { get; set; }
        public string UserName { get; set; }

        public void FromManagementObject(ManagementObject obj)
        {
            Caption = Property.GetValue<string>(obj, "Caption");
            ConnectionState = Property.GetValue<string>(obj, "ConnectionState");
            Description = Property.GetValue<string>(obj, "Description");
            LocalName = Property.GetValue<string>(obj, "LocalName");
            Name = Property.GetValue<string>(obj, "Name");
            // Persistent tells whether the connection is remembered and restored at the next
            // logon.
            Persistent = Property.GetValue<bool>(obj, "Persistent");
            ProviderName = Property.GetValue<string>(obj, "ProviderName");
            RemoteName = Property.GetValue<string>(obj, "RemoteName");
            Status = Property.GetValue<string>(obj, "Status");
            UserName = Property.GetValue<string>(obj, "UserName");
        }
    }
}
