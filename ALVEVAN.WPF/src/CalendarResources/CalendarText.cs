/*
 * Texts of the calendar that CtrlVisitorInfo shows beside a visitor.
 */
namespace CalendarResources
{
    public static class CalendarText
    {
        public static readonly string[] MonthNames =
        {
            "一月", "二月", "三月", "四月", "五月", "六月",
            "七月", "八月", "九月", "十月", "十一月", "十二月"
        };
    }
}
