/*
 * Captures one WMI operating system record as typed properties. FromManagementObject reads every
 * value by its WMI name through Property.GetValue and assigns it. Strings and numbers use the
 * generic form with the WMI type, and the two dates come from the non-generic overload. Four
 * numeric codes are read as unsigned integers and cast straight to the project's enums.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Enumerators;
using QuavaVex.SystemManagement.Interfaces;
using System;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    /// <summary>
    /// Holds one Win32_OperatingSystem instance.
    /// </summary>
    public sealed class OperatingSystem : IWmiQueryable
    {
        public string BuildNumber { get; set; }
        public string Caption { get; set; }
        public string CSName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Free and total visible memory are counts of kilobytes as WMI reports them, so multiply
        /// by 1024 to get bytes; 8388608 means 8 GiB.
        /// </summary>
        public ulong FreePhysicalMemory { get; set; }
        public DateTime InstallDate { get; set; }
        public DateTime LastBootUpTime { get; set; }
        public string Manufacturer { get; set; }
        public string Name { get; set; }
        public OsStockKeepingUnit OperatingSystemSKU { get; set; }
        public string OSArchitecture { get; set; }
        public OsType OSType { get; set; }
        public ProductType ProductType { get; set; }
        public string SerialNumber { get; set; }
        public string Status { get; set; }
        public ProductSuite SuiteMask { get; set; }
        public ulong TotalVisibleMemorySize { get; set; }
        public string Version { get; set; }

        public void FromManagementObject(ManagementObject obj)
        {
            BuildNumber = Property.GetValue<string>(obj, "BuildNumber");
            Caption = Property.GetValue<string>(obj, "Caption");
            CSName = Property.GetValue<string>(obj, "CSName");
            Description = Property.GetValue<string>(obj, "Description");
            FreePhysicalMemory = Property.GetValue<ulong>(obj, "FreePhysicalMemory");
            InstallDate = Property.GetValue(obj, "InstallDate");
            LastBootUpTime = Property.GetValue(obj, "LastBootUpTime");
            Manufacturer = Property.GetValue<string>(obj, "Manufacturer");
            Name = Property.GetValue<string>(obj, "Name");
            // A C# cast never checks membership, so a code the enum does not name is kept as its
            // number and does not fail. OSType is read as ushort because WMI declares it as a
            // 16-bit value.
            OperatingSystemSKU = (OsStockKeepingUnit) Property.GetValue<uint>(obj, "OperatingSystemSKU");
            OSArchitecture = Property.GetValue<string>(obj, "OSArchitecture");
            OSType = (OsType) Property.GetValue<ushort>(obj, "OSType");
            ProductType = (ProductType) Property.GetValue<uint>(obj, "ProductType");
            SerialNumber = Property.GetValue<string>(obj, "SerialNumber");
            Status = Property.GetValue<string>(obj, "Status");
            SuiteMask = (ProductSuite) Property.GetValue<uint>(obj, "SuiteMask");
            TotalVisibleMemorySize = Property.GetValue<ulong>(obj, "TotalVisibleMemorySize");
            Version = Property.GetValue<string>(obj, "Version");
        }
    }
}
