/*
 * Copies one WMI process record into settable properties. FromManagementObject reads each property
 * by its WMI name through Property.GetValue. CreationDate comes from the non-generic overload,
 * which yields a DateTime.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
    /// <summary>
    /// Holds one Win32_Process instance.
    /// </summary>
    public sealed class Process : IWmiQueryable
    {
        public string Caption { get; set; }
        public string CommandLine { get; set; }
        public DateTime CreationDate { get; set; }
        public string Description { get; set; }
        public string ExecutablePath { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ParentProcessId is only a number captured at read time. The parent may have exited and
        /// its id may have been reused, so the id need not match a running process.
        /// </summary>
        public uint ParentProcessId { get; set; }
        public uint ProcessId { get; set; }
        public string Status { get; set; }
        public uint ThreadCount { get; set; }
        /// <summary>
        /// The working set size is in bytes.
        /// </summary>
        public ulong WorkingSetSize { get; set; }

        public void FromManagementObject(ManagementObject obj)
        {
            Caption = Property.GetValue<string>(obj, "Caption");
            CommandLine = Property.GetValue<string>(obj, "CommandLine");
            CreationDate = Property.GetValue(obj, "CreationDate");
            Description = Property.GetValue<string>(obj, "Description");
            ExecutablePath = Property.GetValue<string>(obj, "ExecutablePath");
            Name = Property.GetValue<string>(obj, "Name");
            ParentProcessId = Property.GetValue<uint>(obj, "ParentProcessId");
            ProcessId = Property.GetValue<uint>(obj, "ProcessId");
            Status = Property.GetValue<string>(obj, "Status");
            ThreadCount = Property.GetValue<uint>(obj, "ThreadCount");
            WorkingSetSize = Property.GetValue<ulong>(obj, "WorkingSetSize");
        }
    }
}
