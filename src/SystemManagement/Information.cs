/*
 * Reads system information from WMI's root\CIMV2 namespace by querying a whole class and mapping
 * each returned ManagementObject onto a Win32 wrapper type through its FromManagementObject
 * method. Each public accessor picks a Tables member and hands it to LoadData, which yields one
 * object, or to LoadList, which yields one object per row. Every call runs a fresh query, so
 * nothing is cached. The only shared state is osd, which OperatingSystemData sets. Query errors
 * are not caught here, so they reach the caller.
 */
using QuavaVex.SystemManagement.Interfaces;
using QuavaVex.SystemManagement.Win32;
using System;
using System.Collections.Generic;
using System.Management;

namespace QuavaVex.SystemManagement
{
    // usage: QuavaVex.SystemManagement.Information
    public static class Information
    {
        /// <summary>
        /// Each member's name is formatted straight into the WQL query, so it must spell a WMI
        /// class name exactly, and renaming a member changes which class is queried. Formatting an
        /// enum value gives its name, so Tables.Win32_BIOS becomes "Win32_BIOS".
        /// </summary>
        public enum Tables
        {
            Win32_Account,
            Win32_BIOS,
            Win32_ComputerSystem,
            Win32_Environment,
            Win32_Group,
            Win32_NetworkAdapter,       // adapter information
            Win32_NetworkConnection,    // current connections
            Win32_OperatingSystem,
            Win32_PnPEntity,
            Win32_Process,
            Win32_Processor,
            Win32_Share,
            Win32_SystemAccount,
            Win32_TimeZone
        }

        /// <summary>
        /// Holds the value last returned by OperatingSystemData and is overwritten on every call to
        /// it. Because it is static, all callers share it.
        /// </summary>
        private static QuavaVex.SystemManagement.Win32.OperatingSystem osd;

        /// <summary>
        /// Builds a new T for every returned row, and each one replaces the last, so the method
        /// returns the final row's object. With no rows it returns default(T), which is null for
        /// the class types used here.
        /// </summary>
        private static T LoadData<T>(Tables table) where T : IWmiQueryable, new()
        {
            T result = default(T);

            // For Tables.Win32_Process this gives "SELECT * FROM Win32_Process".
            string queryString = String.Format("SELECT * FROM {0}", table);

            // The searcher, its results and each object hold WMI handles, so each is disposed.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", queryString))
            using (ManagementObjectCollection objects = searcher.Get())
            foreach (ManagementObject mo in objects)
            using (mo)
            {
                result = new T();
                result.FromManagementObject(mo);
            }

            return result;
        }

        /// <summary>
        /// Unlike LoadData, this keeps every row: one mapped L per returned object, in the order
        /// WMI yields them. It returns an empty list when the query matches nothing.
        /// </summary>
        private static List<L> LoadList<L>(Tables table) where L : IWmiQueryable, new()
        {
            List<L> list = new List<L>();

            string queryString = String.Format("SELECT * FROM {0}", table);

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", queryString))
            using (ManagementObjectCollection objects = searcher.Get())
            foreach (ManagementObject mo in objects)
            using (mo)
            {
                L result = new L();
                result.FromManagementObject(mo);

                list.Add(result);
            }

            return list;
        }

        /// <summary>
        /// Unlike the other accessors, this also stores its result in osd before returning it.
        /// </summary>
        public static Win32.OperatingSystem OperatingSystemData()
        {
            osd = LoadData<Win32.OperatingSystem>(Tables.Win32_OperatingSystem);
            return osd;
        }

        public static Win32.BIOS BiosData()
        {
            return LoadData<Win32.BIOS>(Tables.Win32_BIOS);
        }

        public static Win32.ComputerSystem ComputerSystemData()
        {
            return LoadData<Win32.ComputerSystem>(Tables.Win32_ComputerSystem);
        }

        public static Win32.TimeZone TimeZoneData()
        {
            return LoadData<Win32.TimeZone>(Tables.Win32_TimeZone);
        }

        public static List<Win32.Environment> EnvironmentVariablesList()
        {
            return LoadList<Win32.Environment>(Tables.Win32_Environment);
        }

        public static List<Win32.Processor> ProcessorsData()
        {
            return LoadList<Win32.Processor>(Tables.Win32_Processor);
        }

        public static List<NetworkAdapter> NetworkAdapterData()
        {
            return LoadList<NetworkAdapter>(Tables.Win32_NetworkAdapter);
        }

        public static List<NetworkConnection> NetworkConnectionsList()
        {
            return LoadList<NetworkConnection>(Tables.Win32_NetworkConnection);
        }

        public static List<Win32.Process> ProcessList()
        {
            return LoadList<Win32.Process>(Tables.Win32_Process);
        }

        public static List<Share> SharesList()
        {
            return LoadList<Share>(Tables.Win32_Share);
        }

        public static List<Win32.Account> AccountList()
        {
            return LoadList<Win32.Account>(Tables.Win32_Account);
        }

        public static List<Win32.Group> GroupList()
        {
            return LoadList<Win32.Group>(Tables.Win32_Group);
        }

        public static List<SystemAccount> SystemAccountList()
        {
            return LoadList<SystemAccount>(Tables.Win32_SystemAccount);
        }

        public static List<PnPEntity> DevicesList()
        {
            return LoadList<PnPEntity>(Tables.Win32_PnPEntity);
        }
    }
}
