using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuavaVex.CArchive;
using QuavaVex.Digest.Enumerators;

namespace QuavaVex.Helpers
{
   /// <summary>
   /// Deep copy. The list and the Version get new instances, so changing the clone leaves this
   /// header untouched.
   /// </summary>
   public sealed class SchemeHeader: ICloneable
   {
      public Object Clone()
      {
         return new SchemeHeader()
         {
            supported = new List<Int32>(this.supported),
            scheme_type = this.scheme_type,
            version = (Version)this.version.Clone(),
            creation_date = this.creation_date,
            generation = this.generation,
            pt_type = this.pt_type,
            total_size = this.total_size,
            data_size = this.data_size,
            crc = this.crc,
            error = this.error,
            valid = this.valid,
         };
      }

      private List<Int32> supported;
      public List<Int32> SupportedLibraries
      {
         get { return this.supported; }
         set { this.supported = value; }
      }

      private QuavaVex.Digest.Enumerators.Type scheme_type;
      public QuavaVex.Digest.Enumerators.Type SchemeType
      {
         get { return this.scheme_type; }
         set { this.scheme_type = value; }
      }

      private Version version;
      public Version Version
      {
         get { return this.version; }
         set { this.version = value; }
      }
      /// <summary>
      /// Throws NullReferenceException if Version has been set to null.
      /// </summary>
      public string VersionString { get { return this.version.ToString(); } }
      public string VersionDecimalString
      {
         get
         {
            string str = "";
            if (version.Build < 0) str = version.ToString();
            else
                if (version.Build >= 0)
            {
               // MajorRevision and MinorRevision are the high and low 16 bits of Revision. Both
               // are appended only when both are non-zero.
               if (version.MajorRevision > 0 && version.MinorRevision > 0) str = String.Format("{0}.{1}{2}{3}{4}", version.Major, version.Minor, version.Build, version.MajorRevision, version.MinorRevision);
               else
               if (version.Revision > 0) str = String.Format("{0}.{1}{2}{3}", version.Major, version.Minor, version.Build, version.Revision);
               else str = String.Format("{0}.{1}{2}", version.Major, version.Minor, version.Build);
            }
            str = str.Replace('.', ',');
            return str;
         }
      }
      /// <summary>
      /// Parses with the current culture, so the comma from VersionDecimalString is read as the
      /// decimal separator only where the culture uses one. If parsing fails, the result is 0.
      /// </summary>
      public Decimal VersionDecimal
      {
         get
         {
            Decimal decimalValue;
            Decimal.TryParse(this.VersionDecimalString, out decimalValue);
            return decimalValue;
         }
      }

      private DateTime creation_date;
      public DateTime Date
      {
         get { return this.creation_date; }
         set { this.creation_date = value; }
      }

      public static Byte[] Signature = new Byte[4] {70,83,84,51}; //  FST3 signature

      private SchemeGeneration generation;
      public SchemeGeneration Generation
      {
         get { return this.generation; }
         set { this.generation = value; }
      }

      private ProjectType pt_type;
      public ProjectType ProjectType
      {
         get { return this.pt_type; }
         set { this.pt_type = value; }
      }

      private Int64 total_size;
      public Int64 TotalSize
      {
         get { return total_size; }
         set { this.total_size = value; }
      }

      private Int64 data_size;
      public Int64 DataSize
      {
         get { return this.data_size; }
         set { this.data_size = value; }
      }

      private String crc;
      public string CRC
      {
         get { return this.crc; }
         set { this.crc = value; }
      }

      /// <summary>
      /// Starts from the defaults in Clear(): generation G2011, date 01.01.1900, not valid.
      /// </summary>
      public SchemeHeader()
      {
         Clear();
      }

      private Boolean valid;
      /// <summary>
      /// Содержимое заголовка корректно
      /// </summary>
      public Boolean IsValid
      {
         get { return this.valid; }
      }

      private String error;
      /// <summary>
      /// Информация об ошибке в заголовке или <see cref="String.Empty"/>
      /// </summary>
      public String Error
      {
         get { return this.error; }
      }

      /// <summary>
      /// Сбрасывает значения на значения по умолчанию
      /// </summary>
      public void Clear()
      {
         this.supported = new List<Int32>();

         this.scheme_type = QuavaVex.Digest.Enumerators.Type.None;
         this.version = new Version();
         this.generation = SchemeGeneration.G2011;
         this.pt_type = ProjectType.Unknown;
         this.creation_date = new DateTime(1900, 1, 1);

         this.total_size = 0;
         this.data_size = 0;
         this.crc = "";

         this.valid = false;
         this.error = "";
      }

