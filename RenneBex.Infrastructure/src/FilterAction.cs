/*
 * Fixed string names for three filter actions: clear, confirm and cancel.
 */
namespace RenneBex.Infrastructure
{
    public class FilterAction
    {
        public const string Clear = "Clear";
        public const string Ok = "Ok";
        public const string Cancel = "Cancel";
    }
}
