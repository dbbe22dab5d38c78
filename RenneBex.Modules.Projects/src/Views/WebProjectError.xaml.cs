/*
 * Builds the rows of a WPF list view from a fixed array of URL strings as soon as the view is
 * constructed. Each string becomes one LineItem carrying its zero-based position and its text, and
 * the finished list is bound to webURLsListBox. Nothing is read from outside the class, so every
 * instance shows the same rows.
 */
using LogicNP.CryptoLicensing;
using Microsoft.Win32;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RenneBex.Modules.Projects.Views
{
    /// <summary>
    /// Interaction logic for WebProjectError.xaml
    /// </summary>
    public partial class WebProjectError : RenneBex.Infrastructure.ViewBase
    {
        /// <summary>
        /// Initializes a new instance of the WebProjectError class.
        /// </summary>
        public WebProjectError()
        {
            // This must run first, because webURLsListBox is only assigned while the XAML is
            // loaded here; filling the list before it would dereference a null control.
            InitializeComponent();

            // Filling the list in the constructor means the rows exist before the view is first
            // shown and are built once per instance.
            LoadGridWithErrorMessage();
        }

        /// <summary>
        /// Walks the array in order, pairing each string with a running counter, then binds the
        /// finished list in a single assignment.
        /// </summary>
        private void LoadGridWithErrorMessage()
        {
            // The array holds 32 entries in four identical groups of eight, and some groups repeat
            // an entry; duplicates are kept, so each occurrence becomes its own row.
            string[] lines = new string[] {"http://downloads.example/TestFiles/PPMDBSQLiteValidation.db",
                                            "http://downloads.example/TestFiles/PPMDBSQLiteValidation.db",
                                            "http://mirror.example/TestFiles/Portfolio%20Planner%20-%20Test%201a.mpp",
                                            "http://downloads.example/TestFiles/PP_T4.xer",
                                            "http://downloads.example/PPMDBSQLiteValidation.db",
                                            "http://mirror.example/Portfolio%20Planner%20-%20Test%201a.mpp",
                                            "http://downloads.example/PP_T4.xer",
                                            "https://cases.example/cases/PRJ-0001/Documents/Project Management/Schedule-0001.mpp",

                                            "http://downloads.example/TestFiles/PPMDBSQLiteValidation.db",
                                            "http://downloads.example/TestFiles/PPMDBSQLiteValidation.db",
                                            "http://mirror.example/TestFiles/Portfolio%20Planner%20-%20Test%201a.mpp",
                                            "http://downloads.example/TestFiles/PP_T4.xer",
                                            "http://downloads.example/PPMDBSQLiteValidation.db",
                                            "http://mirror.example/Portfolio%20Planner%20-%20Test%201a.mpp",
                                            "http://downloads.example/PP_T4.xer",
                                            "https://cases.example/cases/PRJ-0001/Documents/Project Management/Schedule-0001.mpp",

                                            "http://downloads.example/TestFiles/PPMDBSQLiteValidation.db",
                                            "http://downloads.example/TestFiles/PPMDBSQLiteValidation.db",
                                            "http://mirror.example/TestFiles/Portfolio%20Planner%20-%20Test%201a.mpp",
                                            "http://downloads.example/TestFiles/PP_T4.xer",
                                            "http://downloads.example/PPMDBSQLiteValidation.db",
                                            "http://mirror.example/Portfolio%20Planner%20-%20Test%201a.mpp",
                                            "http://downloads.example/PP_T4.xer",
                                            "https://cases.example/cases/PRJ-0001/Documents/Project Management/Schedule-0001.mpp",

                                            "http://downloads.example/TestFiles/PPMDBSQLiteValidation.db",
                                            "http://downloads.example/TestFiles/PPMDBSQLiteValidation.db",
                                            "http://mirror.example/TestFiles/Portfolio%20Planner%20-%20Test%201a.mpp",
                                            "http://downloads.example/TestFiles/PP_T4.xer",
                                            "http://downloads.example/PPMDBSQLiteValidation.db",
                                            "http://mirror.example/Portfolio%20Planner%20-%20Test%201a.mpp",
                                            "http://downloads.example/PP_T4.xer",
                                            "https://cases.example/cases/PRJ-0001/Documents/Project Management/Schedule-0001.mpp"};

            // The counter starts at zero, so numbering is zero-based: the first string gets 0 and
            // the last of the 32 gets 31.
            int count = 0;

            List<LineItem> lineItems = new List<LineItem>();

            foreach (string lineItemString in lines)
            {
                LineItem item = new LineItem();

                // The number records position in the array, not identity, so two rows with the
                // same text still get different numbers.
                item.LineNumber = count;
                item.LineContent = lineItemString;

                lineItems.Add(item);

                count++;
            }

            // Binding is done once, after the loop; a List raises no change notifications, so
            // items added to lineItems after this line would not appear.
            webURLsListBox.ItemsSource = lineItems;
        }
    }
}
