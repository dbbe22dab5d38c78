/*
 * Holds region names as static strings; XamRibbonRegionBehavior compares region names against
 * ContentRegion.
 */
namespace RenneBex.Infrastructure
{
    public class RegionNames
    {
        public RegionNames()
        {
            
        }

        public static string ContentRegion = "ContentRegion";
        public static string RibbonTabRegion = "RibbonTabRegion";
        public static string OutlookBarGroupRegion = "OutlookBarGroupRegion";
    }
}
