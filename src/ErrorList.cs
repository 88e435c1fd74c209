using System;
using System.Collections.Generic;

namespace QuavaVex
{
    /// <summary>
    /// Класс список ошибок
    /// </summary>
    public class ErrorList
    {
        private List<string> err_mesgs;
        private List<Type> err_types;
        /// <summary>
        /// Получить список ошибок
        /// </summary>
        public List<string> Errors
        {
            get
            {
                // The list itself is returned. Adding messages to it directly breaks the pairing
                // that ToString relies on.
                return err_mesgs;
            }
        }
        /// <summary>
        /// Создаем объект списка ошибок
        /// </summary>
        public ErrorList() 
        {
            // err_types and err_mesgs are parallel: entry i of each describes one error, and
            // AddError keeps them the same length.
            err_types = new List<Type>();
            err_mesgs = new List<string>();
        }
        /// <summary>
        /// Добавить ошибку
        /// </summary>
        /// <param name="err_type">Тип ошибки</param>
        /// <param name="message">Тип сообщение</param>
        public void AddError(Type err_type, string message)
        {
            err_types.Add(err_type);
            err_mesgs.Add(message);
        }
        /// <summary>
        /// Выдача ошибок в строку
        /// </summary>
        /// <returns>Ошибка в строковом формате</returns>
        public override string ToString()
        {
            string ret = "";
            if (err_mesgs != null && err_types != null)
            {
                for (int i = 0; i < err_mesgs.Count; i++)
                {
                    // This writes one line per error, for example "ArgumentException: bad value",
                    // and then a total line. A null err_type throws here.
                    ret += string.Format("{0}: {1}\r\n", err_types[i].Name, err_mesgs[i]);
                }
                ret += string.Format("Всего: {0}\r\n", err_mesgs.Count);
            }
            return ret;
        }
    }
}
