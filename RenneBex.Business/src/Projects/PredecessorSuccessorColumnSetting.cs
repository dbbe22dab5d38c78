/*
 * Names schedule columns as string constants whose values repeat their identifiers, including the
 * FINSIH spelling in EARLY_FINSIH and LATE_FINSIH. Being const, the values are copied into calling
 * assemblies at build time, so changing one needs those assemblies rebuilt.
 */
namespace RenneBex.Business.Projects
{
    public class PredecessorSuccessorColumnSetting
    {
         public const string PROJECT_ID = "PROJECT_ID";
        public const string WBS_NAME = "WBS_NAME";
        public const string ACTIVITY_ID = "ACTIVITY_ID";
        public const string ACTIVITY_NAME = "ACTIVITY_NAME";
        public const string ACTIVITY_STATUS = "ACTIVITY_STATUS";
        public const string RELATIONS = "RELATIONS";
        public const string LAG = "LAG";
        public const string RESOURCE_NAME = "RESOURCE_NAME";
        public const string CRITICAL = "CRITICAL";
        public const string DRIVING = "DRIVING";
        public const string TOTAL_FLOAT = "TOTAL_FLOAT";
        public const string FREE_FLOAT = "FREE_FLOAT";
        public const string REMAINING_DURATION = "REMAINING_DURATION";
        public const string START = "START";
        public const string FINISH = "FINISH";
        public const string EARLY_START = "EARLY_START";
        public const string EARLY_FINSIH = "EARLY_FINSIH";
        public const string LATE_START = "LATE_START";
        public const string LATE_FINSIH = "LATE_FINSIH";
    }
}
