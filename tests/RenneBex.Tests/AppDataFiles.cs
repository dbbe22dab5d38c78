using System;
using System.IO;

namespace RenneBex.Tests
{
    /// <summary>
    /// ProjectsService keeps its settings in the PortfolioProjectSolo folder of the user's application
    /// data (on Mono ~/.config). A test moves the entries it lets the service own aside, and Dispose
    /// puts them back.
    /// </summary>
    internal sealed class AppDataFiles : IDisposable
    {
        public static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PortfolioProjectSolo");
        private readonly string[] owned;
        private readonly string backup = Path.Combine(Folder, ".test-" + Guid.NewGuid().ToString("N"));

        public AppDataFiles(params string[] owned)
        {
            this.owned = owned;
            Directory.CreateDirectory(backup);
            foreach (string name in owned)
                Move(Path.Combine(Folder, name), Path.Combine(backup, name));
        }

        public void Dispose()
        {
            foreach (string name in owned)
            {
                string path = Path.Combine(Folder, name);
                if (Directory.Exists(path)) Directory.Delete(path, true);
                File.Delete(path);
                Move(Path.Combine(backup, name), path);
            }
            Directory.Delete(backup, true);
        }

        private static void Move(string from, string to)
        {
            if (File.Exists(from)) File.Move(from, to);
            else if (Directory.Exists(from)) Directory.Move(from, to);
        }
    }
}