      /// <summary>
      /// Reads a header in the order WriteToStream writes it. The first 4 bytes are either the
      /// signature (then the extended block follows) or the single library version of an older
      /// layout. Any read failure leaves IsValid false and puts the exception message in Error.
      /// </summary>
      public SchemeHeader(BinaryReader reader)
      {
         this.Clear();
         try
         {
            byte[] fst_sign = reader.ReadBytes(SchemeHeader.Signature.Length);
            if (fst_sign.Length == SchemeHeader.Signature.Length && fst_sign.Intersect(SchemeHeader.Signature).Count() == fst_sign.Length)// FST3 signature
            {
               Int32 libraries_total = reader.ReadInt32();
               for (Int32 i = 0; i < libraries_total; i++)
               {
                  Int32 library_version = reader.ReadInt32();
                  supported.Add(library_version);
               }
               this.Generation = (SchemeGeneration)reader.ReadInt32();
               this.pt_type = (ProjectType)reader.ReadInt32();
               this.data_size = reader.ReadInt64();
               this.total_size = reader.ReadInt64();
               this.crc = reader.ReadString();
            }
            else
            {
               // Without a signature, these same 4 bytes are the library version as a
               // little-endian Int32. No further bytes are consumed for this layout.
               Int32 version = BitConverter.ToInt32(fst_sign, 0); // Here we have 4 bytes of FST signature
               supported.Add(version);

               if (version == 20103) this.Generation = SchemeGeneration.G2010;
               else if (version > 201210) this.Generation = SchemeGeneration.G2013;
               else this.Generation = SchemeGeneration.G2012;
            }

            this.scheme_type = (QuavaVex.Digest.Enumerators.Type)reader.ReadInt32();
            // If the version string cannot be parsed, the version becomes 1.0.
            if (Version.TryParse(reader.ReadString(), out this.version) == false) this.version = new Version(1, 0);
            String date_str = reader.ReadString();
            DateTime tempDateTime;
            // If neither date format matches, Date keeps the 01.01.1900 default from Clear().
            if (DateTime.TryParseExact(date_str, "dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tempDateTime) ||
                DateTime.TryParseExact(date_str, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tempDateTime))
               this.Date = tempDateTime;

            // Reached only when every read succeeded. Any exception above skips it.
            this.valid = true;
         }
         catch (Exception e)
         {
            this.error = e.Message;
         }
      }

      /// <summary>
      /// Measures the header by writing it to a memory stream. Code page 1251 is used because the
      /// length prefixes of written strings depend on the encoding.
      /// </summary>
      public Int64 GetSize()
      {
         System.Text.Encoding enc = System.Text.Encoding.GetEncoding(1251);
         MemoryStream st = new MemoryStream();
         Writer bw = new Writer(st, enc);
         this.WriteToStream(bw, null, null);
         Int64 length = bw.BaseStream.Length;
         bw.Close();
         st.Close();
         return length;
      }

      /// <summary>
      /// The layout here must stay in step with the reading constructor. Only G2016 writes the
      /// signature and the extended block. Every other generation writes just the first supported
      /// library version, or 0 if the list is empty.
      /// </summary>
      public void WriteToStream(BinaryWriter writer, Object sender, ProgressEventArgs e)
      {
         if (this.Generation == SchemeGeneration.G2016)
         {
            writer.Write(SchemeHeader.Signature);
            writer.Write(this.supported.Count);
            foreach (Int32 lib_version in this.supported)
               writer.Write(lib_version);
            writer.Write((Int32)this.Generation);
            writer.Write((Int32)this.pt_type);
            writer.Write(this.data_size);
            writer.Write(this.total_size);
            writer.Write(this.crc);
         }
         else
         {
            Int32 library = 0;
            if (this.supported != null && this.supported.Count > 0) library = this.supported[0];
            writer.Write(library);
         }
         writer.Write((Int32)this.SchemeType);

         // Written as VersionString, for example "1.2.3", which the reading constructor parses.
         writer.Write(this.VersionString);
         string date = this.Date.ToString("dd.MM.yyyy HH:mm:ss");
         writer.Write(date);
      }
   }

