/*
 * Holds page-setup choices for printing: four margins, orientation, border, header and footer
 * text, three flags choosing which content to print, two page templates and paper details typed
 * after System.Drawing.Printing. Each setter stores the value and then raises PropertyChanged with
 * the property's own name, even when the value is unchanged, so any bound view refreshes. No
 * setter validates its input.
 */
using System.ComponentModel;
using System.Windows;
using System.Drawing.Printing;
using System.Runtime.Serialization;

namespace RenneBex.Infrastructure.Setting
{
    public class PageSetUpModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            // Raising only when a handler is attached avoids invoking a null delegate.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private double marginLeft;
        private double marginRight;
        private double marginTop;
        private double marginBottom;
        private string orientation;
        private string border;
        private string header;
        private string footer;
        private bool activityTable;
        private bool allColumns;
        private bool ganttChart;

        /// <summary>
        /// A DataTemplate is a WPF UI object, so IgnoreDataMember makes a data contract serializer
        /// leave this property and the footer template out of saved settings.
        /// </summary>
        [IgnoreDataMember]
        public DataTemplate PageHeaderTemplate
        {
            get { return headerTemplate; }
            set
            {
                headerTemplate = value;
                NotifyPropertyChanged("PageHeaderTemplate");
            }
        }

        [IgnoreDataMember]
        public DataTemplate PageFooterTemplate
        {
            get { return footerTemplate; }
            set
            {
                footerTemplate = value;
                NotifyPropertyChanged("PageFooterTemplate");
            }
        }

        /// <summary>
        /// GanttChart, ActivityTable and AllColumns are independent flags. No code here stops all
        /// three from being true or all false at once.
        /// </summary>
        public bool GanttChart
        {
            get { return ganttChart; }
            set
            {
                ganttChart = value;
                NotifyPropertyChanged("GanttChart");
            }
        }

        public bool ActivityTable
        {
            get { return activityTable; }
            set
            {
                activityTable = value;
                NotifyPropertyChanged("ActivityTable");
            }
        }

        public bool AllColumns
        {
            get { return allColumns; }
            set
            {
                allColumns = value;
                NotifyPropertyChanged("AllColumns");
            }
        }

        public string Border
        {
            get { return border; }
            set
            {
                border = value;
                NotifyPropertyChanged("Border");
            }
        }

        /// <summary>
        /// Orientation is free text rather than an enum, so any string, including null or an empty
        /// string, is stored and announced as is.
        /// </summary>
        public string Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                NotifyPropertyChanged("Orientation");
            }
        }

        /// <summary>
        /// Margins take any double, including negative values or NaN. Each of the four sides is
        /// stored and notified separately.
        /// </summary>
        public double MarginLeft
        {
            get { return marginLeft; }
            set
            {
                marginLeft = value;
                NotifyPropertyChanged("MarginLeft");
            }
        }

        public double MarginRight
        {
            get { return marginRight; }
            set
            {
                marginRight = value;
                NotifyPropertyChanged("MarginRight");
            }
        }

        public double MarginTop
        {
            get { return marginTop; }
            set
            {
                marginTop = value;
                NotifyPropertyChanged("MarginTop");
            }
        }

        public double MarginBottom
        {
            get { return marginBottom; }
            set
            {
                marginBottom = value;
                NotifyPropertyChanged("MarginBottom");
            }
        }

        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                NotifyPropertyChanged("Header");
            }
        }

        public string Footer
        {
            get { return footer; }
            set
            {
                footer = value;
                NotifyPropertyChanged("Footer");
            }
        }

        /// <summary>
        /// These backing fields are public, so code that writes them directly changes the value
        /// without raising PropertyChanged, and bound views stay stale until a setter runs.
        /// </summary>
        public string _paperName;
        public int _rawKind;
        public int _height;
        public int _width;
        public PaperKind _kind;
        public string PaperName
        {
            get { return _paperName; }
            set
            {
                _paperName = value;
                NotifyPropertyChanged("PaperName");
            }
        }

        /// <summary>
        /// RawKind and Kind are stored independently. Setting one does not update the other, so
        /// they can disagree.
        /// </summary>
        public int RawKind
        {
            get { return _rawKind; }
            set
            {
                _rawKind = value;
                NotifyPropertyChanged("RawKind");
            }
        }

        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                NotifyPropertyChanged("Height");
            }
        }

        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                NotifyPropertyChanged("Width");
            }
        }

        /// <summary>
        /// Kind uses the System.Drawing.Printing PaperKind enum. Its default, the enum's zero
        /// value, stays until a caller assigns one.
        /// </summary>
        public PaperKind Kind
        {
            get { return _kind; }
            set
            {
                _kind = value;
                NotifyPropertyChanged("Kind");
            }
        }

        /// <summary>
        /// These fields back PageHeaderTemplate and PageFooterTemplate above and start as null
        /// until a template is assigned.
        /// </summary>
        private DataTemplate headerTemplate;
        private DataTemplate footerTemplate;
    }
}
