using System;
using System.Collections.Generic;
using System.Linq;


namespace dalraRa.Common
{
    /// <summary>
    /// Describes data model for specifying a day of week and time of day,
    /// wrapped in an easy way to save to/load from ArcGIS property set or a dictionary.
    /// </summary>
    public class TimeOfDayOptions
    {
        /// <summary>
        /// Get ArcGIS network analyst property name for this value.
        /// </summary>
        public const string c_UseTimeOfDayPropertyName = "UseTimeOfDay";

        /// <summary>
        /// Get ArcGIS network analyst property name for this value.
        /// </summary>
        public const string c_TimeOfDayPropertyName = "TimeOfDay";

        /// <summary>
        /// Specifies whether we should use time-of-day part of the day and time.
        /// </summary>
        public bool UseTimeOfDay { get; set; }

        /// <summary>
        /// Indicates whether we should use whole date for the trave,
        /// otherwise only the day of week.
        /// </summary>
        public bool UseSpecificDate { get; private set; }

        /// <summary>
        /// Specific date of the travel middle point (used when <see cref="UseSpecificDate"/> is true)
        /// </summary>
        public DateTime SpecificDate { get; private set; }

        /// <summary>
        /// Specific day of the week of the middle point travel (used when <see cref="UseSpecificDate"/> is false)
        /// </summary>
        public DayOfWeek SpecificDayOfWeek { get; private set; }

        /// <summary>
        /// Specific time of day (used when <see cref="UseTimeOfDay"/> is true)
        /// </summary>
        public DateTime TimeOfDay { get; private set; }

        /// <summary>
        /// Default is captured once, when the type is first used, so Today and Now stay fixed for
        /// the life of the process unless Default is reassigned.
        /// </summary>
        static TimeOfDayOptions()
        {
            NamesOfPropeties = new[] { c_UseTimeOfDayPropertyName, c_TimeOfDayPropertyName };
            // Default turns off both time of day and the specific date, using today's weekday and
            // the current time.
            Default = new TimeOfDayOptions(false, false, DateTime.Today.DayOfWeek, DateTime.Today, DateTime.Now);
            DayOfWeekItems = new[] {
                new DayOfWeekItem(RMW.GetStr("IDS_TODAY", typeof(TimeOfDayOptions)), DateTime.Today.DayOfWeek),
                new DayOfWeekItem(RMW.GetStr("IDS_SUNDAY", typeof(TimeOfDayOptions)), DayOfWeek.Sunday),
                new DayOfWeekItem(RMW.GetStr("IDS_MONDAY", typeof(TimeOfDayOptions)), DayOfWeek.Monday),
                new DayOfWeekItem(RMW.GetStr("IDS_TUESDAY", typeof(TimeOfDayOptions)), DayOfWeek.Tuesday),
                new DayOfWeekItem(RMW.GetStr("IDS_WEDNESDAY", typeof(TimeOfDayOptions)), DayOfWeek.Wednesday),
                new DayOfWeekItem(RMW.GetStr("IDS_THURSDAY", typeof(TimeOfDayOptions)), DayOfWeek.Thursday),
                new DayOfWeekItem(RMW.GetStr("IDS_FRIDAY", typeof(TimeOfDayOptions)), DayOfWeek.Friday),
                new DayOfWeekItem(RMW.GetStr("IDS_SATURDAY", typeof(TimeOfDayOptions)), DayOfWeek.Saturday)
            };
        }

        public TimeOfDayOptions(
            bool useTimeOfDay,
            bool useSpecificDate,
            DayOfWeek dayOfWeek,
            DateTime specificDate,
            DateTime timeOfDay
        )
        {
            UseTimeOfDay = useTimeOfDay;
            UseSpecificDate = useSpecificDate;
            SpecificDayOfWeek = dayOfWeek;
            SpecificDate = specificDate;
            TimeOfDay = timeOfDay;
        }

        /// <summary>
        /// Copies Default, so a parse that fills only some fields keeps the default values for the
        /// rest.
        /// </summary>
        private TimeOfDayOptions()
        {
            Init(Default);
        }

        private void Init(TimeOfDayOptions other)
        {
            UseTimeOfDay = other.UseTimeOfDay;
            UseSpecificDate = other.UseSpecificDate;
            SpecificDayOfWeek = other.SpecificDayOfWeek;
            SpecificDate = other.SpecificDate;
            TimeOfDay = other.TimeOfDay;
        }

