// Stands in for ComponentOne TileView for WPF (C1.WPF.TileView: C1TileView, C1TileViewItem), compile-only:
// the tile view is a plain ItemsControl holding its items; an item keeps its minimized content, nothing is laid out.
using System.Windows.Controls;

namespace C1.WPF.TileView
{
    public class C1TileView : ItemsControl { }

    public class C1TileViewItem : HeaderedContentControl
    {
        public object ContentMinimized { get; set; }
    }
}