   /// <summary>
   /// Form that snaps to the edges of the primary working area when it is moved within DISTANCE
   /// pixels of them.
   /// </summary>
   public class StickyForm : Form
   {
      /// <summary>
      /// Snap distance in pixels.
      /// </summary>
      private const Int32 DISTANCE = 10;

      [System.Diagnostics.DebuggerStepThrough]
      protected override void WndProc(ref Message m)
      {
         // 0x46 is WM_WINDOWPOSCHANGING. LParam points to a WINDOWPOS structure. Its x, y, cx and
         // cy fields follow two handle-sized fields, so they start at IntPtr.Size * 2.
         if (m.Msg == 0x46)
         {
            Rectangle workingArea = System.Windows.Forms.SystemInformation.WorkingArea;
            // Reads x, y, cx and cy into the X, Y, Width and Height of a Rectangle.
            Rectangle rct = (Rectangle)System.Runtime.InteropServices.
            Marshal.PtrToStructure(new IntPtr(IntPtr.Size * 2 + m.LParam.ToInt64()), typeof(Rectangle));

            // Writing into the structure before base.WndProc changes the position the window will
            // actually take. Offset +0 is x and +4 is y.
            if (rct.X <= workingArea.Left + DISTANCE)
               System.Runtime.InteropServices.Marshal.WriteInt32(m.LParam, IntPtr.Size * 2, workingArea.Left);

            if (rct.X + rct.Width >= workingArea.Right - DISTANCE)
               System.Runtime.InteropServices.Marshal.WriteInt32(m.LParam,
                  IntPtr.Size * 2, workingArea.Right - rct.Width);

            if (rct.Y <= workingArea.Top + DISTANCE)
               System.Runtime.InteropServices.Marshal.WriteInt32(m.LParam,
                  IntPtr.Size * 2 + 4, workingArea.Top);

            if (rct.Y + rct.Height >= workingArea.Bottom - DISTANCE)
               System.Runtime.InteropServices.Marshal.WriteInt32(m.LParam,
                  IntPtr.Size * 2 + 4, workingArea.Bottom - rct.Height);
         }
         base.WndProc(ref m);
      }
   }

   /// <summary>
   /// Mutable state passed between the steps of a file search task. The lists are created empty by
   /// the constructor.
   /// </summary>
   public sealed class FileTaskInfo
   {
      /// <summary>
      /// Gets or sets file search pattern
      /// </summary>
      /// <value>
      /// Pattern
      /// </value>
      public string SearchPattern { get; set; }

      /// <summary>
      /// Start folder for search files
      /// </summary>
      public string StartFolder { get; set; }

      /// <summary>
      /// Current folder. Set while searching files
      /// </summary>
      public string CurrentFolder { get; set; }

      /// <summary>
      /// Output folder for operation results
      /// </summary>
      public string OutputFolder { get; set; }

      /// <summary>
      /// Use sub folders while searching files
      /// </summary>
      public bool UseSubFolders { get; set; }

      /// <summary>
      /// Number of processed files
      /// </summary>
      public int Processed { get; set; }

      /// <summary>
      /// Total number of found files
      /// </summary>
      public int TotalFiles { get; set; }

      /// <summary>
      /// Only calculate file tasks (true) or perform real operation with files (false)
      /// </summary>
      public bool CalculateOnly { get; set; }

      /// <summary>
      /// Current file name
      /// </summary>
      public string CurrentFileName { get; set; }

      /// <summary>
      /// Current task messages
      /// </summary>
      public List<string> CurrentTaskInfos { get; set; }

      /// <summary>
      /// Global error messages
      /// </summary>
      public List<string> ErrorMessages { get; set; }

      /// <summary>
      /// Abstract tag. Place here your data
      /// </summary>
      public object Tag { get; set; }

      public FileTaskInfo()
      {
         this.CurrentTaskInfos = new List<string>();
         this.ErrorMessages = new List<string>();
      }
   }

   /// <summary>
   /// All members share one static connection, command and error list, so calls must not overlap.
   /// NewConnection must be called first.
   /// </summary>
   public static class TransactSqlParser
   {
      // Объект для получения данных из запроса
      static private SqlDataAdapter DataAdapter;
      // Объект соединения с базой
      static private SqlConnection Connection;
      // Объект для проверки скрипта на корректность
      static private SqlCommand Command;
      // Список ошибок
      static private List<String> listOfErrors;

