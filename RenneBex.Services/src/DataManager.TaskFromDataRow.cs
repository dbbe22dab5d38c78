/*
 * Builds a ProjectTask from one DataRow of task data and, in the same pass, writes the values into
 * an ExtendedProjectTask the caller supplies. Most statements read one named column, turn DBNull
 * into a default (an empty string, zero or a null date) and store the result through a chained
 * assignment, so the property on newTask and the one on extendedTask get the same value.
 * Fractional columns first go through a culture step that rewrites the decimal mark in the cell's
 * text to suit CultureInfo.CurrentCulture before Convert parses it. The new task is returned, and
 * the extended task is changed in place as a side effect.
 */
using System;
using System.Data;
using Infragistics.Controls.Schedules;
using RenneBex.Business;
using RenneBex.Infrastructure;
using System.Globalization;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        /// <summary>
        /// The row needs every column name read below, because the DataRow indexer throws
        /// ArgumentException for a name the table lacks. A query that drops or renames a column
        /// therefore fails here instead of giving a default. extendedTask must not be null, since
        /// its setters are called from the first assignment on. The caller keeps ownership of it
        /// and finds its properties overwritten.
        /// </summary>
        private static ProjectTask GetProjectTaskFromTaskTable(DataRow reader, ExtendedProjectTask extendedTask)
        {
            // Only this object is created here. It is the return value, and extendedTask is filled
            // alongside it.
            ProjectTask newTask = new ProjectTask();

            // In a chained assignment the value on the right is computed once and then stored in
            // both newTask and extendedTask, so both hold the same string. A DBNull cell becomes
            // string.Empty, not null.
            extendedTask.ProjectFileType = newTask.ProjectFileType = reader["ProjectFileType"] == DBNull.Value ? string.Empty : reader["ProjectFileType"].ToString();
            extendedTask.ParentWBS = newTask.ParentWBS = reader["ParentWBS"] == DBNull.Value ? 0 : Convert.ToInt32(reader["ParentWBS"]);
            // There is no DBNull test here, but DBNull.ToString() returns an empty string, so a
            // null GUID still ends up as string.Empty, the same as in the guarded string columns.
            extendedTask.ProjGUID = newTask.ProjGUID = reader["ProjGUID"].ToString();
            
            // Convert.ToInt32 accepts the boxed cell whether it holds a numeric type or numeric
            // text. DBNull is mapped to 0 first, so a row with no id reads the same as a row whose
            // id is 0.
            extendedTask.TaskId = newTask.TaskId = reader["TaskId"] == DBNull.Value ? 0 : Convert.ToInt32(reader["TaskId"]);
            
            extendedTask.TaskWbsId = newTask.TaskWbsId = reader["TaskWbsId"] == DBNull.Value ? 0 : Convert.ToInt32(reader["TaskWbsId"]);
            extendedTask.ProjectID = newTask.ProjectID = reader["ProjectID"] == DBNull.Value ? string.Empty : reader["ProjectID"].ToString();
            extendedTask.TaskName = newTask.TaskName = reader["TaskName"] == DBNull.Value ? string.Empty : reader["TaskName"].ToString();
            extendedTask.ProjectType = newTask.ProjectType = reader["ProjectType"] == DBNull.Value ? string.Empty : reader["ProjectType"].ToString();
            extendedTask.ActivityStatus = newTask.ActivityStatus = reader["ActivityStatus"] == DBNull.Value ? string.Empty : reader["ActivityStatus"].ToString();
            // The (DateTime?) cast unboxes the cell, so the column must hold a DateTime, and any
            // other stored type throws InvalidCastException. The ActualStart column feeds the
            // ActualStartModified property.
            extendedTask.ActualStartModified = newTask.ActualStartModified = reader["ActualStart"] != DBNull.Value ? (DateTime?)reader["ActualStart"] : null;
            extendedTask.ActualFinishModified = newTask.ActualFinishModified = reader["ActualFinish"] != DBNull.Value ? (DateTime?)reader["ActualFinish"] : null;
            extendedTask.WbsID = newTask.WbsID = reader["WbsID"] == DBNull.Value ? 0 : Convert.ToInt32(reader["WbsID"]);
            extendedTask.WBSCode = newTask.WBSCode = reader["WBSCode"] == DBNull.Value ? string.Empty : reader["WBSCode"].ToString();
            extendedTask.WBSName = newTask.WBSName = reader["WBSName"] == DBNull.Value ? string.Empty : reader["WBSName"].ToString();

            // The cell's text is rewritten so its decimal mark fits the parser. Under en-US or
            // en-GB, commas become dots, so "12,5" turns into "12.5" and parses as 12.5. Under
            // da-DK, dots become commas, so "12.5" turns into "12,5", which is also 12.5. Any
            // other culture name leaves the text as it is, and the names are compared exactly. The
            // same pattern repeats for each fractional column below.
            string strTemp = "0";
            // CultureInfo.CurrentCulture belongs to the calling thread, so threads with different
            // cultures can take different branches for the same row.
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["OriginalDuration"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["OriginalDuration"].ToString().Replace('.', ',');
            else
                strTemp = reader["OriginalDuration"].ToString();

            extendedTask.OriginalDuration = newTask.OriginalDuration = reader["OriginalDuration"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);
            
            extendedTask.DurationType = newTask.DurationType = reader["DurationType"] == DBNull.Value ? string.Empty : reader["DurationType"].ToString();
            extendedTask.PrimaryConstraint_Type = newTask.PrimaryConstraint_Type = reader["PrimaryConstraint_Type"] == DBNull.Value ? string.Empty : reader["PrimaryConstraint_Type"].ToString();
            // A missing constraint date stays null instead of getting a default, so a caller can
            // tell an unset date from a real one.
            extendedTask.PrimaryConstraint_Date = newTask.PrimaryConstraint_Date = reader["PrimaryConstraint_Date"] != DBNull.Value ? (DateTime?)reader["PrimaryConstraint_Date"] : null;

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["ActualDuration"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["ActualDuration"].ToString().Replace('.', ',');
            else
                strTemp = reader["ActualDuration"].ToString();

            // This uses the same culture step but parses with Convert.ToDecimal. ActualDuration
            // goes into ProjActualDuration as a decimal, and a null cell gives decimal zero.
            extendedTask.ProjActualDuration = newTask.ProjActualDuration = reader["ActualDuration"] == DBNull.Value ? Convert.ToDecimal(0) : Convert.ToDecimal(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["FreeFloat"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["FreeFloat"].ToString().Replace('.', ',');
            else
                strTemp = reader["FreeFloat"].ToString();

            // FreeFloat here and TotalFloat below follow the rewrite-then-parse pattern. A null
            // cell gives 0, which looks the same as a real float of zero.
            extendedTask.FreeFloat = newTask.FreeFloat = reader["FreeFloat"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["TotalFloat"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["TotalFloat"].ToString().Replace('.', ',');
            else
                strTemp = reader["TotalFloat"].ToString();

            extendedTask.TotalFloat = newTask.TotalFloat = reader["TotalFloat"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            extendedTask.FloatPath = newTask.FloatPath = reader["FloatPath"] == DBNull.Value ? string.Empty : reader["FloatPath"].ToString();
            extendedTask.AddedBy = newTask.AddedBy = reader["AddedBy"] == DBNull.Value ? string.Empty : reader["AddedBy"].ToString();
            extendedTask.DateAdded = newTask.DateAdded = reader["DateAdded"] != DBNull.Value ? (DateTime?)reader["DateAdded"] : null;
            // The early and late columns go into properties whose names end in Date, for example
            // EarlyStart into EarlyStartDate. A DBNull cell leaves each of them null.
            extendedTask.EarlyStartDate = newTask.EarlyStartDate = reader["EarlyStart"] != DBNull.Value ? (DateTime?)reader["EarlyStart"] : null;
            extendedTask.EarlyFinishDate = newTask.EarlyFinishDate = reader["EarlyFinish"] != DBNull.Value ? (DateTime?)reader["EarlyFinish"] : null;
            extendedTask.LateStartDate = newTask.LateStartDate = reader["LateStart"] != DBNull.Value ? (DateTime?)reader["LateStart"] : null;
            extendedTask.LateFinishDate = newTask.LateFinishDate = reader["LateFinish"] != DBNull.Value ? (DateTime?)reader["LateFinish"] : null;

            // The calendar and resource values are copied as raw text. Nothing here resolves them
            // against other tables.
            extendedTask.ActivityCalendar = newTask.ActivityCalendar = reader["ActivityCalendar"] == DBNull.Value ? string.Empty : reader["ActivityCalendar"].ToString();
            // Critical is kept as the column's text and is not converted to a bool, so whatever
            // the database stores is passed through.
            extendedTask.Critical = newTask.Critical = reader["Critical"] == DBNull.Value ? string.Empty : reader["Critical"].ToString();
            extendedTask.ActivityResources = newTask.ActivityResources = reader["ActivityResources"] == DBNull.Value ? string.Empty : reader["ActivityResources"].ToString();
            
            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["BudgetLaborUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["BudgetLaborUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["BudgetLaborUnit"].ToString();

            extendedTask.BudgetLaborUnit = newTask.BudgetLaborUnit = reader["BudgetLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["BudgetNonlaborUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["BudgetNonlaborUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["BudgetNonlaborUnit"].ToString();

            extendedTask.BudgetNonlaborUnit = newTask.BudgetNonlaborUnit = reader["BudgetNonlaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["ActualLaborUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["ActualLaborUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["ActualLaborUnit"].ToString();

            extendedTask.ActualLaborUnit = newTask.ActualLaborUnit = reader["ActualLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["ActualNonLabourUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["ActualNonLabourUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["ActualNonLabourUnit"].ToString();

            extendedTask.ActualNonLabourUnit = newTask.ActualNonLabourUnit = reader["ActualNonLabourUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["AtCompletionLaborUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["AtCompletionLaborUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["AtCompletionLaborUnit"].ToString();

            extendedTask.AtCompletionLaborUnit = newTask.AtCompletionLaborUnit = reader["AtCompletionLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["AtCompletionNonlaborUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["AtCompletionNonlaborUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["AtCompletionNonlaborUnit"].ToString();

            extendedTask.AtCompletionNonlaborUnit = reader["AtCompletionNonlaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["RemainingLaborUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["RemainingLaborUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["RemainingLaborUnit"].ToString();

            extendedTask.RemainingLaborUnit = newTask.RemainingLaborUnit = reader["RemainingLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["RemainingNonlaborUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["RemainingNonlaborUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["RemainingNonlaborUnit"].ToString();

            extendedTask.RemainingNonlaborUnit = newTask.RemainingNonlaborUnit = reader["RemainingNonlaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["BaselingLaborUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["BaselingLaborUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["BaselingLaborUnit"].ToString();

            extendedTask.BaselingLaborUnit = newTask.BaselingLaborUnit = reader["BaselingLaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["BaselingNonlaborUnit"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["BaselingNonlaborUnit"].ToString().Replace('.', ',');
            else
                strTemp = reader["BaselingNonlaborUnit"].ToString();

            extendedTask.BaselingNonlaborUnit = newTask.BaselingNonlaborUnit = reader["BaselingNonlaborUnit"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            // PercentComplete skips the culture rewrite. Convert.ToDecimal gets the boxed cell
            // directly, so a numeric column converts without going through text, while a text
            // column would be parsed with the current culture as it stands.
            extendedTask.PercentComplete = newTask.PercentComplete = reader["PercentComplete"] == DBNull.Value ? Convert.ToDecimal(0) : Convert.ToDecimal(reader["PercentComplete"]);
            // The resource id stays a string here and is not converted to a number, so an empty
            // string stands for a missing value.
            extendedTask.ResourceID = newTask.ResourceID = reader["ResourceID"] == DBNull.Value ? string.Empty : reader["ResourceID"].ToString();
            extendedTask.PrimaryResourceName = newTask.PrimaryResourceName = reader["PrimaryResourceName"] == DBNull.Value ? string.Empty : reader["PrimaryResourceName"].ToString();

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["RemainingDuration"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["RemainingDuration"].ToString().Replace('.', ',');
            else
                strTemp = reader["RemainingDuration"].ToString();

            // RemainingDuration goes into ProjRemainingDuration as a decimal, using the same
            // culture rewrite as ActualDuration above.
            extendedTask.ProjRemainingDuration = newTask.ProjRemainingDuration = reader["RemainingDuration"] == DBNull.Value ? Convert.ToDecimal(0) : Convert.ToDecimal(strTemp);

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["Completion"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["Completion"].ToString().Replace('.', ',');
            else
                strTemp = reader["Completion"].ToString();

            // Completion is a double read from its own column, separate from PercentComplete,
            // which was read above as a decimal.
            extendedTask.Completion = newTask.Completion = reader["Completion"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);

            extendedTask.ActivityPercentCompleteType = newTask.ActivityPercentCompleteType = reader["ActivityPercentCompleteType"] == DBNull.Value ? string.Empty : reader["ActivityPercentCompleteType"].ToString();
            // The predecessor and successor lists are copied as raw text, with no splitting or
            // parsing at this point.
            extendedTask.PredecessorList = newTask.PredecessorList = reader["PredecessorList"] == DBNull.Value ? string.Empty : reader["PredecessorList"].ToString();
            extendedTask.SuccessorList = newTask.SuccessorList = reader["SuccessorList"] == DBNull.Value ? string.Empty : reader["SuccessorList"].ToString();
            extendedTask.BaselineStartDate = newTask.BaselineStartDate = reader["BaselineStartDate"] != DBNull.Value ? (DateTime?)reader["BaselineStartDate"] : null;
            extendedTask.BaselineFinishDate = newTask.BaselineFinishDate = reader["BaselineFinishDate"] != DBNull.Value ? (DateTime?)reader["BaselineFinishDate"] : null;

            strTemp = "0";
            if (CultureInfo.CurrentCulture.ToString() == "en-US" ||  CultureInfo.CurrentCulture.ToString() == "en-GB")
                strTemp = reader["BaselineDuration"].ToString().Replace(',', '.');
            else if (CultureInfo.CurrentCulture.ToString() == "da-DK")
                strTemp = reader["BaselineDuration"].ToString().Replace('.', ',');
            else
                strTemp = reader["BaselineDuration"].ToString();

            // BaselineDuration is parsed as a double after the culture rewrite, while the baseline
            // dates just above stay nullable.
            extendedTask.BaselineDuration = newTask.BaselineDuration = reader["BaselineDuration"] == DBNull.Value ? 0 : Convert.ToDouble(strTemp);
            
            extendedTask.ProjectFlagNode = newTask.ProjectFlagNode = reader["ProjectFlagNode"] == DBNull.Value ? string.Empty : reader["ProjectFlagNode"].ToString();
            // Start and Finish come from their own columns. The scheduled pair below comes from
            // ScheduledFinish and ScheduledStart, which fill ActivityFinishDate and
            // ActivityStartDate. All four stay null when the cell is DBNull.
            extendedTask.Start = newTask.Start = reader["Start"] != DBNull.Value ? (DateTime?)reader["Start"] : null;
            extendedTask.Finish = newTask.Finish = reader["Finish"] != DBNull.Value ? (DateTime?)reader["Finish"] : null;
            extendedTask.ActivityFinishDate = newTask.ActivityFinishDate = reader["ScheduledFinish"] != DBNull.Value ? (DateTime?)reader["ScheduledFinish"] : null;
            extendedTask.ActivityStartDate = newTask.ActivityStartDate = reader["ScheduledStart"] != DBNull.Value ? (DateTime?)reader["ScheduledStart"] : null;

            extendedTask.UniqueRefID = newTask.UniqueRefID = reader["UniqueRefID"] == DBNull.Value ? string.Empty : reader["UniqueRefID"].ToString();
            // Location is filled from the ProjectShortName column, and Notes on the next line from
            // FilePath, so these property names do not match their source columns.
            extendedTask.Location = newTask.Location = reader["ProjectShortName"] == DBNull.Value ? string.Empty : reader["ProjectShortName"].ToString();
            extendedTask.Notes = newTask.Notes = reader["FilePath"] == DBNull.Value ? string.Empty : reader["FilePath"].ToString();
            extendedTask.ProjectName = newTask.ProjectName = reader["ProjectName"] == DBNull.Value ? string.Empty : reader["ProjectName"].ToString();
            // The user-defined type and code pairs read columns Udf01 to Udf09 and then Udf010,
            // not Udf10. The property names use the same UDF010 spelling, so any column rename has
            // to keep both in step.
            extendedTask.UDF01_TYPE = newTask.UDF01_TYPE = reader["Udf01Type"] == DBNull.Value ? string.Empty : reader["Udf01Type"].ToString();
            extendedTask.UDF02_TYPE = newTask.UDF02_TYPE = reader["Udf02Type"] == DBNull.Value ? string.Empty : reader["Udf02Type"].ToString();
            extendedTask.UDF03_TYPE = newTask.UDF03_TYPE = reader["Udf03Type"] == DBNull.Value ? string.Empty : reader["Udf03Type"].ToString();
            extendedTask.UDF04_TYPE = newTask.UDF04_TYPE = reader["Udf04Type"] == DBNull.Value ? string.Empty : reader["Udf04Type"].ToString();
            extendedTask.UDF05_TYPE = newTask.UDF05_TYPE = reader["Udf05Type"] == DBNull.Value ? string.Empty : reader["Udf05Type"].ToString();
            extendedTask.UDF06_TYPE = newTask.UDF06_TYPE = reader["Udf06Type"] == DBNull.Value ? string.Empty : reader["Udf06Type"].ToString();
            extendedTask.UDF07_TYPE = newTask.UDF07_TYPE = reader["Udf07Type"] == DBNull.Value ? string.Empty : reader["Udf07Type"].ToString();
            extendedTask.UDF08_TYPE = newTask.UDF08_TYPE = reader["Udf08Type"] == DBNull.Value ? string.Empty : reader["Udf08Type"].ToString();
            extendedTask.UDF09_TYPE = newTask.UDF09_TYPE = reader["Udf09Type"] == DBNull.Value ? string.Empty : reader["Udf09Type"].ToString();
            extendedTask.UDF010_TYPE = newTask.UDF010_TYPE = reader["Udf010Type"] == DBNull.Value ? string.Empty : reader["Udf010Type"].ToString();
            extendedTask.UDF01_CODE = newTask.UDF01_CODE = reader["Udf01Code"] == DBNull.Value ? string.Empty : reader["Udf01Code"].ToString();
            extendedTask.UDF02_CODE = newTask.UDF02_CODE = reader["Udf02Code"] == DBNull.Value ? string.Empty : reader["Udf02Code"].ToString();
            extendedTask.UDF03_CODE = newTask.UDF03_CODE = reader["Udf03Code"] == DBNull.Value ? string.Empty : reader["Udf03Code"].ToString();
            extendedTask.UDF04_CODE = newTask.UDF04_CODE = reader["Udf04Code"] == DBNull.Value ? string.Empty : reader["Udf04Code"].ToString();
            extendedTask.UDF05_CODE = newTask.UDF05_CODE = reader["Udf05Code"] == DBNull.Value ? string.Empty : reader["Udf05Code"].ToString();
            extendedTask.UDF06_CODE = newTask.UDF06_CODE = reader["Udf06Code"] == DBNull.Value ? string.Empty : reader["Udf06Code"].ToString();
            extendedTask.UDF07_CODE = newTask.UDF07_CODE = reader["Udf07Code"] == DBNull.Value ? string.Empty : reader["Udf07Code"].ToString();
            extendedTask.UDF08_CODE = newTask.UDF08_CODE = reader["Udf08Code"] == DBNull.Value ? string.Empty : reader["Udf08Code"].ToString();
            extendedTask.UDF09_CODE = newTask.UDF09_CODE = reader["Udf09Code"] == DBNull.Value ? string.Empty : reader["Udf09Code"].ToString();
            extendedTask.UDF010_CODE = newTask.UDF010_CODE = reader["Udf010Code"] == DBNull.Value ? string.Empty : reader["Udf010Code"].ToString();
            // Only newTask is returned. The caller reads the extended values from the object it
            // passed in.
            return newTask;
        }
    }
}
