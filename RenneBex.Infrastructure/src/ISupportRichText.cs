/*
 * Contract for types exposing a settable Infragistics XamRichTextEditor instance.
 */
using Infragistics.Controls.Editors;

namespace RenneBex.Infrastructure
{
    public interface ISupportRichText
    {
        XamRichTextEditor RichTextEditor { get; set; }
    }
}
