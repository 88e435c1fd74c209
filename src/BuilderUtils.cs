using System;
using System.Collections;
using System.Xml.Schema;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using QuavaVex.Digest.Enumerators;
using QuavaVex.Helpers;
using QuavaVex.Xml;

namespace QuavaVex
{
	/// <summary>
	/// Результат парсинга отдельного проекта
	/// </summary>
	public sealed class ProjectInfo 
	{
		/// <summary>
		/// N предупреждений
		/// </summary>
		private int warnings;
		/// <summary>
		/// N ошибок
		/// </summary>
		private int errors;
		/// <summary>
		/// Сообщения об ошибках
		/// </summary>
		private List<string> messages;
		/// <summary>
		/// Количество предупреждений при сборке
		/// </summary>
		public int Warnings
		{
			get
			{
				return warnings;
			}
			set 
			{ 
				warnings = value;
			}
		}
		/// <summary>
		/// Ошибки в выводе при сборке
		/// </summary>
		public int Errors
		{
			get 
			{ 
				return errors;
			}
			set 
			{ 
				errors = value;
			}
		}
		/// <summary>
		/// Список сообщений от компилятора о происшедшем
		/// </summary>
		public List<string> Messages 
		{
			get 
			{ 
				return messages;
			}
			set 
			{ 
				messages = value;
			}
		}
		/// <summary>
		/// Создание и инициализация результата парсинга проекта
		/// </summary>
		public ProjectInfo() 
		{
			errors = 0;
			warnings = 0;
			messages = new List<string>(); 
		}
	}
	/// <summary>
	/// Полный результат парсинга решения 
	/// </summary>
	public sealed class ParseData 
	{
		/// <summary>
		/// Имена проектов
		/// </summary>
		private List<string> project_names;
		/// <summary>
		/// Информация о проектах
		/// </summary>
		private Hashtable infos;
		/// <summary>
		/// Сколько удалось собрать
		/// </summary>
		private int succeded;
		/// <summary>
		/// Сколько не удалось собрать
		/// </summary>
		private int failed;
		/// <summary>
		/// Сколько пропустили
		/// </summary>
		private int skipped;
		/// <summary>
		/// Имена проектов
		/// </summary>
		public List<string>ProjectNames 
		{
			get 
			{ 
				return project_names;
			}
			set 
			{ 
				project_names = value;
			}
		}
		/// <summary>
		/// Информация о статусе каждого из проектов
		/// </summary>
		public Hashtable ProjectsInfo 
		{
			get 
			{ 
				return infos;
			}
			set 
			{ 
				infos = value;
			}
		}
		/// <summary>
		/// Сколько удалось собрать
		/// </summary>
		public int Succeded 
		{
			get 
			{ 
				return succeded;
			}
			set 
			{ 
				succeded = value;
			}
		}
		/// <summary>
		/// Сколько не удалось собрать
		/// </summary>
		public int Failed 
		{
			get 
			{ 
				return failed;
			}
			set 
			{ 
				failed = value;
			}
		}
		/// <summary>
		/// Сколько пропустили
		/// </summary>
		public int Skipped 
		{
			get 
			{ 
				return skipped;
			}
			set 
			{ 
				skipped = value;
			}
		}
		/// <summary>
		/// Создание класса результата парсинга и инициализация полей класса
		/// </summary>
		public ParseData() 
		{
			succeded = 0;
			failed = 0;
			skipped = 0;
			project_names = new List<string>();
			// ProjectsInfo maps a project name to its ProjectInfo.
			infos = new Hashtable(); 
		}
	}
	/// <summary>
	/// Парсер лога сборки
	/// </summary>
	public class BuildLogParser 
	{
		/// <summary>
		/// Результаты парсинга лога сборки
		/// </summary>
		private ParseData data;
		/// <summary>
		/// Имя файла лога
		/// </summary>
		private string file_name;
		/// <summary>
		/// Получить результаты парсинга
		/// </summary>
		public ParseData ParseResult 
		{
			get 
			{ 
				return data;
			}
		}
		/// <summary>
		/// Создание парсера лога сборки
		/// </summary>
		public BuildLogParser() { data = new ParseData(); }
		/// <summary>
		/// Создание парсера лога сборки
		/// </summary>
		/// <param name="file_path">Путь к файлу лога сборки</param>
		public BuildLogParser(string file_path) { file_name = file_path; }
		/// <summary>
		/// Парсинг лога, если возникли исключения, сообщение о них в параметре error
		/// </summary>
		/// <param name="error">Сообщение об ошибке</param>
		/// <returns>true в случае успеха, false - в случае ошибки</returns>
		public bool TryParse(out string error)
		{
			// False here means that the file could not be opened or closed, or that the parse
			// stopped on a line it could not read. Whether the build passed is in ParseResult.
			bool ret = false;
			error = "";
			try
			{
				// Поток файла
				FileStream file_stream = new FileStream(file_name, FileMode.Open);
				// Парсинг
				Parse(file_stream);
				// Закрыть поток
				file_stream.Close();
				// Парсинг выполнен
				ret = true;
			}
			catch (Exception e)
			{
				// FileMode.Open throws when the file does not exist. Only the exception message is
				// kept.
				error = e.Message;
			}
			return ret;
		}
		/// <summary>
		/// Парсинг
		/// </summary>
		/// <param name="str">Поток основного лога или лога проекта</param>
		/// <returns>Удачно ли сработал парсинг</returns>
		protected bool Parse(Stream str)
		{
			// Any exception in the loop ends the whole parse and is passed on to the caller; data
			// keeps what was read so far. Dashed lines without "started: Project: " and a comma
			// after it are skipped. Lines are decoded with the system ANSI code page.
			bool ret = false;
			try
			{
				// Чистим класс результата
				data = new ParseData();
				// Читаем файл
				StreamReader sr = new StreamReader(str, Encoding.Default);
				// Метка - конец части лога проекта
				string end_label = "==========";
				// Имя проекта
				string project_name = "";
				// Обработка всех строк файла лога
				while(sr.Peek() > 0)
				{
					// A header like "------ Build started: Project: Core, Configuration: Debug
					// ------" yields "Core", the text between the key phrase and the first comma.
					string s = sr.ReadLine();
					// Заголовок начала компиляции проекта
					if(s.IndexOf("------") >= 0)
					{
						// Ключевая фраза перед именем проекта
						string start_frase = @"started: Project: ";
						// Индекс ключевой фразы
						int pos = s.IndexOf(start_frase);
						// Конец имени проекта
						int end = s.IndexOf(",");
						// Another dashed line, such as "------ Skipped Build: Project: ...", names
						// no built project.
						if (pos < 0 || end < pos + start_frase.Length) continue;
						// Имя проекта
						string name = s.Substring(
							pos + start_frase.Length,
							end - pos - start_frase.Length
							);
						// Добавить имя проекта
						data.ProjectNames.Add(name);
						// The name is kept so the summary line that follows, such as "Core - 0
						// error(s), 2 warning(s)", can be matched to it.
						project_name = name;
					}
						// Заголовок информации о результатах компиляции проекта
					else if( s.StartsWith(project_name + " - ") )
					{
						// Результаты проекта
						string[] parts = s.Substring(project_name.Length + 3).Split(new char[]{','});
						// Результат
						if(parts.Length >= 2)
						{
							// Убираем обрамление
							parts[0] = parts[0].Replace(" error(s)", "");
							// For that line the split gives "0 error(s)" and " 2 warning(s)",
							// which become "0" and " 2". int.TryParse accepts the leading space,
							// giving 0 errors and 2 warnings.
							parts[1] = parts[1].Replace(" warning(s)", "");
							int errors = 0;
							int warnings = 0;
							// Если оба числа распознаны
							if(int.TryParse(parts[0], out errors) && 
								int.TryParse(parts[1], out warnings))
							{
								// Заполняем данные и добавляем
								ProjectInfo info = new ProjectInfo();
								// A project built again, say for another platform, replaces its
								// earlier entry.
								info.Errors = errors;
								info.Warnings = warnings;
								// В таблице информация
								data.ProjectsInfo[project_name] = info;
							}
						}
					}
					else if(s.StartsWith(end_label))
					{
						// Результаты сборки
						// ==========Build: 24 succeeded, 0 failed, 0 skipped ==========
						// Индекс двоеточия
						int ind = s.IndexOf(":");
						// Части путем парсинга
						string[] parts = s.Substring(ind+1, s.Length - end_label.Length - ind - 2).Split(new char[]{','});
						// Парсинг этих частей
						if(parts.Length == 3)
						{
							// For the sample line above, the substring runs from after the colon
							// to before " ==========". The split then gives " 24 succeeded", " 0
							// failed" and " 0 skipped", which are read as 24, 0 and 0.
							int fa = 0;		// Неудачно скомпилировали проектов (Failed) 
							int su = 0;		// Удачно скомпилировали проектов (succeeded)
							int sk = 0;     // Пропустили проекта(skipped)
							// Убираем обрамление
							parts[0] = parts[0].Replace(" succeeded", "");
							parts[1] = parts[1].Replace(" failed", "");
							parts[2] = parts[2].Replace(" skipped", "");
							// Если все числа распознаны
							if(	int.TryParse(parts[0], out su)  && 
								int.TryParse(parts[1], out fa)  && 
								int.TryParse(parts[2], out sk)) 
							{
								// The counts are stored only when all three parse; otherwise the
								// earlier values stay.
								data.Succeded = su;
								data.Failed = fa;
								data.Skipped = sk;
							}
						}
					}
				}
				// Success needs at least one project header and no failed projects. A log without
				// a final summary line keeps Failed at 0.
				ret = (data.ProjectNames.Count > 0 && data.Failed == 0);
			} 
			catch (Exception) 
			{
				throw;
			}
			return ret;
		}
	}
}
