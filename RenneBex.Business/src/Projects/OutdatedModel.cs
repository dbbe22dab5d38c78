/*
 * Pairs a StatusTypes value with a string reference id; both are plain settable properties.
 */
namespace RenneBex.Business.Projects
{
    public class OutdatedModel
    {
        public StatusTypes StatusType { get; set; }
        public string UniqueReferenceId { get; set; }
    }
}
