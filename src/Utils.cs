using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using log4net;

namespace LMSAdapter
{
    public class Utils
    {
        /// <summary>
        /// Uppercases the first letter and each letter after a space; other letters are left as
        /// they are. "ann marie" gives "Ann Marie". On null, the thrown exception is caught and
        /// null is returned.
        /// </summary>
        public static string UppercaseWords(string value)
        {
            try
            {
                char[] array = value.ToCharArray();
                // Handle the first letter in the string.
                if (array.Length >= 1)
                {
                    if (char.IsLower(array[0]))
                    {
                        array[0] = char.ToUpper(array[0]);
                    }
                }
                // Scan through the letters, checking for spaces.
                // ... Uppercase the lowercase letters following spaces.
                for (int i = 1; i < array.Length; i++)
                {
                    // Only a plain space counts as a word break; tabs and hyphens do not.
                    if (array[i - 1] == ' ')
                    {
                        if (char.IsLower(array[i]))
                        {
                            array[i] = char.ToUpper(array[i]);
                        }
                    }
                }
                return new string(array);
            }
            catch (Exception)
            {
                return value;
            }
        }
        /// <summary>
        /// Unix Timestamp to DateTime
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime FromUnixTime(long unixTime)
        {
            // Throws if the system has no zone with this id.
            TimeZoneInfo timeZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
            var epoch = DateTime.UnixEpoch;
            // Seconds since 1970 in UTC; 86400 gives 1970-01-02 00:00 UTC, which is 19:00 on 1
            // January in New York.
            epoch = epoch.AddSeconds(unixTime);

            return GetLocalDateTime(epoch, timeZone);
        }
        /// <summary>
        /// DateTime to Unic Timestamp
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long ToUnixTime(DateTime dateTime)
        {
            var epoch = DateTime.UnixEpoch;
            // Fractions of a second are cut off by the cast. A value of unspecified kind is
            // treated as local time before conversion.
            return (long)(dateTime.ToUniversalTime() - epoch).TotalSeconds;
        }

        /// <summary>
        /// Convert UTC Date time to local date time
        /// </summary>
        /// <param name="utcDateTime"></param>
        /// <param name="timeZone"></param>
        /// <returns></returns>
        public static DateTime GetLocalDateTime(DateTime utcDateTime, TimeZoneInfo timeZone)
        {
            // Forces the kind to UTC so ConvertTime reads the value as UTC and not as local time.
            utcDateTime = DateTime.SpecifyKind(utcDateTime, DateTimeKind.Utc);
            DateTime localDateTime = TimeZoneInfo.ConvertTime(utcDateTime, timeZone);
            return localDateTime;
        }

        /// <summary>
        /// Convert UTC DateTime to NY DateTime
        /// </summary>
        /// <param name="utcDateTime"></param>
        /// <returns></returns>
        public static DateTime GetUTCToNYDateTime(string utcDateTime)
        {
            TimeZoneInfo timeZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");

            // A trailing Z is replaced by a space; the text is read as UTC all the same.
            if (utcDateTime.Contains('Z'))
            {
                utcDateTime = utcDateTime.Replace('Z', ' ');
            }

            // Parses with the current culture, as UTC whatever the machine's zone.
            DateTime DateTimeUTC = DateTime.Parse(utcDateTime, null, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

            // Adds an hour when daylight time applies to the standard offset below.
            if (timeZone.IsDaylightSavingTime(DateTimeUTC))
            {
                DateTimeUTC = DateTimeUTC.AddHours(1);
            }

            // BaseUtcOffset.Hours is -5 for this zone, so 17:00 UTC gives 12:00, or 13:00 during
            // daylight time.
            DateTime DateTimeNY = DateTimeUTC.AddHours(timeZone.BaseUtcOffset.Hours);

            return DateTimeNY;
        }
    }
}
