using System;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace QuavaVex
{
    /// <summary>
    /// Результат работы Билдера
    /// </summary>
    public class BuildResult
    {
        /// <summary>
        /// TaskID is Guid.Empty until set. It is not tied to a BuilderTask unless the caller copies
        /// the ID across.
        /// </summary>
        private Guid task_id;
        /// <summary>
        /// A new result counts as successful until Succeeded is set to false.
        /// </summary>
        private bool succeeded = true;
        private int code;
        /// <summary>
        /// Message starts empty, not null, and ErrorCode starts at 0.
        /// </summary>
        private string message = "";
        private List<int> sizes;
        private List<string> messages;
        private List<string> errors;
        private List<string> warnings;

        /// <summary>
        /// Получить или установить индетификатор задачи
        /// </summary>
        public Guid TaskID
        {
            get
            {
                return task_id;
            }
            set
            {
                task_id = value;
            }
        }

        /// <summary>
        /// Получить или установить признак успешного выполнения
        /// </summary>
        public bool Succeeded
        {
            get
            {
                return succeeded;
            }
            set
            {
                succeeded = value;
            }
        }
        /// <summary>
        /// Получить или установить код ошибки
        /// </summary>
        public int ErrorCode
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }
        /// <summary>
        /// Получить или установить сообщение об ошибке
        /// </summary>
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }
        /// <summary>
        /// Получить или установить список сообщений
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
        /// Получить или установить список ошибок
        /// </summary>
        public List<string> Errors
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
        /// Получить или установить список предупреждений
        /// </summary>
        public List<string> Warnings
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
        /// Получить или установить источники изменений размеров файлов
        /// </summary>
        public List<int> FileSizesChanges
        {
            get
            {
                return sizes;
            }
            set
            {
                sizes = value;
            }
        }
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public BuildResult()
        {
            // All lists start empty so callers can add to them at once. The setters accept any
            // list, including null.
            messages = new List<string>();
            errors = new List<string>();
            warnings = new List<string>();
            sizes = new List<int>();
        }
        // конец класса BuildResult
    }
}
