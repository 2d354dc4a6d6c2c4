using System;


namespace dalraRa.Common
{
    /// <summary>
    /// A weekday with a display label for lists; ToString returns the label.
    /// </summary>
    public class DayOfWeekItem
    {
        /// <summary>
        /// Display string of this item.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Value of this item.
        /// </summary>
        public DayOfWeek DayOfWeek { get; set; }

        public DayOfWeekItem(string title, DayOfWeek dayOfWeek)
        {
            Title = title;
            DayOfWeek = dayOfWeek;
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
