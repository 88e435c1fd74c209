using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Runtime.InteropServices;

namespace QuavaVex
{
	/// <summary>
	/// Класс-драйвер со статическими методами
	/// </summary>
	public class Converter
	{
		/// <summary>
		/// 16-битовое целое
		/// </summary>
		/// <param name="binary">Исходный бинарный массив</param>
		/// <param name="position">Позиция преобразования</param>
		/// <returns>Новое целое</returns>
		public static int ConvertInt16(byte [] binary, ref int position)
		{
			// Read methods advance position past the bytes they take, so a record is read by
			// calling them in the order it was written. Byte order is that of BitConverter on this
			// machine. The 16-bit value is sign-extended, so bytes FF FF give -1.
			return BitConverter.ToInt16(
				new byte []
				{
					binary[position++],
					binary[position++]
				}
			, 0);
		}
		/// <summary>
		/// 32-битовое целое
		/// </summary>
		/// <param name="binary">Исходный бинарный массив</param>
		/// <param name="position">Позиция преобразования</param>
		/// <returns>Новое целое</returns>
		public static int ConvertInt32(byte [] binary, ref int position)
		{
			// Four bytes are taken from position, and position grows by 4.
			return BitConverter.ToInt32(
				new byte []
				{
					binary[position++],
					binary[position++],
					binary[position++],
					binary[position++]
				}
			, 0);
		}
		/// <summary>
		/// 64-битовое целое
		/// </summary>
		/// <param name="binary">Исходный бинарный массив</param>
		/// <param name="position">Позиция преобразования</param>
		/// <returns>Новое целое</returns>
		public static long ConvertInt64(byte [] binary, ref int position)
		{
			// Unlike the 16- and 32-bit readers, this one does not throw on a null array or on too
			// few bytes. It returns 0 and still moves position by 8.
			byte [] data = new byte[8];
			if (binary != null && position >= 0 && position + data.Length <= binary.Length)
				Array.Copy(binary, position, data, 0, data.Length);
			position = position + data.Length;
			return BitConverter.ToInt64(data, 0);
		}
		/// <summary>
		/// Булевский тип
		/// </summary>
		/// <param name="binary">Исходный бинарный массив</param>
		/// <param name="position">Позиция преобразования</param>
		/// <returns>Значение</returns>
		public static bool ConvertBool(byte [] binary, ref int position)
		{
			// The same rule applies with one byte. Any nonzero byte reads as true, and a short or
			// null array gives false.
			byte [] data = new byte[1];
			if (binary != null && position >= 0 && position + data.Length <= binary.Length)
				Array.Copy(binary, position, data, 0, data.Length);
			position = position + data.Length;
			return BitConverter.ToBoolean(data, 0);
		}
		/// <summary>
		/// Double
		/// </summary>
		/// <param name="binary">Исходный бинарный массив</param>
		/// <param name="position">Позиция преобразования</param>
		/// <returns>Новый double</returns>
		public static double ConvertDouble(byte [] binary, ref int position)
		{
			// Array.Copy throws when fewer than 8 bytes remain, and position then stays where it
			// was.
			byte[] data = new byte[8];
			Array.Copy(binary, position, data, 0, 8);
			position += 8;
			return BitConverter.ToDouble(data, 0);
		}
		/// <summary>
		/// Guid из сумы
		/// </summary>
		/// <param name="binary">Исходный бинарный массив</param>
		/// <param name="position">Позиция преобразования</param>
		/// <returns>Новый guid</returns>
		public static Guid ConvertGuid(byte [] binary, ref int position)
		{
			// The byte layout is that of the Guid(byte[]) constructor, which matches ToByteArray
			// in FromGuid. Position moves only after a successful read.
			byte[] data = new byte[16];
			Array.Copy(binary, position, data, 0, 16);
			Guid newGuid = new Guid(data);
			position += 16;
			return newGuid;
		}
		
