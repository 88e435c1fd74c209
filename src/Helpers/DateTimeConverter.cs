using System;
using System.Globalization;

namespace QuavaVex.Helpers
{
    public static class DateTimeConverter
    {
        /// <summary>
        /// Accepts only 25-character strings: 21 characters of "yyyyMMddHHmmss.ffffff", then a sign
        /// and three digits of offset minutes. Any other length, or a missing sign, returns
        /// DateTime.MinValue with utc_minutes 0.
        /// </summary>
        public static DateTime FromSWbemDateTime(string dt_fmt_string, out int utc_minutes)
        {
            var result = DateTime.MinValue;
            utc_minutes = 0;

            if (dt_fmt_string.Length == 25)
            {
                var timezone = dt_fmt_string.Substring(21, 4);
                var time = dt_fmt_string.Substring(0, 21);

                if (timezone.StartsWith("+") || timezone.StartsWith("-"))
                {
                    result = DateTime.ParseExact(time,
                        "yyyyMMddHHmmss.ffffff",
                        CultureInfo.InvariantCulture);

                    var min = 0;

                    // The signed offset is minutes east of UTC, so it is taken off: "+180" moves
                    // 12:00 back to 09:00 UTC. If the digits fail to parse, the parsed time is
                    // returned with Kind left Unspecified.
                    if (int.TryParse(timezone, out min))
                    {
                        utc_minutes = min;
                        result = result.AddMinutes(-min);
                        result = DateTime.SpecifyKind(result, DateTimeKind.Utc);
                    }
                }
            }

            return result;
        }
    }
}
