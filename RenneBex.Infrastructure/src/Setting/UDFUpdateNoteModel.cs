/*
 * Holds two lists of UserDefinedField rows next to a single set of the seven selection strings
 * that each row carries; all are settable properties that start null.
 */
using Infragistics.Controls.Grids;
using System.Collections.Generic;

namespace RenneBex.Infrastructure.Setting
{
    public class UDFUpdateNoteModel
    {
        public List<UserDefinedField> MSProjectUDFItems { get; set; }

        public List<UserDefinedField> PrimaveraUDFItems { get; set; }

        public string SelectedRenneBex { get; set; }

        public string SelectedPrimavera { get; set; }

        public string PrimaveraSelectedType { get; set; }

        public string PrimaveraSelectedDBFile { get; set; }

        public string PrimaveraSelectedDBFileType { get; set; }

        public string SelectedMsProjectType { get; set; }

        public string SelectedMsProjectArea { get; set; }
    }
}
