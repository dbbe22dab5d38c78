/*
 * Maps the same upper-case resource column keys to fixed, non-localized header names, next to the
 * localized names in ResourceColumnParameters. Each key has one header string, such as
 * "RESOURCE_CODE" to "Resource_Code".
 */
using System.Collections.Generic;

namespace RenneBex.Modules.Activities
{
    public class ResourcesHeaderMapping
    {
        /// <summary>
        /// A header is not always the key in mixed case: OVERTIME_FACTOR maps to "OverTime_Factor"
        /// with a capital T. Keep the keys in step with ResourceColumnParameters.
        /// </summary>
        public static Dictionary<string, string> columnHeaderLookup = new Dictionary<string, string>() {
            { "RESOURCE_CODE", "Resource_Code" },
            { "RESOURCE_NAME", "Resource_Name" },
            { "TITLE", "Title" },
            { "EMPLOYEE_CODE", "Employee_Code" },
            { "EMAIL_ADDRESS", "Email_Address" },
            { "OFFICE_PHONE", "Office_Phone" },
            { "PARENT_RESOURCE_ID", "Parent_Resource_Id" },
            { "RESOURCE_TYPE", "Resource_Type" },
            { "UNIT_OF_MEASURE", "Unit_Of_Measure" },
            { "PRIMARY_ROLE", "Primary_Role" },
            { "CALENDAR", "Calendar" },
            { "CURRENCY", "Currency" },
            { "COST_UNIT_OF_RESOURCE", "Cost_Unit_Of_Resource" },
            { "STANDARD_RATE", "Standard_Rate" },
            { "OVERTIME_FACTOR", "OverTime_Factor" },
            { "DEFAULT_UNITS", "Default_Units" },
            { "MAX_UNITS", "Max_Units" },
            { "RESOURCE_START", "Resource_Start" }
        };
    }
}
