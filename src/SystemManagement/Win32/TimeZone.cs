/*
 * Copies one WMI time zone record into settable properties, with one Property.GetValue read per
 * property in FromManagementObject.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    /// <summary>
    /// Holds one Win32_TimeZone instance.
    /// </summary>
    public sealed class TimeZone : IWmiQueryable
    {
        /// <summary>
        /// All three biases are counts of minutes. The daylight and standard biases are offsets
        /// applied on top of Bias during each period.
        /// </summary>
        public int Bias { get; set; }
        public string Caption { get; set; }
        public int DaylightBias { get; set; }
        public string DaylightName { get; set; }
        public string Description { get; set; }
        public uint StandardBias { get; set; }
        public string StandardName { get; set; }

        public void FromManagementObject(ManagementObject obj)
        {
            Bias = Property.GetValue<int>(obj, "Bias");
            Caption = Property.GetValue<string>(obj, "Caption");
            DaylightBias = Property.GetValue<int>(obj, "DaylightBias");
            DaylightName = Property.GetValue<string>(obj, "DaylightName");
            Description = Property.GetValue<string>(obj, "Description");
            StandardBias = Property.GetValue<uint>(obj, "StandardBias");
            StandardName = Property.GetValue<string>(obj, "StandardName");
        }
    }
}
