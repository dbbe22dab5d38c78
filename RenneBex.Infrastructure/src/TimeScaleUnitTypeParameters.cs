/*
 * Dictionary keys and values for time scale settings: which view a setting belongs to (project or
 * activity), the unit type parameter, the display format and date formats, with separate date
 * format keys per view.
 */
namespace RenneBex.Infrastructure
{
    public class TimeScaleUnitTypeParameters
    {
        #region keys

        public const string TimeScaleUnitViewType = "TimeScaleUnitViewType";
        public const string ProjectView = "ProjectView";
        public const string ActivityView = "ActivityView";
        public const string UnitTypeViewParameterkey = "UnitTypeViewParameterkey";
        public const string TimeScaleDisplayFormatKey = "TimeScaleDisplayFormatKey";
        public const string DateFormatKey = "DateFormatKey";

        public const string ProjectDateFromatKey = "ProjectDateFromatKey";
        public const string ActivityDateFromatKey = "ActivityDateFromatKey";

        #endregion keys
    }
}