        /// <summary>
        /// DateTime with day of week and time-of-day according to whether
        /// <see cref="UseSpecificDate"/> is true (then <see cref="SpecificDate"/> is used)
        /// or false (then <see cref="SpecificDayOfWeek"/> of a fixed reference week is used).
        /// </summary>
        public DateTime DateAndTime
        {
            get
            {
                DateTime day;
                if (UseSpecificDate)
                {
                    // Keeps the calendar date and swaps in the clock time, e.g. 2024-03-05 17:20
                    // with a time of 08:30 gives 2024-03-05 08:30.
                    return SpecificDate.Subtract(SpecificDate.TimeOfDay).Add(TimeOfDay.TimeOfDay);
                }
                else
                {
                    // The fixed week starts on Monday 1 January 1990, so each weekday maps to one
                    // date from the 1st to the 7th; Sunday is the 7th and also catches values
                    // outside the enum.
                    switch (SpecificDayOfWeek)
                    {
                        case DayOfWeek.Monday: day = new DateTime(1990, 1, 1); break;
                        case DayOfWeek.Tuesday: day = new DateTime(1990, 1, 2); break;
                        case DayOfWeek.Wednesday: day = new DateTime(1990, 1, 3); break;
                        case DayOfWeek.Thursday: day = new DateTime(1990, 1, 4); break;
                        case DayOfWeek.Friday: day = new DateTime(1990, 1, 5); break;
                        case DayOfWeek.Saturday: day = new DateTime(1990, 1, 6); break;
                        case DayOfWeek.Sunday:
                        default: day = new DateTime(1990, 1, 7); break;
                    }

                    return day.Add(TimeOfDay.TimeOfDay);
                }
            }
        }

        /// <summary>
        /// Default setting (current time, current time-of-day)
        /// </summary>
        public static TimeOfDayOptions Default { get; set; }

        /// <summary>
        /// Tries to find the date of the given day of week,
        /// starting from given date and skipping no more than 6 days (one week)
        /// further in the future.
        /// In contrast to other routines, this one always moves forward in time.
        /// </summary>
        /// <param name="from">Starting date</param>
        /// <param name="dayOfWeek">Desired day of week</param>
        /// <returns>The found date or the original one if either not found or already on this day of week</returns>
        public static DateTime FindNearestDayOfWeek(DateTime from, DayOfWeek dayOfWeek)
        {
            // Offset 0 is tried first, so a date already on that weekday comes back unchanged;
            // seven offsets cover every weekday, so the final return is reached only when none
            // matches.
            for (int i = 0; i < 7; i++)
            {
                DateTime d = from.AddDays(i);
                if (d.DayOfWeek == dayOfWeek)
                {
                    return d;
                }
            }

            return from;
        }