      /// <summary>
      /// Создает соединение в сокращенном режиме
      /// </summary>
      /// <param name="ConnectionString">Строка соединения</param>
      static public String NewConnection(string ConnectionString)
      {
         try
         {
            ReInitialization(new SqlConnection(ConnectionString));
         }
         catch (ArgumentException er)
         {
            return "Connection Error: " + er.Message;
         }
         return "";
      }

      /// <summary>
      /// Создает новый объект соединения
      /// </summary>
      /// <param name="CurrentConnection">Объект соединения</param>
      static public void NewConnection(SqlConnection CurrentConnection)
      {
         ReInitialization(CurrentConnection);
      }

      /// <summary>
      /// Меняет контекст объекта класса на новый
      /// </summary>
      static private void ReInitialization(SqlConnection CurrentConnection)
      {
         // With FireInfoMessageEventOnUserErrors set, user-level server errors arrive through
         // InfoMessage instead of as SqlException. This is how they end up in listOfErrors.
         Connection = CurrentConnection;

         // Обработка сообщений об ошибках
         Connection.FireInfoMessageEventOnUserErrors = true;

         // Команда скрипта
         Command = new SqlCommand("", Connection);

         // Список ошибок для проверки
         listOfErrors = new List<string>(10);
      }

      // Возвращает True, если скрипт можно выполнить
      static private Boolean ConnectionExist()
      {
         if (Connection != null)
            return true;
         else
            return false;
      }

      /// <summary>
      /// Перехват ошибок
      /// </summary>
      static private void SqlInfoMessage(object sender, SqlInfoMessageEventArgs e)
      {
         // Each server error becomes one line in the shared error list.
         SqlError[] errorArray = new SqlError[e.Errors.Count];
         e.Errors.CopyTo(errorArray, 0);
         foreach (SqlError err in errorArray)
         {
            if (err.Procedure.Length > 0)
               listOfErrors.Add(err.Server + "(" + err.Source + "): Msg: " + err.Number.ToString() + ", Level: " + err.Class.ToString() + ", State: "
                + err.State.ToString() + ", Procedure: " + err.Procedure + ", Line: " + err.LineNumber.ToString() + "\n" + err.Message);
            else
               listOfErrors.Add(err.Server + "(" + err.Source + "): Msg: " + err.Number.ToString() + ", Level: " + err.Class.ToString() + ", State: "
                + err.State.ToString() + ", Line: " + err.LineNumber.ToString() + " , Error: " + err.Message);
         }
      }

      /// <summary>
      /// Разбирает скрипт до исполнения (без вывода результата и на локальной машине)
      /// </summary>
      /// <param name="sqlCommand">Скрипт в виде строки</param>
      /// <param name="manageConnection">Если True - управляет соединением к базе</param>
      /// <returns>Список ошибок</returns>
      static public List<String> Parse(String sqlCommand, Boolean manageConnection = true)
      {
         return Parse(new SqlCommand(sqlCommand, Connection), manageConnection);
      }
      /// <summary>
      /// Разбирает скрипт до исполнения (без вывода результата и на локальной машине)
      /// </summary>
      /// <param name="sqlCommand">Объект, содержащий скрипт и соединение</param>
      /// <param name="manageConnection">Если True - управляет соединением к базе</param>
      /// <returns>Список ошибок</returns>
      static public List<String> Parse(SqlCommand sqlCommand, Boolean manageConnection = true)
      {
         // The list is shared and cleared on every call, so a list returned earlier changes on the
         // next call.
         if (listOfErrors != null)
            listOfErrors.Clear();
         else
            listOfErrors = new List<string>();

         if (!ConnectionExist())
         {
            listOfErrors.Add("Connection Error: Connection doesn't exist. Create it.");
            return listOfErrors;
         }

         // The handler is attached before opening and detached on every return path. Otherwise it
         // would accumulate across calls.
         Connection.InfoMessage += OfflineEventHandler;

         try
         {
            // Открывать ли подключение
            if (manageConnection)
               Connection.Open();
         }
         catch (SqlException sqlEr)
         {
            Connection.InfoMessage -= OfflineEventHandler;
            listOfErrors.Add("Connection Error: " + sqlEr.Message);
            return listOfErrors;
         }
         // Commands on a connection with a pending transaction must use that transaction.
         Command.Transaction = sqlCommand.Transaction;
         // With PARSEONLY on, the server only compiles the script and does not execute it. Syntax
         // errors come back through InfoMessage.
         Command.CommandText = "SET PARSEONLY ON";
         Command.ExecuteNonQuery();
         sqlCommand.ExecuteNonQuery();
         // PARSEONLY stays in force for the session, so it has to be switched off, or later
         // commands on this connection would not run.
         Command.CommandText = "SET PARSEONLY OFF";
         Command.ExecuteNonQuery();

         if (manageConnection)
            Connection.Close();
         
         Connection.InfoMessage -= OfflineEventHandler;
         return listOfErrors;
      }

