using System;
using System.Globalization;

namespace ArtikelEtikett.Helpers
{
    public static class WeekHelper
    {
        /// <summary>
        /// ISO 8601 week number (weeks start on Monday; week 1 holds the year's first Thursday).
        /// Calendar.GetWeekOfYear with FirstFourDayWeek differs from ISO only for Monday to
        /// Wednesday at the end of December; moving those days to the Thursday of the same week
        /// gives the ISO week. E.g. 2024-12-30 is week 1 and 2021-01-03 is week 53.
        /// </summary>
        public static int GetIso8601WeekOfYear(DateTime date)
        {
            DayOfWeek day = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(date);
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
            {
                date = date.AddDays(3);
            }

            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }
    }
}
