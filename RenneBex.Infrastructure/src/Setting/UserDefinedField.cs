/*
 * One field-mapping row of seven settable strings, the same set UDFUpdateNoteModel carries beside
 * its lists.
 */
namespace RenneBex.Infrastructure.Setting
{
    public class UserDefinedField
    {
        public string SelectedRenneBex { get; set; }

        public string SelectedPrimavera { get; set; }

        public string PrimaveraSelectedType { get; set; }

        public string PrimaveraSelectedDBFile { get; set; }

        public string PrimaveraSelectedDBFileType { get; set; }

        public string SelectedMsProjectType { get; set; }

        public string SelectedMsProjectArea { get; set; }
    }
}
