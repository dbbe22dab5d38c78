/*
 * String constants naming the predecessor, successor, resource and UDF link groups; UDFLinks
 * differs in letter case from its value, UdfLinks.
 */
namespace RenneBex.Business.Projects
{
    public class ProjectTaskPredecessorsSuccessors
    {
        public const string Predecessors = "Predecessors";
        public const string Successors = "Successors";
        public const string Resources = "Resources";
        public const string UDFLinks = "UdfLinks";
    }
}
