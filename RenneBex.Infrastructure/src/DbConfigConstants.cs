/*
 * Holds the fixed title text for the enterprise database connection dialog.
 */
namespace RenneBex.Infrastructure
{
    public class DbConfigConstants
    {
        public const string DialogTitle = "Connect to Enterprise database";
    }
}
