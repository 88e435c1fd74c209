using System.Management;
namespace QuavaVex.SystemManagement.Interfaces {
    /// <summary>
    /// Implementers fill their state from a single WMI object that the caller has already fetched.
    /// </summary>
    public interface IWmiQueryable {
        /// <summary>
        /// Инициализация класса по данным объекта управления WMI
        /// </summary>
        /// <param name="obj">Объект управления WMI</param>
        void FromManagementObject(ManagementObject obj);
    }
}
