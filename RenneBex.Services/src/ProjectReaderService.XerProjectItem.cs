/*
 * Parses a tab-separated schedule export into in-memory DataTables and builds a ProjectsItem from
 * a few of them. Lines are read after the first, and the first field of each line decides what it
 * is: %T starts a table, %F names its columns and %R adds a row to the table most recently
 * started. The full table list is cached in XerToDataTableMapper.XerTables under the file path.
 * Project fields are then copied from the PROJECT, PROJWBS, CALENDAR and PCATTYPE tables when
 * present.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        public ProjectsItem GetXerProjectDataToProjectItem(String filepath)
        {
            FileInfo file = new FileInfo(filepath);
            ProjectsItem project = new ProjectsItem();
            List<DataTable> tables = new List<DataTable>();
            DataTable table = null;
            // The first line is skipped, and lines with any other first field are ignored. A %F or
            // %R line before any %T line finds table still null.
            foreach (String line in File.ReadAllLines(filepath).Skip(1))
            {
                String[] split = line.Split('\t');
                String type = split.FirstOrDefault();

                if (type == "%T")
                {
                    table = new DataTable();
                    // The table name is the last field of the %T line.
                    table.TableName = split.LastOrDefault();
                    tables.Add(table);
                }
                else if (type == "%F")
                {
                    foreach (String cols in split.Skip(1))
                    {
                        table.Columns.Add(cols);
                    }
                }
                else if (type == "%R")
                {
                    // The row takes the fields after the marker in column order. Fewer fields than
                    // columns leave the rest unset, and more fields than columns make Rows.Add
                    // throw.
                    table.Rows.Add(split.Skip(1).ToArray());
                }
            }

            //Store tables for reference if needed later
            if (XerToDataTableMapper.XerTables.ContainsKey(filepath))
            {
                // The entry is removed first because Add throws on an existing key, so re-reading
                // a path replaces its cached tables.
                XerToDataTableMapper.XerTables.Remove(filepath);
            }

            XerToDataTableMapper.XerTables.Add(filepath, tables);

            var projTable = tables.Where(t => t.TableName == "PROJECT").FirstOrDefault();
            var wpsTable = tables.Where(t => t.TableName == "PROJWBS").FirstOrDefault();
            var calTable = tables.Where(t => t.TableName == "CALENDAR").FirstOrDefault();
            var catTable = tables.Where(t => t.TableName == "PCATTYPE").FirstOrDefault();

            if(projTable != null)
            {
                // Every row is visited and each one overwrites the same fields, so the last
                // PROJECT row decides the result.
                foreach (DataRow drow in projTable.Rows)
                {
                    project.Project_ID = drow["proj_short_name"].ToString();
                    // An empty field gives a null date, and a non-empty one is parsed with the
                    // current culture.
                    project.Planned_Start_Date = !String.IsNullOrEmpty(drow["PLAN_START_DATE"].ToString()) ? Convert.ToDateTime(drow["PLAN_START_DATE"]) : (DateTime?)null;
                    project.Scheduled_Finish_Date = !String.IsNullOrEmpty(drow["SCD_END_DATE"].ToString()) ? Convert.ToDateTime(drow["SCD_END_DATE"]) : (DateTime?)null;
                    project.Must_Finish_By = !String.IsNullOrEmpty(drow["plan_end_date"].ToString()) ? Convert.ToDateTime(drow["plan_end_date"]) : (DateTime?)null;
                    // An empty CLNDR_ID becomes 0.
                    project.Calendar_ID = String.IsNullOrEmpty(drow["CLNDR_ID"].ToString()) ? 0 : Convert.ToInt32(drow["CLNDR_ID"]);
                    project.Proj_Id = Convert.ToInt32(drow["proj_id"]);
                    project.Added_By = drow["add_by_name"].ToString();
                    project.LastUpdated = !String.IsNullOrEmpty(drow["last_tasksum_date"].ToString()) ? Convert.ToDateTime(drow["last_tasksum_date"]) : (DateTime?)null;
                    project.Date_Added = !String.IsNullOrEmpty(drow["add_date"].ToString()) ? Convert.ToDateTime(drow["add_date"]) : (DateTime?)null;
                    project.Data_Date = !String.IsNullOrEmpty(drow["last_recalc_date"].ToString()) ? Convert.ToDateTime(drow["last_recalc_date"]) : (DateTime?)null;
                }
            }

            if(wpsTable != null)
            {
                // Only the first WBS row is read.
                DataRow wpsRow = wpsTable.Rows[0];
                project.Project_Name = wpsRow["wbs_name"].ToString();
                // The WBS name is kept only if it matches the file name, extension included,
                // ignoring case. For example, file "Plant.xer" with wbs_name "Plant" gives
                // "Plant.xer".
                if (!file.Name.Equals(project.Project_Name, StringComparison.OrdinalIgnoreCase))
                {
                    project.Project_Name = file.Name;
                }
                project.Parent_WBS = Convert.ToInt32(wpsRow["parent_wbs_id"]);
                // The invariant culture parses "1234.50" as 1234.50 in any locale.
                project.Original_Budget = Convert.ToDecimal(wpsRow["orig_cost"], System.Globalization.CultureInfo.InvariantCulture);
                project.Wbs_Project_Id = Convert.ToInt32(wpsRow["WBS_ID"]);
            }

            if(calTable != null)
            {
                DataRow calRow = calTable.Rows[0];
                project.Calendar_Name = calRow["CLNDR_NAME"].ToString();
            }

            if(catTable != null)
            {
                DataRow catRow = catTable.Rows[0];
                project.Project_Category_Type = catRow["PROJ_CATG_TYPE"].ToString();
            }

            return project;
        }
    }
}
