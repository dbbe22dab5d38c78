/*
 * Exposes one static CompositeCommand, shared process-wide, that navigation commands can register
 * with.
 */
using Prism.Commands;

namespace RenneBex.Infrastructure
{
    public class Commands
    {
        public static CompositeCommand NavigateCommand = new CompositeCommand();
    }
}
