using System.Runtime.InteropServices;
using Xunit;

namespace RenneBex.Tests
{
    /// <summary>
    /// A fact that needs the native SQLite library. The served System.Data.SQLite package carries no Arm
    /// build of it, so on an Arm machine the test is skipped with that reason.
    /// </summary>
    public sealed class SqliteFactAttribute : FactAttribute
    {
        public SqliteFactAttribute()
        {
            Architecture arch = RuntimeInformation.ProcessArchitecture;
            if (arch == Architecture.Arm || arch == Architecture.Arm64)
                Skip = "The served SQLite package has no native SQLite library for Arm.";
        }
    }
}
