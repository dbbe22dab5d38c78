// Stand-in for the Infragistics WPF DockManager (Infragistics.Windows.DockManager, xmlns
// http://infragistics.com/DockManager), compile-only. Panes collections hold what is added; nothing is laid
// out. SaveLayout writes the named content panes (<xamDockManager><contentPanes><contentPane name=".."/>);
// LoadLayout places nothing.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Infragistics.Windows.DockManager.Events;

[assembly: XmlnsDefinition("http://infragistics.com/DockManager", "Infragistics.Windows.DockManager")]

namespace Infragistics.Windows.DockManager
{
    public enum PaneCloseAction { HidePane, RemovePane }

    public class XamDockManager : ContentControl
    {
        public ObservableCollection<SplitPane> Panes { get; } = new ObservableCollection<SplitPane>();
        /// <summary>
        /// Never raised by this stub, unlike the real dock manager when a floating pane's window
        /// loads.
        /// </summary>
        public event EventHandler<PaneToolWindowEventArgs> ToolWindowLoaded;
        public void SaveLayout(Stream stream)
        {
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { CloseOutput = false }))
            {
                writer.WriteStartElement("xamDockManager");
                writer.WriteStartElement("contentPanes");
                foreach (ContentPane pane in Panes.SelectMany(split => split.Panes).OfType<ContentPane>())
                {
                    writer.WriteStartElement("contentPane");
                    writer.WriteAttributeString("name", pane.Name);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Does nothing, so a saved layout is never restored; the real XamDockManager rebuilds its
        /// panes from the layout XML.
        /// </summary>
        public void LoadLayout(Stream stream) { }
    }

    public class SplitPane : Control
    {
        public ObservableCollection<FrameworkElement> Panes { get; } = new ObservableCollection<FrameworkElement>();
    }

    public class ContentPane : HeaderedContentControl
    {
        public object TabHeader { get; set; }
        public PaneCloseAction CloseAction { get; set; }
    }

    public class PaneToolWindow : Window
    {
        public bool UseOSNonClientArea { get; set; }
    }
}

namespace Infragistics.Windows.DockManager.Events
{
    public class PaneToolWindowEventArgs : RoutedEventArgs
    {
        public PaneToolWindowEventArgs(PaneToolWindow window) { Window = window; }
        public PaneToolWindow Window { get; }
    }
}