      /// <summary>
      /// Выполняет T-SQL скрипт без предварительной проверки
      /// </summary>
      /// <param name="sqlCommand">Скрипт на T-Sql</param>
      /// <param name="manageConnection">Если True, то открывает и закрывает соединение</param>
      /// <returns>Список ошибок при парсинге</returns>
      static public List<String> Execute(String sqlCommand, Boolean manageConnection = true)
      {
         return Execute(new SqlCommand(sqlCommand, Connection), null, manageConnection);
      }
      /// <summary>
      /// Выполняет T-SQL скрипт без предварительной проверки
      /// </summary>
      /// <param name="sqlCommand">Скрипт на T-Sql</param>
      /// <param name="TableToFill">Таблица для заполнения</param>
      /// <param name="manageConnection">Если True, то открывает и закрывает соединение</param>
      static public List<String> Execute(String sqlCommand, DataTable TableToFill, Boolean manageConnection = true)
      {
         return Execute(new SqlCommand(sqlCommand, Connection), TableToFill, manageConnection);
      }
      /// <summary>
      /// Выполняет T-SQL скрипт без предварительной проверки
      /// </summary>
      /// <param name="sqlCommand">Скрипт на T-Sql</param>
      /// <param name="manageConnection">Если True, то открывает и закрывает соединение</param>
      /// <returns>Список ошибок при парсинге</returns>
      static public List<String> Execute(SqlCommand sqlCommand, Boolean manageConnection = true)
      {
         return Execute(sqlCommand, null, manageConnection);
      }
      /// <summary>
      /// Выполняет T-SQL скрипт без предварительной проверки
      /// </summary>
      /// <param name="sqlCommand">Скрипт на T-Sql</param>
      /// <param name="TableToFill">Если таблица передана, то результат выполнения будет записан в нее</param>
      /// <param name="manageConnection">Если True, то открывает и закрывает соединение</param>
      /// <param name="enableInfoMessage">Если True, то перехватывает сообщения об ошибках</param>
      /// <returns>Список ошибок при парсинге</returns>
      static public List<String> Execute(SqlCommand sqlCommand, DataTable TableToFill, Boolean manageConnection = true, Boolean enableInfoMessage = false)
      {
         // Timeout is 300 seconds.
         sqlCommand.CommandTimeout = 300;

         // Runs the script only if the parse pass reported no errors. With manageConnection, Parse
         // closes the connection itself, so it is reopened below.
         Parse(sqlCommand, manageConnection);
         if (listOfErrors.Count > 0)
         {
            return listOfErrors;
         }

         // Parse attaches the handler for its own pass, so it is attached here only afterwards.
         if (enableInfoMessage)
            Connection.InfoMessage += OfflineEventHandler;

         try
         {
            // Открывать ли подключение
            if (manageConnection)
               Connection.Open();
         }
         catch (SqlException sqlEr)
         {
            if (enableInfoMessage)
               Connection.InfoMessage -= OfflineEventHandler;
            listOfErrors.Add("Connection Error: " + sqlEr.Message);
            return listOfErrors;
         }

         if (TableToFill == null)
            sqlCommand.ExecuteNonQuery();
         else
         {
            // The adapter fills the table from the command's result set.
            DataAdapter = new SqlDataAdapter(sqlCommand);
            DataAdapter.Fill(TableToFill);
         }

         if (manageConnection)
            Connection.Close();

         if (enableInfoMessage)
            Connection.InfoMessage -= OfflineEventHandler;
         return listOfErrors;
      }

