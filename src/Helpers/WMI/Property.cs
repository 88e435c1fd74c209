/*
 * Reads WMI property values from a ManagementObject and treats a property the object lacks as
 * absent. Both overloads return a default when the value is null or the property is not found. Any
 * other ManagementException is rethrown.
 */
using System;
using System.Management;

namespace QuavaVex.Helpers.WMI
{
    public static class Property
    {
        public static T GetValue<T>(ManagementObject obj, string property_name)
        {
            T value = default(T);
            try
            {
                object tmp = obj.GetPropertyValue(property_name);
                // The unboxing cast needs T to match the stored type exactly, so a UInt32 property
                // read as Int32 throws an InvalidCastException that the catch does not handle.
                if (tmp != null)
                    value = (T)tmp;
            }
            catch (ManagementException ex)
            {
                if (ex.ErrorCode != ManagementStatus.NotFound)
                    throw ex;
            }
            return value;
        }

        /// <summary>
        /// Converts a WMI DMTF datetime string to UTC; the offset itself is not returned. Returns
        /// DateTime.MinValue when the property is missing or null.
        /// </summary>
        public static DateTime GetValue(ManagementObject obj, string property_name)
        {
            DateTime value = DateTime.MinValue;
            try
            {
                object tmp = obj.GetPropertyValue(property_name);
                if (tmp != null)
                {
                    Int32 tz = 0;
                    value = DateTimeConverter.FromSWbemDateTime((string)tmp, out tz);
                }
            }
            catch (ManagementException ex)
            {
                if (ex.ErrorCode != ManagementStatus.NotFound)
                    throw ex;
            }
            return value;
        }
    }
}
