using Prism.Regions;

namespace RenneBex.Infrastructure.Prism
{
    /// <summary>
    /// IRegionManagerAware
    /// </summary>
    public interface IRegionManagerAware
    {
        /// <summary>
        /// Gets or sets the region manager.
        /// </summary>
        /// <value>
        /// The region manager.
        /// </value>
        IRegionManager RegionManager { get; set; }
    }
}
