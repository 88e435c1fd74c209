/*
 * Shows a modal open-file dialog preset to a previous path and returns the chosen paths,
 * optionally made relative to the current directory, or null when the user cancels.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace QuavaVex.Helpers
{
    public static class OpenFileDialogHelper
    {
        private static List<string> temporary;

        /// <summary>
        /// A value containing ..\ or ../ goes through Convert.Path.ToFullPath with the current
        /// directory, after a trailing backslash is added. The result then presets the dialog's
        /// folder and file name. Other values are used as given, and an empty one presets nothing.
        /// The static list is reset first, so a cancelled call returns null rather than an earlier
        /// selection. ShowDialog needs an STA thread, as any WinForms dialog does.
        /// </summary>
        public static List<string> Prepare(string title, string value, string filter, bool enable_multiselect,
            bool generate_relative)
        {
            temporary = null;
            var app_path = Directory.GetCurrentDirectory();
            using var dlg = new OpenFileDialog();

            if (value != null)
            {
                var path = value;

                if (path.Contains("..\\") || path.Contains("../"))
                {
                    if (app_path.Length > 0)
                    {
                        if (!app_path.EndsWith("\\"))
                        {
                            app_path += "\\";
                        }

                        path = Convert.Path.ToFullPath(app_path, path);
                    }
                }

                if (path.Length > 0)
                {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(path);
                    dlg.FileName = System.IO.Path.GetFileName(path);
                }
            }

            dlg.Title = title;
            dlg.Filter = filter;
            dlg.Multiselect = enable_multiselect;

            var result = dlg.ShowDialog();

            if (result == DialogResult.OK)
            {
                if (dlg.FileNames.Length > 0)
                {
                    temporary = new List<string>();

                    foreach (var fname in dlg.FileNames)
                    {
                        var file = fname;

                        if (generate_relative)
                        {
                            file = Convert.Path.ToRelativePath(app_path, fname);
                        }

                        temporary.Add(file);
                    }
                }
            }

            return temporary;
        }
    }
}
