using Infragistics.Controls.Schedules;

namespace RenneBex.Services
{
    /// <summary>
    /// A task read from a project file with the Ids of its predecessors ("3,7"), for linking
    /// the tasks once all are read.
    /// </summary>
    public class PredSuccModelMPP
    {
        public string PredSuccList { get; set; }
        public ProjectTask Task { get; set; }
    }
}
