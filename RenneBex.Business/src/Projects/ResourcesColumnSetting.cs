/*
 * Names resource columns as string constants whose values repeat their identifiers exactly, from
 * RESOURCE_CODE through RESOURCE_START. Because they are const, the values are copied into callers
 * when those are built, so an edit here reaches other assemblies only after they are rebuilt.
 */
namespace RenneBex.Business.Projects
{
    public class ResourcesColumnSetting
    {
        public const string RESOURCE_CODE = "RESOURCE_CODE";
        public const string RESOURCE_NAME = "RESOURCE_NAME";
        public const string EMPLOYEE_CODE = "EMPLOYEE_CODE";
        public const string TITLE = "TITLE";
        public const string EMAIL_ADDRESS = "EMAIL_ADDRESS";
        public const string OFFICE_PHONE = "OFFICE_PHONE";
        public const string PARENT_RESOURCE_ID = "PARENT_RESOURCE_ID";
        public const string RESOURCE_TYPE = "RESOURCE_TYPE";
        public const string UNIT_OF_MEASURE = "UNIT_OF_MEASURE";
        public const string PRIMARY_ROLE = "PRIMARY_ROLE";
        public const string CALENDAR = "CALENDAR";
        public const string CURRENCY = "CURRENCY";
        public const string COST_UNIT_OF_RESOURCE = "COST_UNIT_OF_RESOURCE";
        public const string STANDARD_RATE = "STANDARD_RATE";
        public const string OVERTIME_FACTOR = "OVERTIME_FACTOR";
        public const string DEFAULT_UNITS = "DEFAULT_UNITS";
        public const string MAX_UNITS = "MAX_UNITS";
        public const string RESOURCE_START = "RESOURCE_START";
    }
}
