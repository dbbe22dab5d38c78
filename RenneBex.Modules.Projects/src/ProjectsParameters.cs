/*
 * Collects named string constants and lookup tables for the projects module. ProjectsParameters
 * holds string keys, and ActiveButtonParameters holds tool and group identifiers. Because these
 * are const, their values are copied into every assembly that uses them, so changing one means
 * rebuilding those assemblies. ProjectGanttColumnParameters and ProjectGanttHeaderMapping are
 * keyed by the same 36 upper-case column codes. The first gives each code a display name and a
 * data type, and the second gives it a separate identifier string. Both tables are built once, at
 * type initialization, and shared through public static fields.
 */
using System;
using System.Collections.Generic;

namespace RenneBex.Modules.Projects
{   
    /// <summary>
    /// The value of each constant is what other code compares or stores, not its member name. For
    /// example, ViewParameterkey has the value "NewFolderNavigationItems", so a search for the name
    /// will not find places that use the literal.
    /// </summary>
    public class ProjectsParameters
    {
        /// <summary>
        /// Same text as the value ProjectGanttHeaderMapping gives to PROJECT_NAME.
        /// </summary>
        public const string TaskName = "TaskName";
        public const string TaskCollection = "TaskCollection";

        /// <summary>
        /// Both layout values are lower case, unlike most other constants here.
        /// </summary>
        public const string NestedFieldLayout = "nested";
        public const string MasterFieldLayout = "master";
        public const string ProjectsModeKey = "ProjectsMode";

        public const string Columns = "Columns";
        public const string Export = "Export";   
        public const string Activity = "Activity";

        public const string Filter = "Filter";
        public const string ProjectsId = "ProjectsId";
        /// <summary>
        /// The value does not repeat the member name; the rename key below follows the same
        /// pattern.
        /// </summary>
        public const string ViewParameterkey = "NewFolderNavigationItems";
        public const string ViewRenameParameterkey = "RenameFolderNavigationItems";

        public const string Load = "Load";
        public const string LoadEnterprise = "LoadEnterprise";
        public const string SyncEnterprise = "SyncEnterprise";
        public const string LoadToPortfolio = "LoadToPortfolio";
        /// <summary>
        /// The member is named DownloadUrl, but its value is "DownloadProjectFromUrl".
        /// </summary>
        public const string DownloadUrl= "DownloadProjectFromUrl";
        public const string Open = "Open";
        /// <summary>
        /// Name and value share the spelling "Portforlio". Changing the value changes the key that
        /// other code must match, so it has to be changed wherever that string is compared.
        /// </summary>
        public const string CreatePortforlio = "CreatePortforlio";     
        public const string Close = "Close";
        public const string Rename = "Rename";
        public const string Delete = "Delete";
        /// <summary>
        /// Same spelling as CreatePortforlio; the same care applies.
        /// </summary>
        public const string PrintPortforlio = "PrintPortforlio";
        public const string PrintPreview = "PrintPreview";

        public const string PageSetup = "PageSetup";
        public const string ExportToExcelPortfolio = "ExportToExcelPortfolio";

