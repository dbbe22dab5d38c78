/*
 * Defines the three role values in the services namespace.
 */
namespace RenneBex.Services
{
    public enum Role
    {
        User,
        Organizer,
        OrganizerUser
    }
}
