/*
 * Builds one shared lookup from upper-case resource column keys to ColumnSetting entries. Each
 * entry has a localized display name from ResourceStrings and a DataType. Every entry's DataType
 * is String, even for values such as STANDARD_RATE, MAX_UNITS and RESOURCE_START. The keys are the
 * same 18 keys used in ResourcesHeaderMapping.columnHeaderLookup.
 */
using RenneBex.Modules.Activities.Resources;
using System;
using System.Collections.Generic;

namespace RenneBex.Modules.Activities {
    public class ResourceColumnParameters {
        /// <summary>
        /// The ResourceStrings properties are read only once, when the class is first initialized.
        /// A duplicate key in this initializer throws during that initialization, so each new key
        /// must be unique. Reading an absent key with the indexer throws KeyNotFoundException;
        /// TryGetValue avoids that. The field is static and not readonly, so any code can add,
        /// remove or replace entries, and every user in the process sees the change.
        /// </summary>
        public static Dictionary<string, ColumnSetting> columnSettingLookup = new Dictionary<string, ColumnSetting>() {
            { "RESOURCE_CODE", new ColumnSetting(){Name = ResourceStrings.Res_Resource_Code,DataType = typeof(String)}},
            { "RESOURCE_NAME", new ColumnSetting(){Name = ResourceStrings.Res_Resource_Name,DataType = typeof(String)}},
            { "EMPLOYEE_CODE", new ColumnSetting(){Name = ResourceStrings.Res_Employee_Code,DataType = typeof(String)}},
            { "TITLE", new ColumnSetting(){Name = ResourceStrings.Res_Title,DataType = typeof(String)}},
            { "EMAIL_ADDRESS", new ColumnSetting(){Name = ResourceStrings.Res_Email_Address,DataType = typeof(String)}},
            { "OFFICE_PHONE", new ColumnSetting(){Name = ResourceStrings.Res_Office_Phone,DataType = typeof(String)}},
            { "PARENT_RESOURCE_ID", new ColumnSetting(){Name = ResourceStrings.Res_Parent_Resource_Id,DataType = typeof(String)}},
            { "RESOURCE_TYPE", new ColumnSetting(){Name = ResourceStrings.Res_Resource_Type,DataType = typeof(String)}},
            { "UNIT_OF_MEASURE", new ColumnSetting(){Name = ResourceStrings.Res_Unit_Of_Measure,DataType = typeof(String)}},
            { "PRIMARY_ROLE", new ColumnSetting(){Name = ResourceStrings.Res_Primary_Role,DataType = typeof(String)}},
            { "CALENDAR", new ColumnSetting(){Name = ResourceStrings.Res_Calendar,DataType = typeof(String)}},
            { "CURRENCY", new ColumnSetting(){Name = ResourceStrings.Res_Currency,DataType = typeof(String)}},
            { "COST_UNIT_OF_RESOURCE", new ColumnSetting(){Name = ResourceStrings.Res_Cost_Unit_Of_Resource,DataType = typeof(String)}},
            { "STANDARD_RATE", new ColumnSetting(){Name = ResourceStrings.Res_Standard_Rate,DataType = typeof(String)}},
            { "OVERTIME_FACTOR", new ColumnSetting(){Name = ResourceStrings.Res_OverTime_Factor,DataType = typeof(String)}},
            { "DEFAULT_UNITS", new ColumnSetting(){Name = ResourceStrings.Res_Default_Units,DataType = typeof(String)}},
            { "MAX_UNITS", new ColumnSetting(){Name = ResourceStrings.Res_Max_Units,DataType = typeof(String)}},
            { "RESOURCE_START", new ColumnSetting(){Name = ResourceStrings.Res_Resource_Start,DataType = typeof(String)}}
        };
    }
}