		/// <summary>
		/// Беззнаковые символы в строку ASCII
		/// Первый байт - количество символов
		/// </summary>
		/// <param name="binary">Исходный бинарный массив</param>
		/// <param name="position">Позиция преобразования</param>
		/// <returns>Новая строка</returns>
		public static string ConvertString(byte [] binary, ref int position)
		{
			// количество символов
			int charsCount = Converter.ConvertInt32(binary, ref position);
			// чистый массив символов
			byte [] chars = new byte[charsCount];
			// копируем в массив символов из бинарных данных, учитывая позицию
			Array.Copy(binary, position, chars, 0, charsCount);
			// увеличиваем позицию на количество символов
			position += charsCount;
			// The length prefix is a 4-byte Int32 byte count, not a character count, and the bytes
			// are decoded with the system ANSI code page. A 3-byte string takes 4 + 3 = 7 bytes.
			return System.Text.Encoding.Default.GetString(chars);
		}
		/// <summary>
		/// Беззнаковые символы в строку ASCII
		/// Первый байт - длина строки
		/// </summary>
		/// <param name="binary">Исходный бинарный массив</param>
		/// <param name="position">Позиция преобразования</param>
		/// <returns>Новая строка</returns>
		public static string ConvertCompactString(byte [] binary, ref int position)
		{
			// количество символов
			int charsCount = binary[position++];
			// чистый массив символов
			byte [] chars = new byte[charsCount];
			// копируем в массив символов из бинарных данных, учитывая позицию
			Array.Copy(binary, position, chars, 0, charsCount);
			// увеличиваем позицию на количество символов
			position += charsCount;
			// Here the length is one byte, so 0 to 255 bytes follow. A 3-byte string takes 1 + 3 =
			// 4 bytes.
			return System.Text.Encoding.Default.GetString(chars);
		}
		/// <summary>
		/// Короткая строка (для кодов и последовательностей)
		/// </summary>
		/// <param name="binary">Исходный бинарный массив</param>
		/// <param name="position">Позиция преобразования</param>
		/// <returns>Новая строка</returns>
		public static string ConvertShortString(byte [] binary, ref int position)
		{
			// The length is a two-byte signed value. A prefix above 32767 reads as negative, and
			// new byte[] then throws.
			int charsCount = ConvertInt16(binary, ref position);
			byte [] chars = new byte[charsCount];
			Array.Copy(binary, position, chars, 0, charsCount);
			position += charsCount;
			return System.Text.Encoding.Default.GetString(chars);
		}
		/// <summary>
		/// Перевод GUIDa в бинарный массив
		/// </summary>
		/// <param name="inGuid">GUID</param>
		/// <param name="binary">Записываемый массив байт</param>
		public static void FromGuid(Guid inGuid, ref byte[] binary)
		{
			// Write methods append to binary, which must not be null. Array.Resize makes a new
			// array on each call and the ref parameter is updated to point at it. Sixteen bytes
			// are appended here.
			int len = binary.Length;
			// Меняем размер
			Array.Resize(ref binary, len + 16);
			// Бинарный GUID
			byte [] mArr = inGuid.ToByteArray();
			// Вставляем результат за пределом массива
			Array.Copy(mArr, 0, binary, len, mArr.Length);
		}
		/// <summary>
		/// Из Int64 в массив байт
		/// </summary>
		/// <param name="inLong">Long</param>
		/// <param name="binary">Добавляемый массив байт</param>
		public static void FromInt64(Int64 inLong, ref byte[] binary)
		{
			int len = binary.Length;
			byte [] buffer = BitConverter.GetBytes(inLong);
			// Меняем размер
			Array.Resize(ref binary, len + buffer.Length);
			// Вставляем результат за пределом массива
			Array.Copy(buffer, 0, binary, len, buffer.Length);
		}
		/// <summary>
		/// Из Int32 в массив байт
		/// </summary>
		/// <param name="inInt">Int</param>
		/// <param name="binary">Добавляемый массив байт</param>
		public static void FromInt32(int inInt, ref byte[] binary)
		{
			int len = binary.Length;
			byte [] buffer = BitConverter.GetBytes(inInt);
			// Меняем размер
			Array.Resize(ref binary, len + buffer.Length);
			// Вставляем результат за пределом массива
			Array.Copy(buffer, 0, binary, len, buffer.Length);
		}
		/// <summary>
		/// Перевод 16-битового целого
		/// </summary>
		/// <param name="inInt">Целое</param>
		/// <param name="binary">Добавляемый массив байт</param>
		public static void FromInt16(short inInt, ref byte[] binary)
		{
			int len = binary.Length;
			byte [] buffer = BitConverter.GetBytes(inInt);
			// Меняем размер
			Array.Resize(ref binary, len + buffer.Length);
			// Вставляем результат за пределом массива
			Array.Copy(buffer, 0, binary, len, buffer.Length);
		}
		/// <summary>
		/// Перевод булевского значения
		/// </summary>
		/// <param name="inBool">Булевское значение</param>
		/// <param name="binary">Добавляемый массив байт</param>
		public static void FromBool(bool inBool, ref byte[] binary)
		{
			int len = binary.Length;
			byte [] buffer = BitConverter.GetBytes(inBool);
			// Меняем размер
			Array.Resize(ref binary, len + buffer.Length);
			// Вставляем результат за пределом массива
			Array.Copy(buffer, 0, binary, len, buffer.Length);
		}
		/// <summary>
		/// Перевод строки в набор байт
		/// </summary>
		/// <param name="inString">Строка</param>
		/// <param name="binary">Добавляемый массив байт</param>
		public static void FromString(string inString, ref byte[] binary)
		{
			// This writes the Int32 byte count and then the bytes, matching ConvertString. "abc"
			// in a single-byte code page appends 4 + 3 = 7 bytes. Reader and writer must share the
			// same system code page.
			byte [] buffer = System.Text.Encoding.Default.GetBytes(inString);
			// В набор байт добавляется 4-байтовый целый - размер строки
			FromInt32(buffer.Length, ref binary);
			// Имеющаяся длина = предыдущая длина + 4
			int len = binary.Length;
			// Меняем размер
			Array.Resize(ref binary, len + buffer.Length);
			// Вставляем результат за пределом массива
			Array.Copy(buffer, 0, binary, len, buffer.Length);
		}
		/// <summary>
		/// Компактное представление строки (Первый байт - размер строки)
		/// </summary>
		/// <param name="inString">Строка</param>
		/// <param name="binary">Добавляемый массив байт</param>
		public static void FromCompactString(string inString, ref byte[] binary)
		{
			// Only strings of up to 255 encoded bytes read back correctly, since the length is
			// cast to one byte.
			byte [] buffer = System.Text.Encoding.Default.GetBytes(inString);
			// Имеющаяся длина = предыдущая длина + 1
			int len = binary.Length;
			// Меняем размер
			Array.Resize(ref binary, len + buffer.Length + 1);
			// Вставляем длину
			binary[len] = (byte)buffer.Length;
			// Вставляем результат за пределом массива + 1
			Array.Copy(buffer, 0, binary, len + 1, buffer.Length);
			
		}
		/// <summary>
		/// Перевод строки в набор байт
		/// </summary>
		/// <param name="inString">Строка</param>
		/// <param name="binary">Добавляемый массив байт</param>
		public static void FromShortString(string inString, ref byte[] binary)
		{
			// Only strings of up to 32767 encoded bytes read back correctly, since the length is
			// cast to short.
			byte [] buffer = System.Text.Encoding.Default.GetBytes(inString);
			// В набор байт добавляется 2-байтовый целый - размер строки
			FromInt16((short)buffer.Length, ref binary);
			// Имеющаяся длина = предыдущая длина + 2
			int len = binary.Length;
			// Меняем размер
			Array.Resize(ref binary, len + buffer.Length);
			// Вставляем результат за пределом массива
			Array.Copy(buffer, 0, binary, len, buffer.Length);
		}
		/// <summary>
		/// Перевод double в набор байт
		/// </summary>
		/// <param name="inDouble">Вещественное</param>
		/// <param name="binary">Добавляемый массив байт</param>
		public static void FromDouble(double inDouble, ref byte[] binary)
		{
			int len = binary.Length;
			byte [] buffer = BitConverter.GetBytes(inDouble);
			// Меняем размер
			Array.Resize(ref binary, len + buffer.Length);
			// Вставляем результат за пределом массива
			Array.Copy(buffer, 0, binary, len, buffer.Length);
		}
		/// <summary>
		/// Перевод целого в BitArray
		/// </summary>
		/// <param name="value">Целое</param>
		/// <returns>BitArray</returns>
		public static BitArray IntToBitArray(int value) 
		{
			// Only the low four bits are kept. 10 gives [false, true, false, true] for bits 0 to
			// 3.
			int length = 4;
			BitArray result = new BitArray(length);
			for (int i = 1; i <= length ; i++) 
			{	
				result[i-1] = ((1 << i-1) & value) > 0;
			}
			return result;
		}
		/// <summary>
		/// Перевод BitArray в целое
		/// </summary>
		/// <param name="value">BitArray</param>
		/// <returns>Целое</returns>
		public static int BitArrayToInt(BitArray value) 
		{
			// CopyTo packs index 0 into bit 0, so IntToBitArray(10) turns back into 10. A BitArray
			// longer than 32 bits does not fit the one-element array, and CopyTo throws.
			int [] result = new int[1];
			value.CopyTo(result, 0);
			return result[0];
		}
		/// <summary>
		/// Перевод хэша в гуид
		/// </summary>
		/// <param name="hash">Хэш в строковом представлении</param>
		/// <returns>Полученный guid</returns>
		public static Guid HashToGuid(string hash)
		{
			// Guid.Empty is returned when the text without dashes is not exactly 32 characters
			// long.
			Guid t = Guid.Empty;
			// Убираем всЯкие тире при записи формата Guid
			hash = hash.Replace("-", string.Empty);
			const int SZ_GUID = 32;
			if(hash.Length == SZ_GUID)
			{
				// "0123456789abcdef0123456789abcdef" becomes
				// "01234567-89ab-cdef-0123-456789abcdef", and the characters keep their order.
				string guid_format = string.Format("{0}-{1}-{2}-{3}-{4}",
					hash.Substring(0, 8),
					hash.Substring(8, 4),
					hash.Substring(12, 4),
					hash.Substring(16, 4),
					hash.Substring(20)
				);
				// Non-hex characters make the Guid constructor throw FormatException.
				t = new Guid(guid_format);
			}
			return t;
		}
	}
}
