namespace RenneBex.Infrastructure.Setting
{
    /// <summary>
    /// Project Column
    /// </summary>
    public static class ProjectGanttColumnSetting
    {
        /// <summary>
        /// The P r o j e c t_ I d
        /// </summary>
        public const string PROJECT_ID = "PROJECT_ID";
        /// <summary>
        /// The P r o j e c t_ N a m e
        /// </summary>
        public const string PROJECT_NAME = "PROJECT_NAME";
        /// <summary>
        /// The P l a n n e d_ S t a r t_ D a t e
        /// </summary>
        public const string PLANNED_START_DATE = "PLANNED_START_DATE";
        /// <summary>
        /// The S c h e d u l e d_ F i n i s h_ D a t e
        /// </summary>
        public const string SCHEDULED_FINISH_DATE = "SCHEDULED_FINISH_DATE";
        /// <summary>
        /// The A c t u a l_ S t a r t
        /// </summary>
        public const string ACTUAL_START = "ACTUAL_START";
        /// <summary>
        /// The A c t u a l_ F i n i s h
        /// </summary>
        public const string ACTUAL_FINISH = "ACTUAL_FINISH";
        /// <summary>
        /// The M u s t_ F i n i s h_ B y
        /// </summary>
        public const string MUST_FINISH_BY = "MUST_FINISH_BY";
        /// <summary>
        /// The A t_ C o m p l e t i o n_ D u r a t i o n
        /// </summary>
        public const string AT_COMPLETION_DURATION = "AT_COMPLETION_DURATION";
        /// <summary>
        /// The R e m a i n i n g_ D u r a t i o n
        /// </summary>
        public const string REMAINING_DURATION = "REMAINING_DURATION";
        /// <summary>
        /// The A c t u a l_ D u r a t i o n
        /// </summary>
        public const string ACTUAL_DURATION = "ACTUAL_DURATION";
        /// <summary>
        /// The A d d e d_ B y
        /// </summary>
        public const string ADDED_BY = "ADDED_BY";
        /// <summary>
        /// The D a t e_ A d d e d
        /// </summary>
        public const string DATE_ADDED = "DATE_ADDED";
        /// <summary>
        /// The L a s t_ U p d a t e d
        /// </summary>
        public const string LAST_UPDATED = "LAST_UPDATED";
        /// <summary>
        /// The D a t a_ D a t e
        /// </summary>
        public const string DATA_DATE = "DATA_DATE";
        /// <summary>
        /// The O r i g i n a l_ B u d g e t
        /// </summary>
        public const string ORIGINAL_BUDGET = "ORIGINAL_BUDGET";
        /// <summary>
        /// The P a r e n t_ W b s
        /// </summary>
        public const string PARENT_WBS = "PARENT_WBS";
        /// <summary>
        /// The B a s e l i n e_ S t a r t_ D a t e
        /// </summary>
        public const string BASELINE_START_DATE = "BASELINE_START_DATE";
        /// <summary>
        /// The B a s e l i n e_ F i n i s h_ D a t e
        /// </summary>
        public const string BASELINE_FINISH_DATE = "BASELINE_FINISH_DATE";
        /// <summary>
        /// The B a s e l i n e_ D u r a t i o n
        /// </summary>
        public const string BASELINE_DURATION = "BASELINE_DURATION";
        /// <summary>
        /// The T o t a l_ F l o a t
        /// </summary>
        public const string TOTAL_FLOAT = "TOTAL_FLOAT";
        /// <summary>
        /// The B u d g e t_ L a b o r_ C o s t
        /// </summary>
        public const string BUDGET_LABOR_COST = "BUDGET_LABOR_COST";
        /// <summary>
        /// The A c t u a l_ L a b o r_ C o s t
        /// </summary>
        public const string ACTUAL_LABOR_COST = "ACTUAL_LABOR_COST";
        /// <summary>
        /// The B u d g e t_ L a b o r_ U n i t
        /// </summary>
        public const string BUDGET_LABOR_UNIT = "BUDGET_LABOR_UNIT";
        /// <summary>
        /// The A c t u a l_ L a b o r_ U n i t
        /// </summary>
        public const string ACTUAL_LABOR_UNIT = "ACTUAL_LABOR_UNIT";
        /// <summary>
        /// The B u d g e t_ M a t e r i a l_ C o s t
        /// </summary>
        public const string BUDGET_MATERIAL_COST = "BUDGET_MATERIAL_COST";
        /// <summary>
        /// The A c t u a l_ M a t e r i a l_ C o s t
        /// </summary>
        public const string ACTUAL_MATERIAL_COST = "ACTUAL_MATERIAL_COST";
        /// <summary>
        /// The B u d g e t_ N o n_ L a b o u r_ C o s t
        /// </summary>
        public const string BUDGET_NON_LABOUR_COST = "BUDGET_NON_LABOUR_COST";
        /// <summary>
        /// The A c t u a l_ N o n_ L a b o u r_ C o s t
        /// </summary>
        public const string ACTUAL_NON_LABOUR_COST = "ACTUAL_NON_LABOUR_COST";
        /// <summary>
        /// The B u d g e t_ N o n_ L a b o u r_ U n i t
        /// </summary>
        public const string BUDGET_NON_LABOUR_UNIT = "BUDGET_NON_LABOUR_UNIT";
        /// <summary>
        /// The A c t u a l_ N o n_ L a b o u r_ U n i t
        /// </summary>
        public const string ACTUAL_NON_LABOUR_UNIT = "ACTUAL_NON_LABOUR_UNIT";
        /// <summary>
        /// The B u d g e t_ E x p e n s e_ C o s t
        /// </summary>
        public const string BUDGET_EXPENSE_COST = "BUDGET_EXPENSE_COST";
        /// <summary>
        /// The A c t u a l_ E x p e n s e_ C o s t
        /// </summary>
        public const string ACTUAL_EXPENSE_COST = "ACTUAL_EXPENSE_COST";
        /// <summary>
        /// the P R O J E C T_ T Y P E
        /// </summary>
        public const string PROJECT_TYPE = "PROJECT_TYPE";
        /// <summary>
        /// the L O C A T I O N
        /// </summary>
        public const string LOCATION = "LOCATION";
        /// <summary>
        /// the D E F A U L T_ C A L E N D E R
        /// </summary>
        public const string DEFAULT_CALENDER = "DEFAULT_CALENDER";
        /// <summary>
        /// the C A L E N D E R_ N A M E
        /// </summary>
        public const string CALENDER_NAME = "CALENDER_NAME";
        /// <summary>
        /// the P R O J_ C A T G_ T Y P E
        /// </summary>
        public const string PROJ_CATG_TYPE = "PROJ_CATG_TYPE";
        
        /// <summary>
        /// the p r o j e c t_ l o c a t i o n.
        /// </summary>
        public const string PROJECT_LOCATION = "PROJECT_LOCATION";
    }
}
