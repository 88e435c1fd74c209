using System;
using System.Xml.Schema;
using System.Xml.Serialization;

using QuavaVex.Digest.Enumerators;
using QuavaVex.Helpers;

namespace QuavaVex
{
	/// <summary>
	/// Задача для билдера
	/// </summary>
	[XmlRoot("BuilderTask", Namespace = "http://www.buildtasks.example",IsNullable=false)]
	public class BuilderTask 
	{
		/// <summary>
		/// индентификация задачи
		/// </summary>
		private Guid task_id;
		/// <summary>
		/// Типы задачи
		/// </summary>
		public enum TaskType 
		{
			/// <summary>
			/// XmlSerializer writes these members by name, so renaming one changes the XML and
			/// stops files written earlier from reading back. Adding new members at the end keeps
			/// the numeric values of the existing ones.
			/// </summary>
			Custom, FetchRepository, BuildSolution, PrepareFiles, BakeInstaller, PublishInstaller, AbortAll, ReadBuildJournal
		};
		/// <summary>
		/// Тип задачи
		/// </summary>
		private TaskType type;
		/// <summary>
		/// Версия продукта
		/// </summary>
		private string version;
		/// <summary>
		/// Проект, с которым работать
		/// </summary>
		private string project;
		/// <summary>
		/// Имя файла решения
		/// </summary>
		private string solution_file;
		/// <summary>
		/// Имя решения (из пути в репозитарии)
		/// </summary>
		private string solution_name;
		/// <summary>
		/// Ветвь
		/// </summary>
		private string branch;
		/// <summary>
		/// Корневая директория
		/// </summary>
		private string root_folder;
		/// <summary>
		/// Спецкоманда для запуска установки
		/// </summary>
		private string action;
		/// <summary>
		/// Получить или установить индетификатор задачи
		/// </summary>
		public Guid TaskID
		{
			get { 
				return task_id;
			}
			set 
			{ 
				task_id = value;
			}
		}
		/// <summary>
		/// Тип задачи
		/// </summary>
		public TaskType BuilderTaskType
		{
			get 
			{ 
				return type;
			}
			set 
			{ 
				type = value;
			}
		}
		/// <summary>
		/// Версия продукта
		/// </summary>
		public string Version 
		{
			get 
			{ 
				return version;
			}
			set 
			{ 
				version = value;
			}		
		}
		/// <summary>
		/// Проект, с которым работать
		/// </summary>
		public string Project 
		{
			get 
			{ 
				return project;
			}
			set 
			{ 
				project = value;
			}
		}
		/// <summary>
		/// Имя файла решения
		/// </summary>
		public string SolutionFile 
		{
			get 
			{ 
				return solution_file;
			}
			set 
			{ 
				solution_file = value;
			}		
		}
		/// <summary>
		/// Имя решения (из пути в репозитарии)
		/// </summary>
		public string SolutionName 
		{
			get 
			{ 
				return solution_name;
			}
			set 
			{ 
				solution_name = value;
			}		
		}
		/// <summary>
		/// Ветвь
		/// </summary>
		public string Branch 
		{
			get 
			{ 
				return branch;
			}
			set 
			{ 
				branch = value;
			}		
		}
		/// <summary>
		/// Корневая директория
		/// </summary>
		public string RootFolder 
		{
			get 
			{ 
				return root_folder;
			}
			set 
			{ 
				root_folder = value;
			}		
		}
		/// <summary>
		/// Спецкоманда для запуска установки
		/// </summary>
		public string Action 
		{
			get 
			{ 
				return action;
			}
			set 
			{ 
				action = value;
			}
		}
		/// <summary>
		/// Создание задачи
		/// </summary>
		public BuilderTask() 
		{
			// XmlSerializer needs this public parameterless constructor. Each task gets a new ID
			// here, and that ID is replaced when a stored TaskID is read back.
			task_id = Guid.NewGuid();
			type = TaskType.Custom;
			// Text fields start empty rather than null. Branch and RootFolder are not set here and
			// stay null.
			project = "";
			solution_file = "";
			solution_name = "";
			version = "";
			action = "";
		}
		/// <summary>
		/// Создание задачи
		/// </summary>
		/// <param name="type">тип задачи</param>
		/// <param name="project">проект, с которым работать</param>
		/// <param name="sol_file">файл решения</param>
		/// <param name="sol_name">имя решения</param>
		/// <param name="action">спецкоманда</param>
		/// <param name="version">версия установщика</param>
		public BuilderTask(TaskType type, string project, string sol_name, string sol_file, string action, string version) 
		{
			// sol_name comes before sol_file in the parameter list. Strings are stored as passed,
			// so null arguments stay null.
			task_id = Guid.NewGuid();
			this.type = type;
			this.project = project;
			solution_file = sol_file;
			solution_name = sol_name;
			this.version = version;
			this.action = action;
		}
	}
}
