/*
 * Walks a project tree node and its children recursively, loading each opened project's activities
 * and hanging them under a Gantt root task. For each file-backed node it first asks
 * GetProjectTasks for stored tasks. When none come back, it reads them from the source (SQLite
 * file, SQL Server, MPP, XER or Excel) and marks them for storing. The loaded tasks feed the
 * shared collections dataGridTasks, extendedGridTasks and leafDictioanry and the id lists
 * SqliteProjIds and SqlServerProjIds. A folder node with children gets a summary task that becomes
 * the root for those children. Because the method is async void, callers cannot await it, and
 * failures are logged and turned into the IsIOException and IsExcelException flags.
 */
#region

extern alias InfragisticsWPF4_2;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Infragistics.Windows.Ribbon;
using Microsoft.Win32;
using RenneBex.Services;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using Prism;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Data.SqlClient;
using System.Windows.Controls;
using Infragistics.Collections;
using Infragistics.Controls.Editors;
using InfragisticsWPF4_2::Infragistics.Documents.Excel;
using System.Windows.Controls.Primitives;
using System.Data;
using Infragistics.Controls.Interactions;
using RenneBex.Modules.Activities.Views;
using Microsoft.Practices.Unity;

#endregion
namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        /// <summary>
        /// Creates the activities for the new gantt chart while lazy loading
        /// </summary>
        /// <param name="projectsItem">Project whose activities are to be fetched</param>
        /// <param name="rootTask">Task under which the activities are added</param>
        public async void CreateGridGanttActivities(ProjectsItem projectsItem, ProjectTask rootTask)
        {

            try
            {

                    // Holds the background AddTasks work that the MPP, XER and Excel branches
                    // start and then await.
                    Task downloadAndInsertTask = null;
                    // Starts false and is passed to GetProjectTasks as false. It becomes true only
                    // when that call yields no tasks and the source is read instead, and it then
                    // decides whether the tasks are stored afterwards.
                    bool getFromDB = false;
                    List<ProjectTask> projectTaskList = new List<ProjectTask>();
                    var projectId = projectsItem.Proj_Id;
                    projectId.ToString();
                    List<ProjectTask> leafList = null;
                    List<ExtendedProjectTask> extendedtaskList = new List<ExtendedProjectTask>();
                    // Values are typed as object, so each read casts with as, which gives null
                    // rather than throwing when the stored value is another type.
                    Dictionary<TaskTypes, object> activitiesCollection = new Dictionary<TaskTypes, object>();

                    // The branch depends on both ProjectType and NodeType, so a P6_SQLite project
                    // whose node is not Open_SQLite_File matches no file branch and only reaches
                    // the child recursion below.
                    if (projectsItem.ProjectType == ProjectTypes.P6_SQLite && projectsItem.NodeType == NodeTypes.Open_SQLite_File)
                    {

                        activitiesCollection = GetProjectTasks(projectsItem, getFromDB);
                        if (activitiesCollection.ContainsKey(TaskTypes.ProjectTask))
                        {
                            projectTaskList = activitiesCollection[TaskTypes.ProjectTask] as List<ProjectTask>;
                        }

                        // A missing ProjectTask key or an empty list both send the method to read
                        // the SQLite file, and that result replaces the whole
                        // activitiesCollection.
                        if (projectTaskList == null || projectTaskList.Count == 0)
                        {
                            activitiesCollection = _projectReaderService.GetSqliteFileActivityDataOptimized(projectsItem);
                            if (activitiesCollection.ContainsKey(TaskTypes.ProjectTask))
                            {
                                projectTaskList = activitiesCollection[TaskTypes.ProjectTask] as List<ProjectTask>;
                            }
                            getFromDB = true;
                        }
                        SqliteProjIds.Add(projectsItem.Proj_Id);
                        // Leaf tasks are those not flagged "F". With flags F, P and N, leafList
                        // gets the P and N tasks, while the grid at the next lines gets only the N
                        // task.
                        leafList = projectTaskList.Where(t => t.ProjectFlagNode != "F").ToList();
                        // Reads the extended list from whichever collection was assigned last, the
                        // stored one or the fresh file read.
                        extendedtaskList = activitiesCollection[TaskTypes.ExtendedProjectTask] as List<ExtendedProjectTask>;
                        dataGridTasks.AddRange(leafList.Where(t => t.ProjectFlagNode != "P"));
                        extendedGridTasks.AddRange(extendedtaskList.Where(t => t.ProjectFlagNode != "F" && t.ProjectFlagNode != "P"));
                        // leafDictioanry is keyed by TaskId, and the first task with an id wins.
                        // Later duplicates, including ones from other projects reached through
                        // recursion, are skipped.
                        foreach (var leafTask in leafList)
                        {
                            if (!leafDictioanry.ContainsKey(leafTask.TaskId))
                                leafDictioanry.Add(leafTask.TaskId, leafTask);
                        }
                        // Builds the Gantt hierarchy under rootTask from the full list, including
                        // the "F" and "P" tasks left out of the grid.
                        CreateActivityGanttDBOptimized(projectTaskList, rootTask);
                        // Freshly read SQLite tasks are only appended to tasksToInsertInDB here,
                        // unlike the MPP, XER and Excel branches, which store at once through
                        // dataManager.
                        if (getFromDB && projectTaskList != null && projectTaskList.Count > 0)
                        {
                            tasksToInsertInDB.AddRange(projectTaskList);
                        }

                    }
                    else if (projectsItem.ProjectType == ProjectTypes.P6_MSSQL && projectsItem.NodeType == NodeTypes.Open_MSSQL_File)
                    {
                        // Follows the SQLite branch, with the SQL Server database as the fallback
                        // source.
                        activitiesCollection = GetProjectTasks(projectsItem, getFromDB);
                        if (activitiesCollection.ContainsKey(TaskTypes.ProjectTask))
                        {
                            projectTaskList = activitiesCollection[TaskTypes.ProjectTask] as List<ProjectTask>;
                            leafList = projectTaskList.Where(t => t.ProjectFlagNode != "F").ToList();
                        }

                        if (projectTaskList == null || projectTaskList.Count == 0)
                        {
                            activitiesCollection = _projectReaderService.GetPrimaveraSqlDBActivityOptimized(projectsItem);
                            if (activitiesCollection.ContainsKey(TaskTypes.ProjectTask))
                            {
                                projectTaskList = activitiesCollection[TaskTypes.ProjectTask] as List<ProjectTask>;
                            }
                            getFromDB = true;
                        }
                        SqlServerProjIds.Add(projectsItem.Proj_Id);
                        leafList = projectTaskList.Where(t => t.ProjectFlagNode != "F").ToList();
                        // When the key is absent, extendedtaskList stays the empty list created
                        // above, so the grid additions just below add nothing.
                        if (activitiesCollection.ContainsKey(TaskTypes.ExtendedProjectTask))
                        {
                             extendedtaskList = activitiesCollection[TaskTypes.ExtendedProjectTask] as List<ExtendedProjectTask>;
                        }
                        dataGridTasks.AddRange(leafList.Where(t => t.ProjectFlagNode != "P"));
                        extendedGridTasks.AddRange(extendedtaskList.Where(t => t.ProjectFlagNode != "F" && t.ProjectFlagNode != "P"));
                        foreach (var leafTask in leafList)
                        {
                            if (!leafDictioanry.ContainsKey(leafTask.TaskId))
                                leafDictioanry.Add(leafTask.TaskId, leafTask);
                        }
                        CreateActivityGanttDBOptimized(projectTaskList, rootTask);
                        if (getFromDB && projectTaskList != null && projectTaskList.Count > 0)
                        {
                            tasksToInsertInDB.AddRange(projectTaskList);
                        }
                    }
                    else if (projectsItem.ProjectType == ProjectTypes.MPP && projectsItem.NodeType == NodeTypes.Open_File)
                    {
                        // MPP files use the same stored-first lookup, but the grid receives
                        // extended tasks only, and dataGridTasks and leafDictioanry are left
                        // unchanged.
                        activitiesCollection = GetProjectTasks(projectsItem, getFromDB);
                        if (activitiesCollection.ContainsKey(TaskTypes.ProjectTask))
                        {
                            projectTaskList = activitiesCollection[TaskTypes.ProjectTask] as List<ProjectTask>;
                            extendedtaskList = activitiesCollection[TaskTypes.ExtendedProjectTask] as List<ExtendedProjectTask>;
                        }
                        if (projectTaskList == null || projectTaskList.Count == 0)
                        {
                            // The two lists are passed in and never reassigned here, so any tasks
                            // read from the MPP file reach the code below only through those list
                            // objects.
                            _projectReaderService.GetMPPActivityData(projectsItem, projectTaskList, extendedtaskList);
                            getFromDB = true;
                        }
                        // Only extended tasks flagged "N" go to the grid, which is a narrower
                        // filter than the database branches' exclusion of "F" and "P".
                        extendedGridTasks.AddRange(extendedtaskList.Where(t => t.ProjectFlagNode == "N"));
                        // MPP uses its own Gantt builder, which also receives the node's NodeId.
                        CreateActivityGanttForMPP(projectTaskList, rootTask, projectsItem.NodeId);
                        if (getFromDB && projectTaskList != null && projectTaskList.Count > 0)
                        {
                              // AddTasks runs on the thread pool. Awaiting it means a storing
                              // failure is caught by this method's catch block, and that block
                              // logs it and sets the flags.
                              downloadAndInsertTask = Task.Run(() => dataManager.AddTasks(projectTaskList));
                            await downloadAndInsertTask;
                        }
                    }
                    else if (projectsItem.ProjectType == ProjectTypes.XER && projectsItem.NodeType == NodeTypes.Open_File)
                    {
                        activitiesCollection = GetProjectTasks(projectsItem, getFromDB);
                        if (activitiesCollection.ContainsKey(TaskTypes.ProjectTask))
                        {
                            projectTaskList = activitiesCollection[TaskTypes.ProjectTask] as List<ProjectTask>;
                            extendedtaskList = activitiesCollection[TaskTypes.ExtendedProjectTask] as List<ExtendedProjectTask>;
                        }
                        if (projectTaskList == null || projectTaskList.Count == 0)
                        {
                            // XER data is read from the file but built with the same DB-optimized
                            // Gantt builder as SQLite and SQL Server.
                            _projectReaderService.GetXerFileActivityData(projectsItem, projectTaskList, extendedtaskList);
                            getFromDB = true;
                        }
                        extendedGridTasks.AddRange(extendedtaskList.Where(t => t.ProjectFlagNode == "N"));
                        CreateActivityGanttDBOptimized(projectTaskList, rootTask);

                        if (getFromDB && projectTaskList != null && projectTaskList.Count > 0)
                        {
                            downloadAndInsertTask = Task.Run(() => dataManager.AddTasks(projectTaskList));
                            await downloadAndInsertTask;
                        }
                    }
                    else if (projectsItem.ProjectType == ProjectTypes.Excel && projectsItem.NodeType == NodeTypes.Open_File)
                    {
                        activitiesCollection = GetProjectTasks(projectsItem, getFromDB);
                        if (activitiesCollection.ContainsKey(TaskTypes.ProjectTask))
                        {
                            projectTaskList = activitiesCollection[TaskTypes.ProjectTask] as List<ProjectTask>;
                            extendedtaskList = activitiesCollection[TaskTypes.ExtendedProjectTask] as List<ExtendedProjectTask>;
                        }
                        if (projectTaskList == null || projectTaskList.Count == 0)
                        {
                            // For Excel the activity list is built first, and predecessors are
                            // then set on those same lists.
                            CreateActivityListForExcel(projectsItem, projectTaskList, extendedtaskList);
                            SetPredecessorsForExcel(projectTaskList, extendedtaskList);
                            getFromDB = true;
                        }
                        // Excel builds the Gantt before adding to the grid and passes the extended
                        // list to the builder as well.
                        CreateActivityGanttForExcel(projectTaskList, rootTask, projectsItem.NodeId, extendedtaskList);
                        extendedGridTasks.AddRange(extendedtaskList.Where(t => t.ProjectFlagNode == "N"));
                        if (getFromDB && projectTaskList != null && projectTaskList.Count > 0)
                        {
                            downloadAndInsertTask = Task.Run(() => dataManager.AddTasks(projectTaskList));
                            await downloadAndInsertTask;
                        }
                    }

                    else if (projectsItem.NodeType == NodeTypes.Folder || projectsItem.NodeType == NodeTypes.Open_Folder
                        || projectsItem.NodeType == NodeTypes.Open_SQLite_Folder || projectsItem.NodeType == NodeTypes.Open_MSSQL_Folder)
                    {
                        // A summary task is made only when the folder has children, so childless
                        // folders add nothing to the tree but may still register their project id
                        // below.
                        ProjectTask projectsTask = null;
                        if (projectsItem.Children != null && projectsItem.Children.Count > 0)
                        {
                            projectsTask = new ProjectTask();
                            projectsTask.TaskName = projectsItem.Caption;

                            // A missing planned start or scheduled finish falls back to the
                            // current time for the bar. The Actual*Modified properties keep the
                            // original values, which may be null.
                            DateTime? startsDate = projectsItem.Planned_Start_Date.HasValue
                                ? projectsItem.Planned_Start_Date
                                : DateTime.Now;
                            projectsTask.Start = startsDate;

                            DateTime? finishDate = projectsItem.Scheduled_Finish_Date.HasValue
                                ? projectsItem.Scheduled_Finish_Date
                                : DateTime.Now;
                            projectsTask.Finish = finishDate;
                            projectsTask.ActualStartModified = projectsItem.Planned_Start_Date;
                            projectsTask.ActualFinishModified = projectsItem.Scheduled_Finish_Date;

                            // Replacing rootTask makes the recursive calls below nest the children
                            // under this summary task instead of under the caller's root.
                            rootTask.Tasks.Add(projectsTask);
                            rootTask = projectsTask;
                        }

                        // A SQLite folder records its Proj_Id even when it has no children and no
                        // summary task.
                        if (projectsItem.NodeType == NodeTypes.Open_SQLite_Folder)
                        {
                            SqliteProjIds.Add(projectsItem.Proj_Id);
                            if (projectsTask != null)
                            {
                                projectsTask.ProjectFileType = ProjectTypes.P6_SQLite.ToString();
                            }
                        }

                        if (projectsItem.NodeType == NodeTypes.Open_MSSQL_Folder)
                        {
                            SqlServerProjIds.Add(projectsItem.Proj_Id);
                            if (projectsTask != null)
                            {
                                projectsTask.ProjectFileType = ProjectTypes.P6_MSSQL.ToString();
                            }
                        }

                        // Within Open_Folder, only MPP and XER get a ProjectFileType label, and
                        // other project types leave it unset.
                        if (projectsItem.NodeType == NodeTypes.Open_Folder)
                        {
                            if (projectsTask != null && projectsItem.ProjectType == ProjectTypes.MPP)
                            {
                                projectsTask.ProjectFileType = ProjectTypes.MPP.ToString();
                            }
                            else if (projectsTask != null && projectsItem.ProjectType == ProjectTypes.XER)
                            {
                                projectsTask.ProjectFileType = ProjectTypes.XER.ToString();
                            }
                        }
                    }


                    // Recursion happens for every node type. Children of file nodes attach to the
                    // caller's rootTask, because only the folder branch replaces it.
                    if (projectsItem.Children != null && projectsItem.Children.Count > 0)
                    {
                        foreach (var child in projectsItem.Children)
                        {
                            // The child call is not awaited. Each child runs synchronously until
                            // its first await, so siblings can interleave while one stores tasks,
                            // and each child handles its own errors in its own catch.
                            CreateGridGanttActivities(child, rootTask);
                        }
                    }
         
            }
            catch (Exception exception)
            {
                // Every exception, including one from the awaited storing step, ends here. It is
                // logged, and the rest of this node and its unvisited children are skipped.
                _logger.Log(exception.ToString(), Category.Exception, Priority.High);
                // These flags are only ever set to true in this method, never cleared, so one
                // failing node leaves them set for the whole run.
                if (exception is IOException)
                {
                    IsIOException = true;
                }
                // Any exception on an Excel project sets this flag, whatever the exception's type,
                // so it can be set alongside IsIOException.
                if (projectsItem.ProjectType == ProjectTypes.Excel)
                {
                    IsExcelException = true;
                }
            }
        }
    }
}
