/*
 * Reads links and activity code types from a tab-separated XER export. For each relationship row,
 * a PredecessorSuccessorModel is filled from the linked ProjectTask and appended to a list in a
 * string-keyed dictionary. The activity code reader parses a file into DataTables the first time
 * it sees a path and caches them in XerToDataTableMapper.XerTables under that path, so later calls
 * for the same path reuse them. It then builds one model per row of the ACTVTYPE table.
 */
using Infragistics.Controls.Schedules;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        #region xer file

        /// <summary>
        /// Builds one link entry from a relationship row and appends it to the list stored under
        /// type in dict, creating that list the first time the key appears. Existing values are
        /// cast with as, so anything already stored under type must be a
        /// List&lt;PredecessorSuccessorModel&gt;.
        /// </summary>
        private static void SetPredecessorSuccessorModel(DataRow row, ProjectTask predecessorTask,
                                                          Dictionary<string, object> dict,
                                                          string type)
        {
            PredecessorSuccessorModel dataPredSucModel = new PredecessorSuccessorModel();
            dataPredSucModel.Task_id = predecessorTask.TaskId;
            // Lag is parsed with the invariant culture, so "1.5" reads as 1.5 on any machine, and
            // an empty cell gives 0.
            dataPredSucModel.Lag = string.IsNullOrEmpty(row["lag_hr_cnt"].ToString()) ? 0 : Convert.ToDouble(row["lag_hr_cnt"], System.Globalization.CultureInfo.InvariantCulture);
            // Keeps only the text after the last underscore: "PR_FS" gives "FS", and a value with
            // no underscore is kept whole.
            dataPredSucModel.Relations = row["pred_type"].ToString().Split('_').Last();
            GetPredSuccessorModel(dataPredSucModel, predecessorTask);

            // check if dictionary contains key
            if (dict.ContainsKey(type))
            {
                List<PredecessorSuccessorModel> predSucList = dict[type] as List<PredecessorSuccessorModel>;
                predSucList.Add(dataPredSucModel);
                dict[type] = predSucList;
            }
            else
            {
                List<PredecessorSuccessorModel> predSucList = new List<PredecessorSuccessorModel>();
                predSucList.Add(dataPredSucModel);
                dict.Add(type, predSucList);
            }
        }

        /// <summary>
        /// Copies display fields from the linked task into the model; note that Activity_ID takes
        /// the task's ProjectID, not its TaskId.
        /// </summary>
        private static void GetPredSuccessorModel(PredecessorSuccessorModel model, ProjectTask predTask)
        {
            model.Activity_ID = predTask.ProjectID;
            model.Activity_Name = predTask.TaskName;
            model.Activity_Status = predTask.ActivityStatus;
            model.Critical = predTask.Critical;
            model.Early_Finish = predTask.EarlyFinishDate;
            model.Early_Start = predTask.EarlyStartDate;
            model.Finish = predTask.Finish;
            // Each numeric value is turned to text, its separator swapped to suit the current
            // culture, and parsed back with that culture. en-US and en-GB get '.', da-DK gets ',',
            // and other cultures parse the text unchanged. For example, under da-DK a text of
            // "2.5" becomes "2,5" and parses to 2.5.
            string freeFloatText = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" ||
                System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                freeFloatText = predTask.FreeFloat.ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                freeFloatText = predTask.FreeFloat.ToString().Replace('.', ',');
            }
            else
            {
                freeFloatText = predTask.FreeFloat.ToString();
            }

            model.Free_Float = Convert.ToDecimal(freeFloatText);
            model.Late_Finish = predTask.LateFinish;
            model.Late_Start = predTask.LateStart;
            // Takes the first dot-separated segment of the WBS code, so "ABC.1.2" gives "ABC".
            model.Project_ID = predTask.WBSCode.Split('.').First();

            string remainingDurationText = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" ||
                System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                remainingDurationText = predTask.ProjRemainingDuration.ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                remainingDurationText = predTask.ProjRemainingDuration.ToString().Replace('.', ',');
            }
            else
            {
                remainingDurationText = predTask.ProjRemainingDuration.ToString();
            }
            // Remaining duration follows the same separator swap as the floats but is parsed as a
            // double, not a decimal.
            model.Remaining_Duration = Convert.ToDouble(remainingDurationText);

            model.Resource_Name = predTask.PrimaryResourceName;
            model.Start = predTask.Start;
            string totalFloatText = "0";
            if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-US" ||
                System.Globalization.CultureInfo.CurrentCulture.ToString() == "en-GB")
            {
                totalFloatText = predTask.TotalFloat.ToString().Replace(',', '.');
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.ToString() == "da-DK")
            {
                totalFloatText = predTask.TotalFloat.ToString().Replace('.', ',');
            }
            else
            {
                totalFloatText = predTask.TotalFloat.ToString();
            }
            model.Total_Float = Convert.ToDecimal(totalFloatText);
            model.WBS_Name = predTask.WBSName;
        }
        /// <summary>
        /// Returns one model per ACTVTYPE row of the file at filepath. An empty or missing path, or
        /// a file without that table, gives an empty list. Any exception is caught and also yields
        /// an empty list.
        /// </summary>
        public List<UDFActivityCodeModel> GetXerActivityCode(string filepath)
        {
            try
            {
                List<DataTable> XerDataTables = null;
                List<UDFActivityCodeModel> uDFActivityCodes = new List<UDFActivityCodeModel>();
                if (!string.IsNullOrEmpty(filepath) && File.Exists(filepath))
                {
                    // Parsed tables are cached per path, so a file is read from disk only once
                    // while its entry remains in XerTables.
                    if (XerToDataTableMapper.XerTables.ContainsKey(filepath))
                    {
                        XerDataTables = XerToDataTableMapper.XerTables[filepath];
                    }
                    else
                    {
                        XerDataTables = new List<DataTable>();
                        string[] lines = File.ReadAllLines(filepath);
                        DataTable dt = null;

                        // The first line is skipped. Every other line is split on tabs, and its
                        // first field picks the action. %T starts a new table named by the last
                        // field. %F adds the remaining fields as columns of the current table. %R
                        // adds them as a row. Other markers are ignored.
                        foreach (string line in lines.Skip(1))
                        {
                            string[] col = line.Split('\t');
                            switch (col.FirstOrDefault())
                            {
                                case "%T":
                                    dt = new DataTable();
                                    dt.TableName = col.LastOrDefault();
                                    XerDataTables.Add(dt);
                                    break;
                                case "%F":
                                    foreach (var column in col.Skip(1))
                                    {
                                        dt.Columns.Add(column);
                                    }
                                    break;
                                case "%R":
                                    // A %R or %F line before any %T leaves dt null and throws, and
                                    // a row with more fields than columns also throws; either way,
                                    // the catch returns an empty list.
                                    dt.Rows.Add(col.Skip(1).ToArray());
                                    break;
                            }
                        }

                        XerToDataTableMapper.XerTables.Add(filepath, XerDataTables);
                    }

                    if (XerToDataTableMapper.XerTables.ContainsKey(filepath))
                    {
                        XerDataTables = XerToDataTableMapper.XerTables[filepath];
                        // Only the first table named ACTVTYPE is used, if there is one.
                        DataTable dtTaskPred = XerDataTables.Where(t => t.TableName == "ACTVTYPE").FirstOrDefault();

                        if (dtTaskPred != null)
                        {
                            foreach (DataRow dr in dtTaskPred.Rows)
                            {
                                string actCode = dr["actv_code_type"].ToString();
                                string actScopeType = dr["actv_code_type_scope"].ToString();
                                // An empty proj_id becomes 0. A non-numeric one throws, and the
                                // whole call then returns an empty list instead of the rows read
                                // so far.
                                int projId = string.IsNullOrEmpty(dr["proj_id"].ToString()) ? 0 : Convert.ToInt32(dr["proj_id"]);
                                var udfactCode = new UDFActivityCodeModel()
                                {
                                    ActivityScopeType = actScopeType,
                                    ActivityCode = actCode,
                                    ProjId = projId
                                };
                                uDFActivityCodes.Add(udfactCode);
                            }
                        }
                    }
                }

                return uDFActivityCodes;
            }
            catch (Exception)
            {
                return new List<UDFActivityCodeModel>();
            }
        }
        #endregion
    }
}
