-- The enterprise database on MySQL/MariaDB ("PPEnterpriseDB"): the tables and columns that DataManager's MySQL
-- methods called by the program name (DataManager.MySqlProjects.cs, DataManager.MySqlReads.cs). Run once on an empty database.

-- One row per project; the columns are those of RenneBex.Business.WebApiModels.ProjectModel.
CREATE TABLE IF NOT EXISTS Projects (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  Project_Name VARCHAR(255), NodeId VARCHAR(255), Proj_Id INT NOT NULL DEFAULT 0, Wbs_Project_Id INT NOT NULL DEFAULT 0,
  Project_ID VARCHAR(255), ProjectType VARCHAR(50), ParentProjId INT, Parent_Project_Ids VARCHAR(1000), ProjectFlag VARCHAR(10),
  ConnectionString TEXT, FilePath VARCHAR(1000), UniqueReferenceId VARCHAR(255), Project_Location VARCHAR(255),
  Calendar_ID INT, Calendar_Name VARCHAR(255), Added_By VARCHAR(255), Date_Added DATETIME, Data_Date DATETIME,
  Planned_Start_Date DATETIME, Scheduled_Finish_Date DATETIME, Must_Finish_By DATETIME, Actual_Start DATETIME,
  Actual_Finish DATETIME, Baseline_Start_Date DATETIME, Baseline_Finish_Date DATETIME, LastUpdated DATETIME,
  Original_Budget DECIMAL(18,2), Parent_WBS INT, At_Completion_Duration DOUBLE, Remaining_Duration DOUBLE,
  Baseline_Duration DOUBLE, Total_Float DECIMAL(18,2), Actual_Labor_Cost DOUBLE, Actual_Labor_Unit DOUBLE,
  Actual_material_Cost DOUBLE, Actual_Non_Labour_Cost DOUBLE, Actual_Non_Labour_Unit DOUBLE, Actual_Expense_Cost DOUBLE,
  Budget_Labor_Cost DECIMAL(18,2), Budget_Labor_Unit DOUBLE, Budget_Material_Cost DECIMAL(18,2),
  Budget_Non_Labor_cost DECIMAL(18,2), Budget_Non_Labor_Unit DOUBLE, Budget_Expense_Cost DECIMAL(18,2),
  CreatedBy VARCHAR(255), CreatedOn DATETIME, UpdatedBy VARCHAR(255), UpdatedOn DATETIME, IsDeleted TINYINT(1) NOT NULL DEFAULT 0
);

-- The P6 SQL Server credentials (stored encrypted by the caller).
CREATE TABLE IF NOT EXISTS ServerP6Info (
  ID INT AUTO_INCREMENT PRIMARY KEY, Project_ID INT,
  DatabaseName VARCHAR(255), ServerName VARCHAR(255), UserName VARCHAR(1000), Password VARCHAR(1000),
  CreatedBy VARCHAR(255), CreatedOn DATETIME
);

-- Rows belonging to a project (Projects.ID), removed with it by DeleteProjectsAndRelation.
CREATE TABLE IF NOT EXISTS FileReferences (ID INT AUTO_INCREMENT PRIMARY KEY, Project_ID INT NOT NULL);
CREATE TABLE IF NOT EXISTS UDFActivityCodeTables (ID INT AUTO_INCREMENT PRIMARY KEY, Project_ID INT NOT NULL);
CREATE TABLE IF NOT EXISTS UDFEPSTables (ID INT AUTO_INCREMENT PRIMARY KEY, Project_ID INT NOT NULL);
CREATE TABLE IF NOT EXISTS TaskTables (ID INT AUTO_INCREMENT PRIMARY KEY, Project_ID INT NOT NULL);
CREATE TABLE IF NOT EXISTS ResourceTables (ID INT AUTO_INCREMENT PRIMARY KEY, Project_ID INT NOT NULL);
CREATE TABLE IF NOT EXISTS SuccessorTables (ID INT AUTO_INCREMENT PRIMARY KEY, Project_ID INT NOT NULL);
CREATE TABLE IF NOT EXISTS PredecessorTables (ID INT AUTO_INCREMENT PRIMARY KEY, Project_ID INT NOT NULL);
