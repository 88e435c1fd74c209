using QuavaVex.SystemManagement.Interfaces;

namespace QuavaVex.SystemManagement.Win32
{
    /// <summary>
    /// Reads Win32_SystemAccount rows with the same nine properties as Account, as Group does.
    /// </summary>
    public sealed class SystemAccount : Account, IWmiQueryable
    {
    }
}
