// Stand-in for the Infragistics Gantt duration and manual-value types: ProjectDuration,
// ManualProjectDuration, ManualDateTime and ProjectDurationConverter. Written from the calls in
// InfragisticsWPF4.v15.2, RenneBex.Modules.Activities and RenneBex.Services (new ProjectDuration(TimeSpan, format, bool), ProjectDuration.FromFormatUnits).
// A duration is working time: with the defaults a day is 480 minutes, a week 2400, a month 20 days.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Controls.Schedules
{
    public struct ProjectDuration : IEquatable<ProjectDuration>
    {
        /// <summary>No duration (zero, no format).</summary>
        public static readonly ProjectDuration Null = default(ProjectDuration);

        private readonly TimeSpan _duration;
        private readonly ProjectDurationFormat _format;
        private readonly bool _isEstimated;

        public ProjectDuration(TimeSpan duration, ProjectDurationFormat format, bool isEstimated)
        {
            _duration = duration;
            _format = format;
            _isEstimated = isEstimated;
        }

        public TimeSpan Duration { get { return _duration; } }

        public ProjectDurationFormat Format { get { return _format; } }

        public bool IsEstimated { get { return _isEstimated; } }

        public static ProjectDuration? Create(TimeSpan? duration, ProjectDurationFormat format, bool isEstimated)
        {
            return duration == null ? (ProjectDuration?)null : new ProjectDuration(duration.Value, format, isEstimated);
        }

        /// <summary>A duration of the given number of units of the format (hours unless said otherwise).</summary>
        public static ProjectDuration FromFormatUnits(double units, ProjectDurationFormat format = ProjectDurationFormat.Hours)
        {
            return new ProjectDuration(TimeSpan.FromMinutes(units * ProjectDurationConverter.MinutesPerUnit(format, 480, 2400, 20, format)), format, false);
        }

        public ProjectDuration UpdateDuration(TimeSpan duration)
        {
            return new ProjectDuration(duration, _format, _isEstimated);
        }

        public ProjectDuration UpdateValues(ProjectDurationFormat format, bool isEstimated)
        {
            return new ProjectDuration(_duration, format, isEstimated);
        }

        public bool Equals(ProjectDuration other)
        {
            return _duration == other._duration && _format == other._format && _isEstimated == other._isEstimated;
        }

        public override bool Equals(object obj)
        {
            return obj is ProjectDuration && Equals((ProjectDuration)obj);
        }

        public override int GetHashCode()
        {
            return _duration.GetHashCode() ^ (int)_format ^ (_isEstimated ? 0x100 : 0);
        }

        public static bool operator ==(ProjectDuration x, ProjectDuration y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(ProjectDuration x, ProjectDuration y)
        {
            return !x.Equals(y);
        }

        public override string ToString()
        {
            return ProjectDurationConverter.ToString(this, "G", CultureInfo.CurrentCulture, 480, 2400, 20, ProjectDurationFormat.Days);
        }
    }

    /// <summary>A manual duration: empty, a duration, or free text that is not one (e.g. "about a week").</summary>
    public struct ManualProjectDuration
    {
        private readonly ProjectDuration? _value;
        private readonly string _text;

        public ManualProjectDuration(string text)
        {
            ProjectDuration parsed;
            bool isDuration = ProjectDurationConverter.TryParse(text, CultureInfo.CurrentCulture, out parsed, 480, 2400, 20, ProjectDurationFormat.Days, false);
            _value = isDuration ? parsed : (ProjectDuration?)null;
            _text = isDuration || string.IsNullOrEmpty(text) ? null : text;
        }

        private ManualProjectDuration(ProjectDuration? value)
        {
            _value = value;
            _text = null;
        }

        public ProjectDuration? Value { get { return _value; } }

        public TimeSpan? Duration { get { return _value == null ? (TimeSpan?)null : _value.Value.Duration; } }

        public string Text { get { return _text ?? (_value == null ? null : _value.Value.ToString()); } }

        public ManualValueType Type
        {
            get { return _value != null ? ManualValueType.Value : _text != null ? ManualValueType.Text : ManualValueType.Null; }
        }

        public ManualProjectDuration UpdateDuration(TimeSpan duration)
        {
            return _value == null ? this : new ManualProjectDuration(_value.Value.UpdateDuration(duration));
        }

        public ManualProjectDuration UpdateValues(ProjectDurationFormat format, bool isEstimated)
        {
            return _value == null ? this : new ManualProjectDuration(_value.Value.UpdateValues(format, isEstimated));
        }

        public static explicit operator ManualProjectDuration(ProjectDuration? value)
        {
            return new ManualProjectDuration(value);
        }
    }

    /// <summary>A manual date: empty, a date, or free text that is not one (e.g. "after approval").</summary>
    public struct ManualDateTime
    {
        private readonly DateTime? _value;
        private readonly string _text;

        public ManualDateTime(string text)
        {
            DateTime parsed;
            bool isDate = DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed);
            _value = isDate ? parsed : (DateTime?)null;
            _text = isDate || string.IsNullOrEmpty(text) ? null : text;
        }

        private ManualDateTime(DateTime? value)
        {
            _value = value;
            _text = null;
        }

        public DateTime? Value { get { return _value; } }

        public string Text { get { return _text ?? (_value == null ? null : _value.Value.ToString(CultureInfo.CurrentCulture)); } }

        public ManualValueType Type
        {
            get { return _value != null ? ManualValueType.Value : _text != null ? ManualValueType.Text : ManualValueType.Null; }
        }

        public static explicit operator ManualDateTime(DateTime? value)
        {
            return new ManualDateTime(value);
        }
    }

    /// <summary>
    /// Reads and writes durations as text: a number, an optional unit (min, h, d, w, mo, %; an "e" in
    /// front makes it elapsed time) and an optional "?" for an estimate, e.g. "3d", "4.5h", "2ew?".
    /// A bare number is in the numericOnlyUnit.
    /// </summary>
    public class ProjectDurationConverter : TypeConverter
    {
        private static readonly ProjectDurationFormat[] UnitFormats =
        {
            ProjectDurationFormat.Minutes, ProjectDurationFormat.Hours, ProjectDurationFormat.Days,
            ProjectDurationFormat.Weeks, ProjectDurationFormat.Months, ProjectDurationFormat.Seconds, ProjectDurationFormat.Percent,
        };

        // The first name of each row is the one written out.
        private static readonly string[][] UnitNames =
        {
            new[] { "min", "m", "mins", "minute", "minutes" }, new[] { "h", "hr", "hrs", "hour", "hours" },
            new[] { "d", "day", "days" }, new[] { "w", "wk", "wks", "week", "weeks" },
            new[] { "mo", "mon", "month", "months" }, new[] { "s", "sec", "secs", "second", "seconds" }, new[] { "%" },
        };

        /// <summary>Minutes in one unit of the format; elapsed units count calendar time.</summary>
        internal static double MinutesPerUnit(ProjectDurationFormat format, int minutesPerDay, int minutesPerWeek, int daysPerMonth, ProjectDurationFormat numericOnlyUnit)
        {
            switch (format)
            {
                case ProjectDurationFormat.Seconds: case ProjectDurationFormat.ElapsedSeconds: return 1 / 60d;
                case ProjectDurationFormat.Minutes: case ProjectDurationFormat.ElapsedMinutes: return 1;
                case ProjectDurationFormat.Hours: case ProjectDurationFormat.ElapsedHours: return 60;
                case ProjectDurationFormat.Days: return minutesPerDay;
                case ProjectDurationFormat.ElapsedDays: return 1440;
                case ProjectDurationFormat.Weeks: return minutesPerWeek;
                case ProjectDurationFormat.ElapsedWeeks: return 10080;
                case ProjectDurationFormat.Months: return minutesPerDay * daysPerMonth;
                case ProjectDurationFormat.ElapsedMonths: return 43200;
                // A percent lag is kept as a tenth of a minute per percent (see ProjectTaskDependency.GetResolvedLag).
                case ProjectDurationFormat.Percent: case ProjectDurationFormat.ElapsedPercent: return 0.1;
                default: return numericOnlyUnit == ProjectDurationFormat.Null ? minutesPerDay : MinutesPerUnit(numericOnlyUnit, minutesPerDay, minutesPerWeek, daysPerMonth, ProjectDurationFormat.Null);
            }
        }

        public static bool TryParse(string text, CultureInfo culture, out ProjectDuration result, int minutesPerDay, int minutesPerWeek,
            int daysPerMonth, ProjectDurationFormat numericOnlyUnit, bool isEstimated)
        {
            result = ProjectDuration.Null;
            string s = (text ?? string.Empty).Trim();
            if (s.EndsWith("?"))
            {
                isEstimated = true;
                s = s.Substring(0, s.Length - 1).TrimEnd();
            }

            int end = 0;
            while (end < s.Length && (char.IsDigit(s[end]) || "+-.,".IndexOf(s[end]) >= 0 || char.IsWhiteSpace(s[end])))
                end++;

            decimal number;
            if (!decimal.TryParse(s.Substring(0, end).Trim(), NumberStyles.Number, culture ?? CultureInfo.CurrentCulture, out number))
                return false;

            string unit = s.Substring(end).Trim().ToLowerInvariant();
            ProjectDurationFormat format = numericOnlyUnit;
            if (unit.Length > 0)
            {
                bool elapsed = unit.Length > 1 && unit[0] == 'e';
                int row = Array.FindIndex(UnitNames, names => Array.IndexOf(names, elapsed ? unit.Substring(1) : unit) >= 0);
                if (row < 0)
                    return false;

                format = elapsed ? UnitFormats[row] + 1 : UnitFormats[row];
            }

            double minutes = (double)number * MinutesPerUnit(format, minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit);
            result = new ProjectDuration(TimeSpan.FromMinutes(minutes), format, isEstimated);
            return true;
        }

        public static string ToString(ProjectDuration duration, string format, IFormatProvider formatProvider, int minutesPerDay,
            int minutesPerWeek, int daysPerMonth, ProjectDurationFormat numericOnlyUnit)
        {
            ProjectDurationFormat unitFormat = duration.Format == ProjectDurationFormat.Null ? numericOnlyUnit : duration.Format;
            bool elapsed = unitFormat != ProjectDurationFormat.Null && ProjectUtilities.ToElapsed(unitFormat) == unitFormat;
            int row = Array.IndexOf(UnitFormats, elapsed ? unitFormat - 1 : unitFormat);
            double units = duration.Duration.TotalMinutes / MinutesPerUnit(unitFormat, minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit);

            return units.ToString("0.##", formatProvider) + (elapsed ? "e" : string.Empty)
                + (row < 0 ? string.Empty : UnitNames[row][0]) + (duration.IsEstimated ? "?" : string.Empty);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is ProjectDuration && destinationType == typeof(string))
                return ToString((ProjectDuration)value, "G", culture, 480, 2400, 20, ProjectDurationFormat.Days);

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
