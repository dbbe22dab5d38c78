/*
 * Holds fixed display texts for outline choices: show, hide or all subtasks, and nine numbered
 * levels.
 */
namespace RenneBex.Infrastructure.Setting
{
    public class OutLineStrings
    {
        /// <summary>
        /// As const fields, these values are copied into any code that uses them at compile time.
        /// </summary>
        public const string Show_SubTasks = "Show Subtasks";
        public const string Hide_SubTasks = "Hide Subtasks";
        public const string All_SubTasks = "All SubTasks";
        public const string Level_1 = "Level 1";
        public const string Level_2 = "Level 2";
        public const string Level_3 = "Level 3";
        public const string Level_4 = "Level 4";
        public const string Level_5 = "Level 5";
        public const string Level_6 = "Level 6";
        public const string Level_7 = "Level 7";
        public const string Level_8 = "Level 8";
        public const string Level_9 = "Level 9";
    }
}
