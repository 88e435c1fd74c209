/*
 * Polls a folder on each tick of the inherited System.Timers.Timer and raises OnNewFiles with
 * every file that matches the mask. Each tick reports the full current listing, not only the files
 * that appeared since the last tick. The constructor wires the tick handler, but the caller still
 * has to start the timer and set its interval.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;

namespace QuavaVex.Files
{
   public class FolderWatcher : Timer
   {
      public event FolderChangedEventHandler OnNewFiles;

      private String folder;
      /// <summary>
      /// Путь к папке, за которой ведется наблюдение
      /// </summary>
      public String Folder
      {
         get { return this.folder; }
         set { this.folder = value; }
      }

      private String mask;
      /// <summary>
      /// Маска файлов. По умолчанию *.*
      /// </summary>
      public String Mask
      {
         get { return this.mask; }
         set { this.mask = value; }
      }

      private List<FileInfo> files;
      /// <summary>
      /// Holds the last exception caught during a tick; a later successful tick does not clear it.
      /// </summary>
      private Exception ex;
      /// <summary>
      /// Ошибка при чтении папки
      /// </summary>
      public Exception Exception
      {
         get { return this.ex; }
         set { this.ex = value; }
      }

      /// <summary>
      /// While true, ticks keep firing but skip reading the folder and only print a notice.
      /// </summary>
      private bool suspended;
      /// <summary>
      /// Приостановить процесс наблюдения
      /// </summary>
      public bool Suspended
      {
         get { return this.suspended; }
         set { this.suspended = value; }
      }

      public FolderWatcher(String folder_to_watch, String mask_to_watch = "*.*")
      {
         this.folder = folder_to_watch; // Папка для наблюдения
         this.mask = mask_to_watch; // Маска файлов
         // Elapsed is raised on a thread-pool thread unless SynchronizingObject is set, so
         // OnNewFiles handlers run there too.
         this.Elapsed += new ElapsedEventHandler(TimerElapsed);
         this.suspended = false;
      }

      /// <summary>
      /// Вызывается при каждом возбуждении таймера
      /// </summary>
      private void TimerElapsed(object sender, ElapsedEventArgs e)
      {
         try
         {
            if (!this.suspended)
            {
               DirectoryInfo folder = new DirectoryInfo(this.folder);
               if (folder != null)
               {
                  // A missing folder or bad mask throws here, and the catch below records it in
                  // Exception.
                  FileInfo[] files = folder.GetFiles(this.mask);
                  if (files.Length != 0)
                  {
                     System.Console.WriteLine("Прочитано файлов: {0}", files.Length);
                     FolderChangedEventArgs args = new FolderChangedEventArgs();
                     args.Files = new List<FileInfo>(files);
                     // This fires on every tick while matching files remain, so handlers must move
                     // or delete the files to avoid seeing them again.
                     OnNewFiles?.Invoke(this, args);
                  }
                  else
                  {
                     this.files = new List<FileInfo>();
                  }
               }
            }
            else
            {
               System.Console.WriteLine("Чтение папки приостановлено...");
            }
         }
         catch (Exception e2)
         {
            // Every failure is swallowed and stored, including exceptions thrown by OnNewFiles
            // handlers, so the timer keeps running.
            this.ex = e2;
         }
      }
   }
}
