// Stands in for the Infragistics tile manager (Infragistics.Controls.Layouts: XamTileManager, XamTile,
// TileClosedEventArgs), compile-only: the manager is a plain ItemsControl holding its tiles; the attached
// Column, Row and ColumnSpan are kept on each tile (ColumnSpan 1 unless set); nothing is laid out or closed.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Layouts
{
    public class XamTileManager : ItemsControl
    {
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.RegisterAttached("Column", typeof(int), typeof(XamTileManager), new PropertyMetadata(0));
        public static readonly DependencyProperty RowProperty =
            DependencyProperty.RegisterAttached("Row", typeof(int), typeof(XamTileManager), new PropertyMetadata(0));
        public static readonly DependencyProperty ColumnSpanProperty =
            DependencyProperty.RegisterAttached("ColumnSpan", typeof(int), typeof(XamTileManager), new PropertyMetadata(1));

        public static void SetColumn(DependencyObject d, int value) { d.SetValue(ColumnProperty, value); }
        public static void SetRow(DependencyObject d, int value) { d.SetValue(RowProperty, value); }
        public static int GetColumnSpan(DependencyObject d) { return (int)d.GetValue(ColumnSpanProperty); }
        public static void SetColumnSpan(DependencyObject d, int value) { d.SetValue(ColumnSpanProperty, value); }

        public event EventHandler<TileClosedEventArgs> TileClosed;
    }

    public class XamTile : HeaderedContentControl { }

    public class TileClosedEventArgs : EventArgs { }
}
