/*
 * Returns the first date after "from" that falls on the requested weekday.
 */
using System;
using System.Linq;

namespace LANNOTRO.BMS.Api.Helpers
{
    public static class DateHelper
    {
        public static DateTime NextDayOfWeek(DateTime from, DayOfWeek dayOfWeek)
        {
            int start = (int)from.DayOfWeek;
            int target = (int)dayOfWeek;
            // The same weekday moves a full week ahead: Monday to Monday gives 8 - 1 = 7 days.
            if (target <= start)
                target += 7;
            return from.AddDays(target - start);
        }
    }
}
