/*
 * Gives ProjectTask code one shared storage-properties Info object, reached through the static
 * Instance property that reads the g_instance field.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
    public partial class ProjectTask : PropertyChangeNotifierExtended, IProjectTask
    {
        #region StorageProps

        internal static partial class StorageProps
        {
            #region Info

			internal partial class Info : GanttStoragePropsInfo<ProjectTask>
            {
                /// <summary>
                /// Singleton instance for <see cref="ProjectTask"/> class.
                /// </summary>
                internal static Info Instance
                {
                    // The getter creates nothing; every caller receives whatever g_instance holds
                    // at the time of the call.
                    get { return Info.g_instance; }
                }
            }
            #endregion //Info
        }
        #endregion //StorageProps
    }
}