        /// <summary>
        /// Write known values to the given dictionary of name/value associations.
        /// </summary>
        public void WriteToProperties(IDictionary<string, object> properties)
        {
            try
            {
                SetProperty(properties, c_UseTimeOfDayPropertyName, UseTimeOfDay.ToString());
                string dateShort = SpecificDate.ToShortDateString();
                string dayOfWeekName = Enum.GetName(typeof(DayOfWeek), SpecificDayOfWeek);
                string timeOfDayShort = TimeOfDay.ToShortTimeString();
                SetProperty(properties, c_TimeOfDayPropertyName, (UseSpecificDate ? dateShort : dayOfWeekName) + " " + timeOfDayShort);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Write known values to the given propety set.
        /// </summary>
        public void WriteToProperties(ESRI.ArcGIS.esriSystem.IPropertySet properties)
        {
            // Properties builds a new dictionary on each read, so this writes a copy.
            foreach (KeyValuePair<string, object> entry in Properties)
            {
                properties.SetProperty(entry.Key, entry.Value);
            }
        }

        /// <summary>
        /// Write new values from the given dictionary of name/value associations.
        /// </summary>
        public IDictionary<string, object> Properties
        {
            get
            {
                Dictionary<string, object> props = new Dictionary<string, object>();
                WriteToProperties(props);
                return props;
            }
            // Setting merges into this instance rather than replacing it; keys not found leave the
            // current values.
            set { InitFromProperties(value); }
        }

        /// <summary>
        /// Initialize known consecutive known property names from
        /// the given dictionary of name/value associations.
        /// </summary>
        public void InitFromProperties(IDictionary<string, object> properties)
        {
            try
            {
                if (properties == null)
                {
                    return;
                }

                object value;
                if (properties.TryGetValue(c_UseTimeOfDayPropertyName, out value) && value is string && !string.IsNullOrEmpty((string)value))
                {
                    bool tmp;
                    bool.TryParse(((string)value).Trim(), out tmp);
                    UseTimeOfDay = tmp;
                }

                object value2;
                TimeOfDayOptions time;
                if (properties.TryGetValue(c_TimeOfDayPropertyName, out value2) && value2 is string && !string.IsNullOrEmpty((string)value2) && TryParseDateTimePropertyValue((string)value2, out time))
                {
                    // The parsed instance would carry Default's flag, so the flag read just above
                    // is copied in before Init overwrites every field.
                    time.UseTimeOfDay = UseTimeOfDay;
                    Init(time);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Try to parse a string with date and time specification to an instance.
        /// </summary>
        /// <param name="dateTimePropertyValue">Either a full date (date and time) or a day of week.</param>
        /// <param name="timeOfDayOptions">The result</param>
        /// <returns>True if it succeeded; false otherwise.</returns>
        public static bool TryParseDateTimePropertyValue(string dateTimePropertyValue, out TimeOfDayOptions timeOfDayOptions)
        {
            timeOfDayOptions = new TimeOfDayOptions();
            try
            {
                if (string.IsNullOrEmpty(dateTimePropertyValue))
                {
                    return false;
                }

                string trimmed = dateTimePropertyValue.Trim();

                // day of week is first value
                string[] parts = trimmed.Split(new[] { " ", "\t" }, 2, StringSplitOptions.RemoveEmptyEntries);
                // Weekday names match only the exact English enum names; anything else is read as
                // a full date.
                if (parts.Length >= 2 && Enum.GetNames(typeof(DayOfWeek)).Contains(parts[0].Trim()))
                {
                    timeOfDayOptions.SpecificDayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), parts[0].Trim());
                    timeOfDayOptions.UseSpecificDate = false;
                    DateTime time;
                    if (DateTime.TryParse(parts[1], out time))
                    {
                        timeOfDayOptions.TimeOfDay = time;
                    }
                }
                else
                {
                    // not a day of week; try to parse date value:
                    timeOfDayOptions.UseSpecificDate = true;
                    timeOfDayOptions.SpecificDate = Convert.ToDateTime(trimmed);
                    // The whole date string also supplies the time of day.
                    timeOfDayOptions.TimeOfDay = timeOfDayOptions.SpecificDate;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Create a new instance initialized from known properties of the input dictionary.
        /// </summary>
        public static TimeOfDayOptions FromProperties(IDictionary<string, object> properties)
        {
            TimeOfDayOptions retVal = new TimeOfDayOptions();
            retVal.InitFromProperties(properties);
            return retVal;
        }

        /// <summary>
        /// Create a new instance initialized from known properties of the input property set.
        /// </summary>
        public static TimeOfDayOptions FromProperties(ESRI.ArcGIS.esriSystem.IPropertySet properies)
        {
            // Both arrays come back in the same order, so index i pairs each name with its value;
            // a name seen twice keeps the later value.
            object names, values;
            properies.GetAllProperties(out names, out values);
            string[] namesArr = (string[])names;
            object[] valuesAr = (object[])values;
            Dictionary<string, object> dic = new Dictionary<string, object>();
            for (int i = 0; i < namesArr.Length; i++)
            {
                dic[namesArr[i]] = valuesAr[i];
            }
            return FromProperties(dic);
        }

        /// <summary>
        /// List of valid property names.
        /// </summary>
        public static IEnumerable<string> NamesOfPropeties { get; private set; }

        /// <summary>
        /// Sets a new value to the existing property or adds a new one with the given value.
        /// </summary>
        public static void SetProperty(IDictionary<string, object> properties, string propertyName, object value)
        {
            // A null dictionary is ignored without error.
            if (properties == null)
            {
                return;
            }

            if (!properties.ContainsKey(propertyName))
            {
                properties.Add(propertyName, value);
            }
            else
            {
                properties[propertyName] = value;
            }
        }

        /// <summary>
        /// List of days of week, possibly with a custom label.
        /// </summary>
        public static DayOfWeekItem[] DayOfWeekItems { get; private set; }
    }
}