      /// <summary>
      /// Выполняет скрипт без проверки на корректность и без управления соединением
      /// </summary>
      /// <param name="sqlCommand">Комманда sql</param>
      /// <param name="manageConnection">Если True, то управляет открытием и закрытием соединения</param>
      static public void ExecuteNonParse(String sqlCommand, Boolean manageConnection = true)
      {
         ExecuteNonParse(new SqlCommand(sqlCommand, Connection), null, manageConnection);
         
      }
      /// <summary>
      /// Выполняет скрипт без проверки на корректность и без управления соединением
      /// </summary>
      /// <param name="sqlCommand">Комманда sql</param>
      /// <param name="TableToFill">Таблица для заполнения</param>
      /// <param name="manageConnection">Если True, то управляет открытием и закрытием соединения</param>
      static public void ExecuteNonParse(String sqlCommand, DataTable TableToFill, Boolean manageConnection = true)
      {
         ExecuteNonParse(new SqlCommand(sqlCommand, Connection), TableToFill, manageConnection);

      }
      /// <summary>
      /// Выполняет скрипт без проверки на корректность и без управления соединением
      /// </summary>
      /// <param name="sqlCommand">Комманда sql</param>
      /// <param name="manageConnection">Если True, то управляет открытием и закрытием соединения</param>
      static public void ExecuteNonParse(SqlCommand sqlCommand, Boolean manageConnection = true)
      {
         ExecuteNonParse(sqlCommand, null, manageConnection);
      }
      /// <summary>
      /// Выполняет скрипт без проверки на корректность и без управления соединением
      /// </summary>
      /// <param name="sqlCommand">Комманда sql</param>
      /// <param name="TableToFill">Таблица для заполнения</param>
      /// <param name="manageConnection">Если True, то управляет открытием и закрытием соединения</param>
      static public void ExecuteNonParse(SqlCommand sqlCommand, DataTable TableToFill, Boolean manageConnection = true)
      {
         // Errors from execution go to listOfErrors through the handler. Other exceptions are
         // shown to the user and not rethrown.
         Connection.InfoMessage += OfflineEventHandler;

         // Открывать ли подключение
         if (manageConnection)
            Connection.Open();
         try
         {
            if (TableToFill == null)
               sqlCommand.ExecuteNonQuery();
            else
            {
               DataAdapter = new SqlDataAdapter(sqlCommand);
               DataAdapter.Fill(TableToFill);
            }
         }
         catch (Exception e)
         {
            MessageBox.Show("TransactSqlParser: Ошибка при выполнении скрипта. Текст ошибки:\n" + e.Message + "\nStackTrace:\n" + e.StackTrace);
         }

         if (manageConnection)
            Connection.Close();
         
         Connection.InfoMessage -= OfflineEventHandler;
      }

      /// <summary>
      /// Offline collects messages into listOfErrors. Online passes each message to the caller's
      /// Fink callback.
      /// </summary>
      private static readonly SqlInfoMessageEventHandler OfflineEventHandler = new SqlInfoMessageEventHandler(SqlInfoMessage);
      private static readonly SqlInfoMessageEventHandler OnlineEventHandler = new SqlInfoMessageEventHandler(SendErrorMessage);
      
      // Объект для обратного вызова
      private static Fink finkFunction;

