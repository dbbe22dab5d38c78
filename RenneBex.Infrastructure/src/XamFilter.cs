/*
 * Two process-wide flags mark whether filtering applies to activities or to projects; both start
 * false and nothing here keeps them exclusive.
 */
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Windows.DataPresenter.Events;
namespace RenneBex.Infrastructure
{
    public class XamFilter
    {
        #region XamFilter
  
        public static bool IsActivity = false;
        public static bool IsProject = false;

        #endregion XamFilter
    }
        
}
