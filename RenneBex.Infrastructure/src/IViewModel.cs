/*
 * Minimal view-model contract whose only member is a settable Title string.
 */
namespace RenneBex.Infrastructure
{
    public interface IViewModel  
    {
        string Title { get; set; }
    }
}
