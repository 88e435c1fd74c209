/*
 * Holds one row of the Win32_Environment WMI class, which names one environment variable with its
 * owner and value, filled through FromManagementObject.
 */
using QuavaVex.Helpers.WMI;
using QuavaVex.SystemManagement.Interfaces;
using System;
using System.Management;

namespace QuavaVex.SystemManagement.Win32
{
	public sealed class Environment : IWmiQueryable
	{
		public string Caption { get; set; }
		public string Description { get; set; }
		public DateTime InstallDate { get; set; }
		public string Status { get; set; }
		public string Name { get; set; }
		public bool SystemVariable { get; set; }
		public string UserName { get; set; }
		public string VariableValue { get; set; }
			
		/// <summary>
		/// Reads eight properties by name through Property.GetValue. All of them are scalars or
		/// strings, so no list defaults are needed, unlike the other Win32 types.
		/// </summary>
		public void FromManagementObject(ManagementObject obj)
		{
			Caption = Property.GetValue<string>(obj, "Caption");
			Description = Property.GetValue<string>(obj, "Description");
			InstallDate = Property.GetValue<DateTime>(obj, "InstallDate");
			Status = Property.GetValue<string>(obj, "Status");
			Name = Property.GetValue<string>(obj, "Name");
			SystemVariable = Property.GetValue<bool>(obj, "SystemVariable");
			UserName = Property.GetValue<string>(obj, "UserName");
			VariableValue = Property.GetValue<string>(obj, "VariableValue");
		}
	}
}
