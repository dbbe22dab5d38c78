/*
 * Plain data classes for a user-defined field setup tied to a file, given by name, path and type.
 * The container holds two kinds of column rows and a dictionary of update notes keyed by string.
 * Each note pairs UDF rows, with a selected type and code, their enable flags and the Gantt chart
 * columns offered for each, with activity-code rows carrying task and project ids plus code, type
 * and scope type. No class has logic, and every list, collection and dictionary starts null.
 */
using Infragistics.Controls.Grids;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RenneBex.Infrastructure.Setting
{
    public class UDFContainer
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }

        public string FileType { get; set; }

        public List<UDfPortFolioColumn> UDFXceColumnList { get; set; }

        public List<MsProjectColumn> MsXceColumnList { get; set; }

        public Dictionary<string,UDFUpdateNote> UDFDataDictionary { get; set; }
    }

    public class UDFUpdateNote
    {
        public List<UDFXgItem> UDFItemCollection { get; set; }

        public List<ActivityCodeItem> ActivityCodeCollection { get; set; }
    }

    public class UDfPortFolioColumn
    {
        public string SelectedUDFColumn { get; set; }

        public ObservableCollection<GanttChartColumn> UDFXceColumnItems { get; set; }
    }

    public class MsProjectColumn
    {
        public string SelectedUdfMsType { get; set; }

        public string SelectedUdfMsArea { get; set; }

        public bool IsEnableMsProjectAreaXce { get; set; }
    }

    public class UDFXgItem
    {
        public string SelectedUDFType { get; set; }

        public string SelectedUDFActivityCode { get; set; }

        public bool IsEnableXceType { get; set; }

        public bool IsEnableXceCode { get; set; }

        public ObservableCollection<GanttChartColumn> UDFTypeXceItems { get; set; }

        public ObservableCollection<GanttChartColumn> UDFActivityCodeXceItems { get; set; }
    }

    public class ActivityCodeItem
    {
        public int TaskId { get; set; }

        public string ActivityCode { get; set; }

        public string ActivityType { get; set; }

        public string ActivityScopeType { get; set; }

        public int ActivityProjectId { get; set; }
    }
}
