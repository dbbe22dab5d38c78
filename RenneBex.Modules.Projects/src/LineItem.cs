namespace RenneBex.Modules.Projects
{
    /// <summary>
    /// One line of a web-address list (WebURLs.txt, WebRedirectURLs.txt): its zero-based line number
    /// and its text, as the list boxes of ProjectConfigurationView and WebProjectError show them.
    /// </summary>
    public class LineItem
    {
        public int LineNumber { get; set; }
        public string LineContent { get; set; }
    }
}
