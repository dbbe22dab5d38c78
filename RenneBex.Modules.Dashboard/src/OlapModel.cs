/*
 * Mutable payload passed through ConfigPivot and ConfigReport, carrying the requested action
 * together with the OLAP panel, its view definition, the source file and the dock layout extracted
 * from a loaded report.
 */
using C1.WPF.Olap;

namespace RenneBex.Modules.Dashboard
{
    public class OlapModel
    {
        public C1OlapPanel olapPanel { get; set; }

        public C1OlapChart olapChart { get; set; }

        public ReportOptions reportOptions { get; set; }

        public string action { get; set; }

        /// <summary>
        /// On Load this first holds the whole file text; on Save it holds the panel's current
        /// ViewDefinition.
        /// </summary>
        public string viewDefinition { get; set; }

        public string filePath { get; set; }

        public string chartType { get; set; }

        /// <summary>
        /// Set only on Load, from the outer XML of the xamDockManager element under the
        /// DashboardLayout root.
        /// </summary>
        public string dockLayoutData { get; set; }
    }
}
