/*
 * Carries a domain string and a role string as plain settable properties.
 */
namespace RenneBex.Infrastructure.Setting
{
    public class ConfigurationModel
    {
        public string Domain { get; set; }
        public string Role { get; set; }
    }
}
