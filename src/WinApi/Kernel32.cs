/*
 * Wraps Windows system calls. Registry reads and sets the DWORD policy value
 * EnableLinkedConnections in the 64-bit view of HKEY_LOCAL_MACHINE. Kernel32 and PrivateNameSpace
 * declare P/Invoke entry points in kernel32.dll for closing handles and for boundary descriptors
 * and private namespaces. The P/Invoke classes hold declarations only, and callers own any handle
 * they return.
 */
using System;
using System.Runtime.InteropServices;

namespace QuavaVex.WinApi {
    /// <summary>
    /// Reads and writes EnableLinkedConnections under the HKLM policy key. Reading opens it
    /// read-only; writing needs administrator rights.
    /// </summary>
    internal class Registry {
        /// <summary>
        /// Returns true only when the value reads as 1. A missing key or value leaves the result
        /// false and fills error, which is left untouched otherwise. A value that is not a number
        /// makes int.Parse throw.
        /// </summary>
        public static bool GetLinkedConnections(ref string error) {
            bool ret_value = false;
            // The 64-bit view keeps a 32-bit process from being redirected to WOW6432Node, so both
            // kinds of process see the same value.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
            string main_key = @"Software\Microsoft\Windows\CurrentVersion\Policies\System";
            string sub_key = "EnableLinkedConnections";
            Microsoft.Win32.RegistryKey lc_key = key.OpenSubKey(main_key, false);
            if (lc_key == null) {
                error = string.Format(@"Отсутствует ветка реестра {0}!", main_key);
            } else { 
                object o = lc_key.GetValue(sub_key);
                if (o == null) {
                    error = string.Format("Ключ в реестре отсутствует!");
                } else {
                    ret_value = int.Parse(o.ToString()) == 1;
                }
            }
            // lc_key is null when the policy key is missing, hence the null-conditional close.
            lc_key?.Close();
            key.Close();
            return ret_value;
        }

        public static void SetLinkedConnections(bool value) {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
            string main_key = @"Software\Microsoft\Windows\CurrentVersion\Policies\System";
            string sub_key = "EnableLinkedConnections";
            // Opened writable; if the key is missing it is created first, so SetValue always has a
            // key to write to.
            Microsoft.Win32.RegistryKey lc_key = key.OpenSubKey(main_key, true);
            if (lc_key == null) {
                lc_key = key.CreateSubKey(main_key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            // The string "1" or "0" is converted to a DWORD because RegistryValueKind.DWord is
            // given.
            lc_key.SetValue(sub_key, value ? "1" : "0", Microsoft.Win32.RegistryValueKind.DWord);
            lc_key.Close();
            key.Close();
        }
    }

    public class Kernel32 {
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", CharSet = CharSet.Auto, ExactSpelling = true)]
        static extern bool CloseHandle(IntPtr handle);

        [StructLayout(LayoutKind.Sequential)]
        public struct SECURITY_ATTRIBUTES {
            public int nLength;
            public IntPtr lpSecurityDescriptor;
            public int bInheritHandle;

            /// <summary>
            /// No security descriptor means the default security, and bInheritHandle 0 keeps the
            /// handle out of child processes.
            /// </summary>
            public static SECURITY_ATTRIBUTES Empty {
                get {
                    return new SECURITY_ATTRIBUTES() {
                        nLength = 8 + IntPtr.Size,
                        lpSecurityDescriptor = IntPtr.Zero,
                        bInheritHandle = 0
                    };
                }
            }
        }
    }

    /// <summary>
    /// In the Win32 order, a boundary descriptor is created first and then passed to
    /// CreatePrivateNamespace or OpenPrivateNamespace with an alias prefix. The namespace is closed
    /// with ClosePrivateNamespace, and the descriptor is freed with DeleteBoundaryDescriptor.
    /// </summary>
    public class PrivateNameSpace {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true, EntryPoint = "CreateBoundaryDescriptor")]
        public static extern int CreateBoundaryDescriptor(string name, uint Flags);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true, EntryPoint = "CreatePrivateNamespace")]
        public static extern int CreatePrivateNamespace(Kernel32.SECURITY_ATTRIBUTES lpPrivateNamespaceAttributes, IntPtr lpBoundaryDescriptor, string lpAliasPrefix);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true, EntryPoint = "OpenPrivateNamespace")]
        public static extern int OpenPrivateNamespace(IntPtr lpBoundaryDescriptor, string lpAliasPrefix);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true, EntryPoint = "ClosePrivateNamespace")]
        public static extern bool ClosePrivateNamespace(IntPtr Handle, uint Flags);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true, EntryPoint = "DeleteBoundaryDescriptor")]
        public static extern void DeleteBoundaryDescriptor(IntPtr lpBoundaryDescriptor);
    }
}
