/*
 * Holds one row of the Win32_BIOS WMI class, filled by FromManagementObject, which reads each
 * property by name through Property.GetValue and converts it to the declared type. Scalar
 * properties are assigned straight from the lookup. The three array-valued properties are copied
 * into lists only when the lookup returns an array. Because the constructor gives those lists
 * empty starting values, neither the constructor nor FromManagementObject leaves them null.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System;
using System.Collections.Generic;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    public sealed class BIOS : IWmiQueryable
    {
        public List<ushort> BiosCharacteristics { get; set; }
        public List<string> BIOSVersion { get; set; }
        public string BuildNumber { get; set; }
        public string Caption { get; set; }
        public string CodeSet { get; set; }
        public string CurrentLanguage { get; set; }
        public string Description { get; set; }
        public byte EmbeddedControllerMajorVersion { get; set; }
        public byte EmbeddedControllerMinorVersion { get; set; }
        public string IdentificationCode { get; set; }
        public ushort InstallableLanguages { get; set; }
        public DateTime InstallDate { get; set; }
        public string LanguageEdition { get; set; }
        public List<string> ListOfLanguages { get; set; }
        public string Manufacturer { get; set; }
        public string Name { get; set; }
        public string OtherTargetOS { get; set; }
        public bool PrimaryBIOS { get; set; }
        public DateTime ReleaseDate { get; set; }
        public string SerialNumber { get; set; }
        public string SMBIOSBIOSVersion { get; set; }
        public ushort SMBIOSMajorVersion { get; set; }
        public ushort SMBIOSMinorVersion { get; set; }
        public bool SMBIOSPresent { get; set; }
        public string SoftwareElementID { get; set; }
        public ushort SoftwareElementState { get; set; }
        public string Status { get; set; }
        public byte SystemBiosMajorVersion { get; set; }
        public byte SystemBiosMinorVersion { get; set; }
        public ushort TargetOperatingSystem { get; set; }
        public string Version { get; set; }


        /// <summary>
        /// Starts the three lists empty so readers can enumerate them even when WMI supplies no
        /// array for a property.
        /// </summary>
        public BIOS()
        {
            BiosCharacteristics = new List<ushort>();
            BIOSVersion = new List<string>();
            ListOfLanguages = new List<string>();
        }

        /// <summary>
        /// Call this after construction; a single call fills every property. When an array property
        /// comes back null, the list keeps its current contents. On a reused instance, this means
        /// an older list would survive instead of being cleared.
        /// </summary>
        public void FromManagementObject(ManagementObject obj)
        {
            // Reused for each string-array property, and each read replaces it before it is
            // tested.
            string[] values;

            // The list constructor copies the array, so later changes to the list do not touch the
            // array read from WMI. For example, an array of three codes becomes a list of three in
            // the same order.
            ushort[] bios_chars = Property.GetValue<ushort[]>(obj, "BiosCharacteristics");
            if (bios_chars != null)
                BiosCharacteristics = new List<ushort>(bios_chars);

            // The same null check as above applies, so an absent value leaves the constructor's
            // empty list in place.
            values = Property.GetValue<string[]>(obj, "BIOSVersion");
            if (values != null)
                BIOSVersion = new List<string>(values);

            BuildNumber = Property.GetValue<string>(obj, "BuildNumber");
            Caption = Property.GetValue<string>(obj, "Caption");
            CodeSet = Property.GetValue<string>(obj, "CodeSet");
            CurrentLanguage = Property.GetValue<string>(obj, "CurrentLanguage");
            Description = Property.GetValue<string>(obj, "Description");
            EmbeddedControllerMajorVersion = Property.GetValue<byte>(obj, "EmbeddedControllerMajorVersion");
            EmbeddedControllerMinorVersion = Property.GetValue<byte>(obj, "EmbeddedControllerMinorVersion");
            IdentificationCode = Property.GetValue<string>(obj, "IdentificationCode");
            InstallableLanguages = Property.GetValue<ushort>(obj, "InstallableLanguages");
            InstallDate = Property.GetValue<DateTime>(obj, "InstallDate");
            LanguageEdition = Property.GetValue<string>(obj, "LanguageEdition");

            // This is the third and last list property. Like the others, it is replaced only by a
            // non-null array.
            values = Property.GetValue<string[]>(obj, "ListOfLanguages");
            if (values != null)
                ListOfLanguages = new List<string>(values);

            Manufacturer = Property.GetValue<string>(obj, "Manufacturer");
            Name = Property.GetValue<string>(obj, "Name");
            OtherTargetOS = Property.GetValue<string>(obj, "OtherTargetOS");
            PrimaryBIOS = Property.GetValue<bool>(obj, "PrimaryBIOS");
            // Read with the overload that takes no type argument, unlike InstallDate above, and
            // the result is assigned directly to a DateTime property.
            ReleaseDate = Property.GetValue(obj, "ReleaseDate");
            SerialNumber = Property.GetValue<string>(obj, "SerialNumber");
            SMBIOSBIOSVersion = Property.GetValue<string>(obj, "SMBIOSBIOSVersion");
            SMBIOSMajorVersion = Property.GetValue<ushort>(obj, "SMBIOSMajorVersion");
            SMBIOSMinorVersion = Property.GetValue<ushort>(obj, "SMBIOSMinorVersion");
            SMBIOSPresent = Property.GetValue<bool>(obj, "SMBIOSPresent");
            SoftwareElementID = Property.GetValue<string>(obj, "SoftwareElementID");
            SoftwareElementState = Property.GetValue<ushort>(obj, "SoftwareElementState");
            Status = Property.GetValue<string>(obj, "Status");
            SystemBiosMajorVersion = Property.GetValue<byte>(obj, "SystemBiosMajorVersion");
            SystemBiosMinorVersion = Property.GetValue<byte>(obj, "SystemBiosMinorVersion");
            TargetOperatingSystem = Property.GetValue<ushort>(obj, "TargetOperatingSystem");
            Version = Property.GetValue<string>(obj, "Version");
        }
    }
}
