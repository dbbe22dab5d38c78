namespace RenneBex.Modules.Dashboard
{
    /// <summary>
    /// layout info class
    /// </summary>
    public class LayoutInfo
    {
        /// <summary>
        /// gets or sets layoutDescription
        /// </summary>
        public string layoutDescription { get; set; }

        /// <summary>
        /// gets or sets layoutData
        /// </summary>
        public string layoutData { get; set; }     
    }
}