        public const string ParentNavigationItem = "ParentNavigationItem";
        public const string GanttChartColumnSetting = "GanttChartColumnSetting";      
        public const string TimescaleUnit = "TimescaleUnit";
        public const string LayoutSaveAs = "LayoutSaveAs";
        public const string ExportLayout = "ExportLayout";
        public const string ImportLayout = "ImportLayout";
        public const string AddToPortfolio = "AddToPortfolio";
        public const string ImportExcelProject = "ImportExcelProject";
        public const string DownloadExcelTemplate = "DownloadExcelTemplate";
    }
    /// <summary>
    /// Tool and group identifiers. The three group identifiers end in "RibbonGroup", and every
    /// other value ends in "ButtonTool".
    /// </summary>
    public class ActiveButtonParameters
    {
        /// <summary>
        /// Spelled "Portfolio" here, unlike ProjectsParameters.CreatePortforlio, so the two strings
        /// are not interchangeable.
        /// </summary>
        public const string CreatePortfolioButtonId = "CreatePortfolioButtonTool";
        public const string OpenButtonId = "OpenButtonTool";
        public const string CloseButtonId = "CloseButtonTool";
        public const string RenameButtonId = "RenameButtonTool";
        public const string DeleteButtonId = "DeleteButtonTool";
        /// <summary>
        /// Both the member name and its value start with a lower-case letter.
        /// </summary>
        public const string loadButtonId = "loadButtonTool";
        public const string PrintPortfolioButtonId = "PrintPortfolioButtonTool";
        /// <summary>
        /// Some members here are named after their full value rather than with an Id suffix; the
        /// value is the same kind of identifier either way.
        /// </summary>
        public const string PrintPreviewButtonTool = "PrintPreviewButtonTool";
        public const string ExportToExcelButtonId = "ExportToExcelButtonTool";
        /// <summary>
        /// The value says "DataGridColumn" where the member name says "ColumnSetting"; the value is
        /// what gets matched.
        /// </summary>
        public const string GanttChartDataGridColumnSettingId = "GanttChartDataGridColumnButtonTool";
        public const string TimescaleUnitsButtonTool = "TimescaleUnitsButtonTool";
        public const string PageSetupButtonTool = "PageSetupButtonTool";
        public const string LayoutSettingButtonToolId = "LayoutSettingButtonTool";
        public const string ExportLayoutButtonTool = "ExportLayoutButtonTool";
        public const string ImportLayoutButtonTool = "ImportLayoutButtonTool";
        public const string ProjectExportImportRibbonGroup = "ProjectExportImportRibbonGroup";
        public const string ProjectPrintRibbonGroup = "ProjectPrintRibbonGroup";
        public const string ImportExcelButtonId = "ImportExcelButtonTool";
        public const string DownloadExcelTemplateButtonId = "DownloadExcelTemplateButtonTool";
        public const string ImportExcelProjectRibbonGroup = "ImportExcelProjectRibbonGroup";
    }
    /// <summary>
    /// Maps each column code to a display name and a data type. For example, "PLANNED_START_DATE"
    /// yields the ProjectGantt_PlannedStartDate_Text string with DataType DateTime, and
    /// ProjectGanttHeaderMapping gives "ActivityStartDate" for the same code. DataType is set per
    /// entry and cannot be inferred from the code. BUDGET_LABOR_COST is decimal while
    /// ACTUAL_LABOR_COST is double, and PARENT_WBS and DEFAULT_CALENDER are int. The key set
    /// matches ProjectGanttHeaderMapping entry for entry, so a code added to or removed from one
    /// table must be mirrored in the other for lookups across both to succeed.
    /// </summary>
    public class ProjectGanttColumnParameters
    {
        /// <summary>
        /// Built once, when the type is first used. Each Name is read from
        /// Resources.ResourceStrings at that moment and keeps that text afterwards. A repeated key
        /// in this initializer would make Add throw and the type fail to initialize. Keys use the
        /// default case-sensitive comparer and are spelled exactly as written, including
        /// "CALENDER". The indexer throws KeyNotFoundException for an unknown code, while
        /// TryGetValue returns false. Being public and not readonly, the field can be replaced or
        /// edited by any code, and all readers share the one instance.
        /// </summary>
        public static Dictionary<string, ProjectColumnSetting> columnSettingLookup = new Dictionary<string, ProjectColumnSetting>
        {
            {
                "PROJECT_ID", new ProjectColumnSetting()
                {
                     Name=Resources.ResourceStrings.ProjectGantt_ProjectID_Text,
                     DataType = typeof(string)
                }
            },
            {
                "PROJECT_NAME", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ProjectName_Text,
                    DataType = typeof(string)
                }
            },
            {
                "PLANNED_START_DATE", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_PlannedStartDate_Text,
                    DataType = typeof(DateTime)
                }
            },
            {
                "SCHEDULED_FINISH_DATE", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ScheduledFinishDate_Text,DataType = typeof(DateTime)
                }
            },
            {
                "ACTUAL_START", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ActualStart_Text, DataType = typeof(DateTime)
                }
            },
            {
                "ACTUAL_FINISH", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ActualFinish_Text,DataType = typeof(DateTime)
                }
            },
            {
                "MUST_FINISH_BY", new ProjectColumnSetting()
                {
                    Name= Resources.ResourceStrings.ProjectGantt_MustFinishBy_Text, DataType = typeof(DateTime)
                }
            },
            {
                "AT_COMPLETION_DURATION", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_AtCompletionDuration_Text, DataType = typeof(double)
                }
            },
             {
                "REMAINING_DURATION", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_RemainingDuration_Text, DataType = typeof(double)
                }
            },
             {
                "ACTUAL_DURATION", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ActualDuration_Text, DataType = typeof(double)
                }
            },
             {
                "ADDED_BY", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_AddedBy_Text, DataType = typeof(string)
                }
            },
            {
                "DATE_ADDED", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_DateAdded_Text, DataType = typeof(DateTime)
                }
            }
             ,
            {
                "LAST_UPDATED", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_LastUpdated_Text, DataType = typeof(DateTime)
                }
            },
            {
                "DATA_DATE", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_DataDate_Text, DataType = typeof(DateTime)
                }
            },
            {
                "ORIGINAL_BUDGET", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_OriginalBudget_Text, DataType = typeof(decimal)
                }
            },
            {
                "PARENT_WBS", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ParentWBS_Text, DataType = typeof(int)
                }
            },
            {
                "BASELINE_START_DATE", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_BaselineStartDate_Text, DataType = typeof(DateTime)
                }
            },
            {
                "BASELINE_FINISH_DATE", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_BaselineFinishDate_Text, DataType = typeof(DateTime)
                }
            },
            {
                "BASELINE_DURATION", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_BaselineDuration_Text, DataType = typeof(double)
                }
            },
            {
                "TOTAL_FLOAT", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_TotalFloat_Text, DataType = typeof(decimal)
                }
            },
             {
                "BUDGET_LABOR_COST", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_BudgetLaborCost_Text, DataType = typeof(decimal)
                }
            },
             {
                "ACTUAL_LABOR_COST", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ActualLaborCost_Text, DataType = typeof(double)
                }
            },
             {
                "BUDGET_LABOR_UNIT", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_BudgetLaborUnit_Text, DataType = typeof(double)
                }
            },
             {
                "ACTUAL_LABOR_UNIT", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ActualLaborUnit_Text, DataType = typeof(double)
                }
            },
             {
                "BUDGET_MATERIAL_COST", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_BudgetMaterialCost_Text, DataType = typeof(decimal)
                }
            },
             {
                "ACTUAL_MATERIAL_COST", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ActualMaterialCost_Text, DataType = typeof(double)
                }
            },
             {
                "BUDGET_NON_LABOUR_COST", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_BudgetNonLabourCost_Text, DataType = typeof(decimal)
                }
            },
             {
                "ACTUAL_NON_LABOUR_COST", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ActualNonLabourCost_Text, DataType = typeof(double)
                }
            },
             {
                "BUDGET_NON_LABOUR_UNIT", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_BudgetNonLabourUnit_Text, DataType = typeof(double)
                }
            },
             {
                "ACTUAL_NON_LABOUR_UNIT", new ProjectColumnSetting()
                {
                    Name = Resources.ResourceStrings.ProjectGantt_ActualNonLabourUnit_Text, DataType = typeof(double)
                }
            },
             {
                "BUDGET_EXPENSE_COST", new ProjectColumnSetting()
                {
                    Name = Resources.ResourceStrings.ProjectGantt_BudgetExpenseCost_Text, DataType = typeof(decimal)
                }
            },
             {
                "ACTUAL_EXPENSE_COST", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ActualExpenseCost_Text, DataType = typeof(double)
                }
            },
              {
                "PROJECT_TYPE", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_ProjectType_Text, DataType = typeof(string)
                }
            },
            {
                "LOCATION", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_Location_Text, DataType = typeof(string)
                }
            },
            {
                "DEFAULT_CALENDER", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_DefaultCalendar_Text, DataType = typeof(int)
                }
            },
            {
                "CALENDER_NAME", new ProjectColumnSetting()
                {
                    Name=Resources.ResourceStrings.ProjectGantt_Calendar_Name_Text, DataType = typeof(string)
                }
            }
        };
    }
    /// <summary>
    /// Maps each column code to a second identifier string, with keys identical to
    /// ProjectGanttColumnParameters. Values do not always follow the words of the code.
    /// BUDGET_LABOR_COST maps to "BudgetWorkCost", BUDGET_NON_LABOUR_COST to "BudgetEquipmentCost",
    /// CALENDER_NAME to "ActivityCalendar" and PROJECT_NAME to "TaskName". The mapping therefore
    /// has to be read from this table and cannot be built from the key.
    /// </summary>
    public class ProjectGanttHeaderMapping
    {
        /// <summary>
        /// Like the column table, this public static field is filled once at type initialization,
        /// and a duplicate key throws there. Values are used exactly as written, for example
        /// "ActualmaterialCost" with a lower-case m.
        /// </summary>
        public static Dictionary<string, string> columnHeaderLookup = new Dictionary<string, string>
        {
            {
                "PROJECT_ID", "ProjectID"
            },
            {
                "PROJECT_NAME", "TaskName"
            },
            {
                "PLANNED_START_DATE", "ActivityStartDate"
            },
            {
                "SCHEDULED_FINISH_DATE", "ActivityFinishDate"
            },
            {
                "ACTUAL_START", "ActualStartModified"
            },
            {
                "ACTUAL_FINISH", "ActualFinishModified"
            },
            {
                "MUST_FINISH_BY", "MustFinishBy"
            },
           {
                "AT_COMPLETION_DURATION", "ProjDuration"
            },
             {
                "REMAINING_DURATION", "RemainingDuration"
            },
              {
                "ACTUAL_DURATION", "ActualDuration"
            },
             {
                "ADDED_BY", "AddedBy"
            },
            {
                "DATE_ADDED", "DateAdded"
            },
              {
                "LAST_UPDATED", "ProjectLastUpdated"
            },
              {
                "DATA_DATE", "DataDate"
            },
               {
                "ORIGINAL_BUDGET", "OriginalBudget"
            },
               {
                "PARENT_WBS", "ParentWBS"
            },
               {
                "BASELINE_START_DATE", "BaselineStartDate"
            },
               {
                "BASELINE_FINISH_DATE", "BaselineFinishDate"
            },
               {
                "BASELINE_DURATION", "BaselineDuration"
            },
               {
                "TOTAL_FLOAT", "TotalFloat"
            },
             {
                "BUDGET_LABOR_COST", "BudgetWorkCost"
            },
              {
                "ACTUAL_LABOR_COST", "ActualLaborCost"
            },
             {
                "BUDGET_LABOR_UNIT", "BudgetLaborUnit"
            },
             {
                "ACTUAL_LABOR_UNIT", "ActualLaborUnit"
            },
             {
                "BUDGET_MATERIAL_COST", "BudgetMaterialCost"
            },
              {
                "ACTUAL_MATERIAL_COST", "ActualmaterialCost"
            },
             {
                "BUDGET_NON_LABOUR_COST", "BudgetEquipmentCost"
            },
              {
                "ACTUAL_NON_LABOUR_COST", "ActualNonLabourCost"
            },
             {
                "BUDGET_NON_LABOUR_UNIT", "BudgetNonlaborUnit"
            },
              {
                "ACTUAL_NON_LABOUR_UNIT", "ActualNonLabourUnit"
            },
            {
                "BUDGET_EXPENSE_COST", "BudgetExpenseCost"
            },
            {
                "ACTUAL_EXPENSE_COST", "ActualExpenseCost"
            },
            {
                "PROJECT_TYPE", "ProjectType"
            },
            {
                "LOCATION", "Location"
            },
            {
                "DEFAULT_CALENDER", "DefaultCalendar"
            },
            {
                "CALENDER_NAME", "ActivityCalendar"
            }
        };
    }
    /// <summary>
    /// Plain holder for one column's display Name and its DataType; neither property is checked, so
    /// either can be null if a caller sets it that way.
    /// </summary>
    public class ProjectColumnSetting
    {
        /// <summary>
        /// In ProjectGanttColumnParameters, this is text read from Resources.ResourceStrings.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// In ProjectGanttColumnParameters, each entry uses one of string, DateTime, double,
        /// decimal or int.
        /// </summary>
        public Type DataType { get; set; }
    }
}
