/*
 * Carries the list of files found in a watched folder to event handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace QuavaVex.Files
{
   public class FolderChangedEventArgs : EventArgs
   {
      public List<FileInfo> Files { get; set; }
   }
}
