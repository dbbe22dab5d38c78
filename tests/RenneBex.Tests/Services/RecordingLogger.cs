using System.Collections.Generic;
using Prism.Logging;

namespace RenneBex.Tests.Services
{
    /// <summary>The logger the services are given; keeps what they log so a test can read it.</summary>
    internal sealed class RecordingLogger : ILoggerFacade
    {
        public readonly List<string> Messages = new List<string>();

        public void Log(string message, Category category, Priority priority)
        {
            Messages.Add(message);
        }
    }
}