      public delegate void Fink(string message, SqlError error = null);
      /// <summary>
      /// Выполняет скрипт без управления соединением на сервере
      /// </summary>
      /// <param name="storedProcedureName">Имя хранимой процедуры</param>
      /// <param name="messengerFunction">Функция, обрабатывающая ошибки и выводящая результат</param>
      /// <param name="manageConnection">Управляет соединением с сервером</param>
      static public DataSet OnlineExecuteStoredProcedure(String storedProcedureName, Fink messengerFunction, List<SqlParameter> functionParameters, Boolean manageConnection = true)
      {
         // Stored statically so SendErrorMessage can reach it. Only the most recent caller's
         // callback is used.
         finkFunction = messengerFunction;

         if (Connection == null)
         {
            finkFunction("Connection Error: Connection doesn't exist. Create it.");
            return null;
         }

         Connection.InfoMessage += OnlineEventHandler;

         try
         {
            // Открывать ли подключение
            if (manageConnection)
               Connection.Open();
         }
         catch (SqlException e)
         {
            Connection.InfoMessage -= OnlineEventHandler;
            finkFunction("Connection Error: " + e.Message);
            return null;
         }

         SqlCommand sqlCommand = new SqlCommand(storedProcedureName, Connection);
         sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;

         // A null parameter list means the procedure is called without parameters.
         if(functionParameters != null)
            foreach(SqlParameter parameter in functionParameters)
               sqlCommand.Parameters.Add(parameter);

         DataAdapter = new SqlDataAdapter(sqlCommand);
         DataSet result = new DataSet();
         // Each result set of the procedure becomes one table in the DataSet.
         DataAdapter.Fill(result);

         Connection.InfoMessage -= OnlineEventHandler;

         if (manageConnection)
            Connection.Close();

         return result;
      }
      /// <summary>
      /// Выполняет скрипт без управления соединением на сервере
      /// </summary>
      /// <param name="sqlCommand">Строка из скрипта</param>
      /// <param name="messengerFunction">Функция, обрабатывающая ошибки и выводящая результат</param>
      /// <param name="manageConnection">Управляет соединением с сервером</param>
      static public void OnlineExecuteNonParse(String sqlCommand, Fink messengerFunction, Boolean manageConnection = true)
      {
         OnlineExecuteNonParse(new SqlCommand(sqlCommand, Connection), null, messengerFunction, manageConnection);
      }
      /// <param name="sqlCommand">Строка из скрипта</param>
      /// <param name="TableToFill">Таблица в которую будут записаны данные при ее наличии (null - не используется)</param>
      /// <param name="messengerFunction">Функция, обрабатывающая ошибки и выводящая результат</param>
      /// <param name="manageConnection">Управляет соединением с сервером</param>
      static public void OnlineExecuteNonParse(String sqlCommand, DataTable TableToFill, Fink messengerFunction, Boolean manageConnection = true)
      {
         OnlineExecuteNonParse(new SqlCommand(sqlCommand, Connection), TableToFill, messengerFunction, manageConnection);
      }
      /// <summary>
      /// Выполняет скрипт без управления соединением на сервере
      /// </summary>
      /// <param name="sqlCommand">Строка из скрипта</param>
      /// <param name="messengerFunction">Функция, обрабатывающая ошибки и выводящая результат</param>
      /// <param name="manageConnection">Управляет соединением с сервером</param>
      static public void OnlineExecuteNonParse(SqlCommand sqlCommand, Fink messengerFunction, Boolean manageConnection = true)
      {
         OnlineExecuteNonParse(sqlCommand, null, messengerFunction, manageConnection);
      }
      /// <summary>
      /// Выполняет скрипт без управления соединением на сервере
      /// </summary>
      /// <param name="sqlCommand">Строка из скрипта</param>
      /// <param name="TableToFill">Таблица в которую будут занесены данные из запроса. Если null, то данные не используются. Для правильной работы функция должна быть вызвана до SqlCommand.ExecuteQuery()</param>
      /// <param name="messengerFunction">Функция, обрабатывающая ошибки и выводящая результат</param>
      /// <param name="manageConnection">Управляет соединением с сервером</param>
      static public void OnlineExecuteNonParse(SqlCommand sqlCommand, DataTable TableToFill, Fink messengerFunction, Boolean manageConnection = true)
      {
         Connection.InfoMessage += OnlineEventHandler;
         // Assigned after the handler is attached, so messages raised while opening go to this
         // caller's callback.
         finkFunction = messengerFunction;

         // Открывать ли подключение
         if (manageConnection)
            Connection.Open();

         if (TableToFill == null)
            sqlCommand.ExecuteNonQuery();
         else
         {
            DataAdapter = new SqlDataAdapter(sqlCommand);
            DataAdapter.Fill(TableToFill);
         }

         if (manageConnection)
            Connection.Close();

         Connection.InfoMessage -= OnlineEventHandler;
      }

      static private void SendErrorMessage(object sender, SqlInfoMessageEventArgs e)
      {
         SqlError[] errorArray = new SqlError[e.Errors.Count];
         e.Errors.CopyTo(errorArray, 0);
         foreach (SqlError err in errorArray)
         {
            // Each error is stamped with the current local date and time.
            finkFunction(string.Format("[{0} {1}]: Код [{2}] {3}\r\n", 
               DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(), err.Number, err.Message), err);
         }
      }
   }

