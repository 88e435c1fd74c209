namespace QuavaVex.Barcodes
{
    /// <summary>
    /// Computes the EAN-13 check digit from the first twelve digits of a barcode.
    /// </summary>
    class Ean13
    {
        private string barcode;
        private uint[] keys;
        private uint CRC;
        private bool has_errors;

        public uint GetCrc()
        {
            return CRC;
        }

        public uint[] GetKeys()
        {
            return keys;
        }

        public Ean13()
        {
            barcode = "0000000000000";
            keys = new uint[6];
            has_errors = false;
            GetKeyValues();
        }

        public Ean13(string in_barcode)
        {
            barcode = in_barcode;            
            keys = new uint[6];
            has_errors = false;
            GetKeyValues();
        }

        /// <summary>
        /// Positions are counted from 1; digits at even positions are weighted by 3. For example,
        /// 400638133393: the odd positions sum to 20, the even positions to 23, and 23×3 + 20 = 89,
        /// so the check digit is 1.
        /// </summary>
        private void GetKeyValues()
        {
            CRC = 0;
            // A barcode shorter than its twelve data digits can't be corrected.
            has_errors = barcode.Length < 12;

            // Контрольная сумма
            // Контрольная сумма высчитывается так: Вычисляем сумму всех четных цифр. Полученное число умножаем на 3. Теперь вычисляем сумму всех нечетных цифр. К полученной сумме прибавляем результат предыдущего вычисления. Контрольная цифра дополняет полученное число до ближайшего числа, кратного 10.

            uint sum_even = 0;
            uint sum_odd = 0;

            // The check digit comes from the first twelve digits, whether the thirteenth is given
            // or not.
            if (barcode.Length >= 12)
            {
                for (int i = 0; i < 12; i++)
                {
                    uint res = 0;
                    if (uint.TryParse(barcode.Substring(i, 1), out res))
                    {
                        if ((i + 1) % 2 == 0)
                        {
                            sum_even += res;
                        }
                        else
                        {
                            sum_odd += res;
                        }
                    }
                    else
                    {
                        // Any non-digit among the first twelve leaves CRC at 0.
                        has_errors = true;
                    }
                }

                if (!has_errors)
                {
                    uint all_sum = sum_even * 3 + sum_odd;
                    // The check digit is the distance up to the next multiple of 10; a sum already
                    // divisible by 10 gives 0.
                    CRC = (all_sum % 10 == 0)? 0 : 10 - all_sum % 10;
                }
            }
        }

        /*
         При ошибках заменим код нулями, иначе подставим вычисленную CRC
         */
        public string CorrectBarcode()
        {
            if (!has_errors)
            {
                barcode = barcode.Substring(0, 12) + CRC.ToString();
            }
            else
            {
                barcode = "0000000000000";
            }

            return barcode;
        }

        public bool CheckCRC()
        {
            bool result = false;

            uint res = 0;

            // False for a wrong length or a non-digit in the last place.
            if (barcode.Length == 13)
            {
                if (uint.TryParse(barcode.Substring(12, 1), out res))
                {
                    result = (res == CRC);
                }
            }
            return result;
        }

    }
}
