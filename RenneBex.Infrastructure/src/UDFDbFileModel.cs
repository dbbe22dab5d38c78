/*
 * Describes one database file by name, path and file type.
 */
namespace RenneBex.Infrastructure
{
    public class UDFDbFileModel
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string FileType { get; set; }
    }
}