   /// <summary>
   /// Maps a CLR type to SqlDbType. Unmatched types, including nullable ones, give Udt.
   /// </summary>
   public sealed class TypeConverter
   {
      public static System.Data.SqlDbType GetSqlDbTypeEnum(System.Type t)
      {
         System.Data.SqlDbType sqlType = System.Data.SqlDbType.Udt;

         // Unsigned types map to signed SQL types of the same width. Values above the signed
         // maximum do not fit.
         if (t == typeof(Int64) || t == typeof(UInt64))
            sqlType = System.Data.SqlDbType.BigInt;
         // Массив байт или список байт
         else if (t == typeof(Byte[]) || t == typeof(List<Byte>))
            sqlType = System.Data.SqlDbType.Binary;
         // Логический тип
         else if (t == typeof(Boolean))
            sqlType = System.Data.SqlDbType.Bit;
         // Строка или массив символов
         else if (t == typeof(String) || t == typeof(Char[]))
            sqlType = System.Data.SqlDbType.VarChar;
         // Дата
         else if (t == typeof(DateTime))
            sqlType = System.Data.SqlDbType.DateTime;
         // Десятичный
         else if (t == typeof(Decimal))
            sqlType = System.Data.SqlDbType.Decimal;
         // Дробное 64
         else if (t == typeof(Double))
            sqlType = System.Data.SqlDbType.Float;
         // Целочисленный 32
         else if (t == typeof(Int32) || t == typeof(UInt32))
            sqlType = System.Data.SqlDbType.Int;
         // Дробное 32
         else if (t == typeof(Single))
            sqlType = System.Data.SqlDbType.Real;
         // Байт
         else if (t == typeof(Byte) || t == typeof(SByte))
            sqlType = System.Data.SqlDbType.TinyInt;

         else if(t == typeof(Int16) || t == typeof(UInt16))
            sqlType = System.Data.SqlDbType.SmallInt;

         else if (t == typeof(Object))
            sqlType = System.Data.SqlDbType.Variant;

         else if (t == typeof(TimeSpan))
            sqlType = System.Data.SqlDbType.Time;

         else if (t == typeof(Guid))
            sqlType = System.Data.SqlDbType.UniqueIdentifier;

         return sqlType;
      }
   }

   /// <summary>
   /// Класс помощник с функциями пользовательских элементов управления
   /// </summary>
   public class UserControlHelper
   {
      /// <summary>
      /// Поиск дочернего окна по имени
      /// </summary>
      /// <param name="parent">Родительская форма</param>
      /// <param name="name">Имя дочерней формы</param>
      public static Form FindChildWindow(Form parent, string name)
      {
         Form child = null;
         // Returns the first MDI child with this name, or null if there is none.
         foreach (Form child_tmp in parent.MdiChildren)
         {
            if (child_tmp.Name == name)
            {
               child = child_tmp;
               break;
            }
         }
         return child;
      }

      /// <summary>
      /// Activates an existing child with this name. Otherwise, if create is true, builds a child
      /// hosting subchild. Returns null when the child is missing and create is false.
      /// </summary>
      public static Form SelectChildWindow(Form parent, string name, string text,
         System.Drawing.Size child_size, System.Drawing.Point child_location, Control subchild, ToolStripMenuItem menu_item, bool create = true)
      {
         Form child = FindChildWindow(parent, name);
         if (child == null & create)
         {
            child = new Form();
            child.Text = text;
            child.Name = name;
            child.Resize += delegate(object sndr, EventArgs evt)
            {
               // Shrinks subchild by 14 and 16 pixels relative to the outer form size.
               subchild.Size = new System.Drawing.Size(child.Width - 14, child.Height - 16);
            };
            child.FormClosed += delegate(object sndr, FormClosedEventArgs evt)
            {
               // Unticks the menu item when the child closes, so the menu mirrors whether the
               // window is open.
               parent.Controls.Remove(child);
               if (menu_item != null)
                  menu_item.Checked = false;
            };
            child.Controls.Add(subchild);
            child.MdiParent = parent;
            child.Dock = DockStyle.None;
            child.Show();
            // Size and location are applied after Show.
            child.Size = child_size;
            child.Location = child_location;
            if (menu_item != null)
               menu_item.Checked = true;
         }
         else if (child != null)
            child.Activate();
         return child;
      }

      // Алгоритм рекурсивного опроса ветви
      public static List<TreeNode> GetCheckedNodes(TreeNodeCollection nodes)
      {
         // Сформировать выходной контейнер
         List<TreeNode> result = new List<TreeNode>();
         if (nodes != null)
            // Перебрать узлы
            foreach (TreeNode node in nodes)
            {
               // Если узел проверен - добавляем его
               if (node.Checked)
                  result.Add(node);
               // Recurses into every node, checked or not, so checked descendants of unchecked
               // parents are found too. Results come in depth-first pre-order.
               result.AddRange(GetCheckedNodes(node.Nodes));
            }
         // Вернуть результат
         return result;
      }
   }
}
