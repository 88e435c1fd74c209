using System;
using System.IO;
using QuavaVex.Files;
using QuavaVex.SystemManagement;

namespace QuavaVex.Example
{
    // Prints a file's MD5, its first 32 bytes in hex, the next free name for it and the
    // operating system that WMI (here the stand-in's wmi-repository.txt) describes.
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var path = args.Length > 0 ? args[0] : "";
            if (!File.Exists(path))
            {
                System.Console.Error.WriteLine("File not found: '{0}' (usage: QuavaVex.Example.exe <file>)", path);
                return 1;
            }

            System.Console.WriteLine("MD5: " + Calculate.MD5(path, Calculate.StringStyle.AsGuid, true));

            System.Console.WriteLine("First bytes:");
            using (var stream = File.OpenRead(path))
            {
                QuavaVex.Console.Trace.DisplayHexBytes(stream, Math.Min(32, stream.Length));
            }

            System.Console.WriteLine("Next name: " + QuavaVex.Convert.Path.GenerateNextFileName(System.IO.Path.GetFileName(path)));

            var os = Information.OperatingSystemData();
            if (os != null)
            {
                System.Console.WriteLine("OS: {0}, version {1}, type {2}", os.Caption, os.Version, os.OSType);
            }

            return 0;
        }
    }
}
