/*
 * Maps one row of a WMI account class onto plain properties by copying each field by name through
 * Property.GetValue. Group reuses the same mapping by inheriting it unchanged.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    public class Account : IWmiQueryable
    {
        public string Caption { get; set; }
        public string Description { get; set; }
        public string Domain { get; set; }
        public DateTime InstallDate { get; set; }
        public bool LocalAccount { get; set; }
        public string Name { get; set; }
        public string SID { get; set; }
        public byte SIDType { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Copies nine named properties from obj. Each lookup is by string, so every name must
        /// match the WMI class exactly.
        /// </summary>
        public void FromManagementObject(ManagementObject obj)
        {
            Caption = Property.GetValue<string>(obj, "Caption");
            Description = Property.GetValue<string>(obj, "Description");
            InstallDate = Property.GetValue(obj, "InstallDate");
            Status = Property.GetValue<string>(obj, "Status");
            LocalAccount = Property.GetValue<bool>(obj, "LocalAccount");
            SID = Property.GetValue<string>(obj, "SID");
            SIDType = Property.GetValue<byte>(obj, "SIDType");
            Domain = Property.GetValue<string>(obj, "Domain");
            Name = Property.GetValue<string>(obj, "Name");
        }
    }

    /// <summary>
    /// Adds nothing of its own, so a Win32_Group row is read with Account's property list and
    /// mapping.
    /// </summary>
    public sealed class Group : Account, IWmiQueryable
    {
    }
}
