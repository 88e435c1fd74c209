/*
 * Names the product-suite bits, one power of two per member from 1 to 16384, each with an English
 * sentence in DefaultValue. Without [Flags], a combination such as 16 | 256 = 272 prints as "272",
 * so test each bit with (value & member) != 0.
 */
using System.ComponentModel;

namespace QuavaVex.SystemManagement.Enumerators {
    public enum ProductSuite {
        [DefaultValue("Microsoft Small Business Server was once installed, but may have been upgraded to another version of Windows.")] SmallBusinessServer = 1,

        [DefaultValue("Windows Server 2008 Enterprise is installed.")] WindowsServer2008Enterprise = 2,

        [DefaultValue("Windows BackOffice components are installed.")] WindowsBackOffice = 4,

        [DefaultValue("Communication Server is installed.")] CommunicationServer = 8,

        [DefaultValue("Terminal Services is installed.")] TerminalServices = 16,

        [DefaultValue("Microsoft Small Business Server is installed with the restrictive client license.")] SmallBusinessServerRestrictive = 32,

        [DefaultValue("Windows Embedded is installed.")] WindowsEmbedded = 64,

        [DefaultValue("A Datacenter edition is installed.")] Datacenter = 128,

        [DefaultValue("Terminal Services is installed, but only one interactive session is supported.")] TerminalServicesSingle = 256,

        [DefaultValue("Windows Home Edition is installed.")] HomeEdition = 512,

        [DefaultValue("Web Server Edition is installed.")] WebServer = 1024,

        /// <summary>
        /// The values jump from 1024 to 8192 here, so bits 2048 and 4096 have no member.
        /// </summary>
        [DefaultValue("Storage Server Edition is installed.")] StorageServer = 8192,

        [DefaultValue("Compute Cluster Edition is installed.")] ComputeCluster = 16384

    }
}
