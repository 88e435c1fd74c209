using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace QuavaVex.Xml
{
	/// <summary>
	/// Сериализует любой класс в поток, сохраняя при неудаче исключение в LastException
	/// </summary>
	/// <typeparam name="T">Тип сериализуемого объекта</typeparam>
	public class ExactSerializer<T>
	{
		/// <summary>
		/// Последнее исключение
		/// </summary>
		public static Exception LastException;
	
		/// <summary>
		/// Сериализует в выходной поток
		/// </summary>
		/// <param name="t">Объект-источник</param>
		/// <param name="stream">Поток назначения</param>
		/// <param name="encoding">Кодировка результата</param>
		/// <param name="autoclose">Закрывать ли поток назначения сразу</param>
		/// <param name="root_element_name">Имя корневого элемента</param>
		/// <param name="standalone">Флаг "Этот файл сам по себе, без DTD"</param>
		/// <param name="xns">Пространства имен для включения в результат</param>
		/// <param name="error">Сообщение об ошибке</param>
		/// <returns>true в случае успеха</returns>
		public static bool Serialize(T t, Stream stream, Encoding encoding , ref string error, string root_element_name = "",
		                             bool autoclose = true, bool standalone = true,
		                             XmlSerializerNamespaces xns = null)
		{
			bool ret = false;
			try
			{
				XmlWriterSettings xws = new XmlWriterSettings
				                        {
					                        Indent = true, 
					                        OmitXmlDeclaration = false, 
					                        Encoding = encoding
				                        };
				XmlWriter xw = XmlWriter.Create(stream, xws);
				
				if (xns == null)
				{
					xns = new XmlSerializerNamespaces();
					xns.Add(string.Empty, string.Empty);
				}
				Type attr_type;
								
				// XmlWriter.Create does not close the stream by default, since CloseOutput is
				// false. Closing this writer therefore leaves the stream open for autoclose to
				// handle.
				XmlWriter writer = XmlWriter.Create(stream, xws);
				// standalone is written into the XML declaration as standalone="yes" or "no".
				writer.WriteStartDocument(standalone);
				string root_name = Metadata<T>.GetAttributeName<T>(x => x, out attr_type);
				if (root_element_name.Length > 0) root_name = root_element_name;
				writer.WriteStartElement(root_name);
				// Namespace declarations are written sorted by prefix, so the output does not
				// depend on the order they were added.
				foreach (var v in xns.ToArray().OrderBy(o => o.Name))
                {
  	  				writer.WriteAttributeString("xmlns", v.Name, null, v.Namespace);
  	  			}	
  	  			Metadata<T>.Write(ref writer, t);
  	  			writer.WriteEndElement();
				writer.Close();
				// The stream is closed only after the writer has flushed. On an exception it is
				// left open whatever autoclose says.
				if(autoclose)stream.Close();
				ret = true;
			}
			catch (Exception e)
			{
				// error is changed only on failure. LastException is static, so each closed type
				// ExactSerializer<T> keeps one value shared by all callers.
				error = e.Message;
				LastException = e;
			}
			return ret;

	
		}
	}
}
