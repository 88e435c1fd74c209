/*
 * Holds one row of the Win32_ComputerSystem WMI class. FromManagementObject reads every property
 * by name through Property.GetValue, assigning scalars directly. It copies string and ushort
 * arrays into lists only when an array comes back. The constructor starts those seven lists empty,
 * so a missing array leaves an empty list rather than null. If the raw OEM logo bytes are present,
 * they are also decoded into a System.Drawing Bitmap, which throws if the bytes are not a readable
 * image.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    public sealed class ComputerSystem : IWmiQueryable
    {
        public ushort AdminPasswordStatus { get; set; }
        public bool AutomaticManagedPagefile { get; set; }
        public bool AutomaticResetBootOption { get; set; }
        public bool AutomaticResetCapability { get; set; }
        public ushort BootOptionOnLimit { get; set; }
        public ushort BootOptionOnWatchDog { get; set; }
        public bool BootROMSupported { get; set; }
        public string BootupState { get; set; }
        public List<ushort> BootStatus { get; set; }
        public string Caption { get; set; }
        public ushort ChassisBootupState { get; set; }
        public string ChassisSKUNumber { get; set; }
        public string CreationClassName { get; set; }
        public short CurrentTimeZone { get; set; }
        public bool DaylightInEffect { get; set; }
        public string Description { get; set; }
        public string DNSHostName { get; set; }
        public string Domain { get; set; }
        public ushort DomainRole { get; set; }
        public bool EnableDaylightSavingsTime { get; set; }
        public ushort FrontPanelResetStatus { get; set; }
        public bool HypervisorPresent { get; set; }
        public bool InfraredSupported { get; set; }
        public List<string> InitialLoadInfo { get; set; }
        public DateTime InstallDate { get; set; }
        public ushort KeyboardPasswordStatus { get; set; }
        public string LastLoadInfo { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        public string NameFormat { get; set; }
        public bool NetworkServerModeEnabled { get; set; }
        public uint NumberOfLogicalProcessors { get; set; }
        public uint NumberOfProcessors { get; set; }
        /// <summary>
        /// Keeps the raw OEM logo bytes read in FromManagementObject, and OEMLogoBitmap is decoded
        /// from them. Because it is private, nothing outside this class can read the bytes.
        /// </summary>
        private byte[] logo_bitmap { get; set; }
        /// <summary>
        /// Stays null unless FromManagementObject finds logo bytes, so callers must check it before
        /// drawing. Once set, it is a standalone copy and is not tied to any stream.
        /// </summary>
        public Bitmap OEMLogoBitmap { get; set; }
        public List<string> OEMStringArray { get; set; }
        public bool PartOfDomain { get; set; }
        public long PauseAfterReset { get; set; }
        public ushort PCSystemType { get; set; }
        public ushort PCSystemTypeEx { get; set; }
        public List<ushort> PowerManagementCapabilities { get; set; }
        public bool PowerManagementSupported { get; set; }
        public ushort PowerOnPasswordStatus { get; set; }
        public ushort PowerState { get; set; }
        public ushort PowerSupplyState { get; set; }
        public string PrimaryOwnerContact { get; set; }
        public string PrimaryOwnerName { get; set; }
        public ushort ResetCapability { get; set; }
        public short ResetCount { get; set; }
        public short ResetLimit { get; set; }
        public List<string> Roles { get; set; }
        public string Status { get; set; }
        public List<string> SupportContactDescription { get; set; }
        public string SystemFamily { get; set; }
        public string SystemSKUNumber { get; set; }
        public ushort SystemStartupDelay { get; set; }
        public List<string> SystemStartupOptions { get; set; }
        public byte SystemStartupSetting { get; set; }
        public string SystemType { get; set; }
        public ushort ThermalState { get; set; }
        public ulong TotalPhysicalMemory { get; set; }
        public string UserName { get; set; }
        public ushort WakeUpType { get; set; }
        public string Workgroup { get; set; }

        /// <summary>
        /// Only the seven list properties need setup here, because every other property is a value
        /// type or a string that FromManagementObject assigns outright.
        /// </summary>
        public ComputerSystem()
        {
            BootStatus = new List<ushort>();
            InitialLoadInfo = new List<string>();
            OEMStringArray = new List<string>();
            PowerManagementCapabilities = new List<ushort>();
            Roles = new List<string>();
            SupportContactDescription = new List<string>();
            SystemStartupOptions = new List<string>();
        }

        /// <summary>
        /// Fills all properties from one WMI object in a single pass, and each property name must
        /// match the WMI class exactly. If the image decode throws, it does so partway through. The
        /// properties read before OEMLogoBitmap are then already filled, while the later ones keep
        /// their old values.
        /// </summary>
        public void FromManagementObject(ManagementObject obj)
        {
            // One buffer is shared by the five string-array properties. Each read overwrites it
            // before its null test, so the initial null is never tested.
            string[] values = null;

            AdminPasswordStatus = Property.GetValue<ushort>(obj, "AdminPasswordStatus");
            AutomaticManagedPagefile = Property.GetValue<bool>(obj, "AutomaticManagedPagefile");
            AutomaticResetBootOption = Property.GetValue<bool>(obj, "AutomaticResetBootOption");
            AutomaticResetCapability = Property.GetValue<bool>(obj, "AutomaticResetCapability");
            BootOptionOnLimit = Property.GetValue<ushort>(obj, "BootOptionOnLimit");
            BootOptionOnWatchDog = Property.GetValue<ushort>(obj, "BootOptionOnWatchDog");
            BootROMSupported = Property.GetValue<bool>(obj, "BootROMSupported");
            BootupState = Property.GetValue<string>(obj, "BootupState");

            // Uses a separate typed array because the shared buffer holds strings. If the array is
            // null, BootStatus keeps its empty list from the constructor.
            ushort[] bootStatus = Property.GetValue<ushort[]>(obj, "BootStatus");
            if (bootStatus != null)
                BootStatus = new List<ushort>(bootStatus);

            Caption = Property.GetValue<string>(obj, "Caption");
            ChassisBootupState = Property.GetValue<ushort>(obj, "ChassisBootupState");
            ChassisSKUNumber = Property.GetValue<string>(obj, "ChassisSKUNumber");
            CreationClassName = Property.GetValue<string>(obj, "CreationClassName");
            CurrentTimeZone = Property.GetValue<short>(obj, "CurrentTimeZone");
            DaylightInEffect = Property.GetValue<bool>(obj, "DaylightInEffect");
            Description = Property.GetValue<string>(obj, "Description");
            DNSHostName = Property.GetValue<string>(obj, "DNSHostName");
            Domain = Property.GetValue<string>(obj, "Domain");
            DomainRole = Property.GetValue<ushort>(obj, "DomainRole");
            EnableDaylightSavingsTime = Property.GetValue<bool>(obj, "EnableDaylightSavingsTime");
            FrontPanelResetStatus = Property.GetValue<ushort>(obj, "FrontPanelResetStatus");
            HypervisorPresent = Property.GetValue<bool>(obj, "HypervisorPresent");
            InfraredSupported = Property.GetValue<bool>(obj, "InfraredSupported");

            // This is the first use of the shared string buffer. A null result leaves
            // InitialLoadInfo as it was.
            values = Property.GetValue<string[]>(obj, "InitialLoadInfo");
            if (values != null)
                InitialLoadInfo = new List<string>(values);

            InstallDate = Property.GetValue<DateTime>(obj, "InstallDate");
            KeyboardPasswordStatus = Property.GetValue<ushort>(obj, "KeyboardPasswordStatus");
            LastLoadInfo = Property.GetValue<string>(obj, "LastLoadInfo");
            Manufacturer = Property.GetValue<string>(obj, "Manufacturer");
            Model = Property.GetValue<string>(obj, "Model");
            Name = Property.GetValue<string>(obj, "Name");
            NameFormat = Property.GetValue<string>(obj, "NameFormat");
            NetworkServerModeEnabled = Property.GetValue<bool>(obj, "NetworkServerModeEnabled");
            NumberOfLogicalProcessors = Property.GetValue<uint>(obj, "NumberOfLogicalProcessors");
            NumberOfProcessors = Property.GetValue<uint>(obj, "NumberOfProcessors");

            // No decoding is attempted when no bytes come back, so OEMLogoBitmap then keeps
            // whatever value it already had, which is null on a fresh instance.
            logo_bitmap = Property.GetValue<byte[]>(obj, "OEMLogoBitmap");
            if (logo_bitmap != null)
            {
                // The stream is filled and rewound before the image is decoded. A decoded Bitmap
                // keeps reading its stream, so a copy that needs no stream is kept instead.
                MemoryStream ms = new MemoryStream();
                ms.Write(logo_bitmap, 0, logo_bitmap.Length);
                ms.Position = 0;
                // Disposing the decoded image at the end of the using block releases its hold on
                // the stream, while the copy made from it lives on.
                using (Bitmap decoded = new Bitmap(ms))
                    OEMLogoBitmap = new Bitmap(decoded);
                // Closed only after the decoded image is disposed, because that image reads from
                // the stream until then. The copy in OEMLogoBitmap no longer needs the stream.
                ms.Close();
            }

            // Follows the same copy-if-present rule as the other lists, so an absent array leaves
            // the constructor's empty list.
            values = Property.GetValue<string[]>(obj, "OEMStringArray");
            if (values != null)
                OEMStringArray = new List<string>(values);

            PartOfDomain = Property.GetValue<bool>(obj, "PartOfDomain");
            PauseAfterReset = Property.GetValue<long>(obj, "PauseAfterReset");
            PCSystemType = Property.GetValue<ushort>(obj, "PCSystemType");
            PCSystemTypeEx = Property.GetValue<ushort>(obj, "PCSystemTypeEx");

            // This is the second ushort list, handled like BootStatus with its own typed array.
            ushort[] powerManagementCapabilities = Property.GetValue<ushort[]>(obj, "PowerManagementCapabilities");
            if (powerManagementCapabilities != null)
                PowerManagementCapabilities = new List<ushort>(powerManagementCapabilities);

            PowerManagementSupported = Property.GetValue<bool>(obj, "PowerManagementSupported");
            PowerOnPasswordStatus = Property.GetValue<ushort>(obj, "PowerOnPasswordStatus");
            PowerState = Property.GetValue<ushort>(obj, "PowerState");
            PowerSupplyState = Property.GetValue<ushort>(obj, "PowerSupplyState");
            PrimaryOwnerContact = Property.GetValue<string>(obj, "PrimaryOwnerContact");
            PrimaryOwnerName = Property.GetValue<string>(obj, "PrimaryOwnerName");
            ResetCapability = Property.GetValue<ushort>(obj, "ResetCapability");
            ResetCount = Property.GetValue<short>(obj, "ResetCount");
            ResetLimit = Property.GetValue<short>(obj, "ResetLimit");

            // The shared buffer is overwritten again here. A null result keeps Roles as it was.
            values = Property.GetValue<string[]>(obj, "Roles");
            if (values != null)
                Roles = new List<string>(values);

            Status = Property.GetValue<string>(obj, "Status");

            // Copied only when WMI returns an array.
            values = Property.GetValue<string[]>(obj, "SupportContactDescription");
            if (values != null)
                SupportContactDescription = new List<string>(values);

            SystemFamily = Property.GetValue<string>(obj, "SystemFamily");
            SystemSKUNumber = Property.GetValue<string>(obj, "SystemSKUNumber");
            SystemStartupDelay = Property.GetValue<ushort>(obj, "SystemStartupDelay");

            // This is the last of the seven list properties and follows the same null rule.
            values = Property.GetValue<string[]>(obj, "SystemStartupOptions");
            if (values != null)
                SystemStartupOptions = new List<string>(values);

            SystemStartupSetting = Property.GetValue<byte>(obj, "SystemStartupSetting");
            SystemType = Property.GetValue<string>(obj, "SystemType");
            ThermalState = Property.GetValue<ushort>(obj, "ThermalState");
            // Read as a ulong, so values above uint.MaxValue fit without overflow.
            TotalPhysicalMemory = Property.GetValue<ulong>(obj, "TotalPhysicalMemory");
            UserName = Property.GetValue<string>(obj, "UserName");
            WakeUpType = Property.GetValue<ushort>(obj, "WakeUpType");
            Workgroup = Property.GetValue<string>(obj, "Workgroup");
        }
    }
}
