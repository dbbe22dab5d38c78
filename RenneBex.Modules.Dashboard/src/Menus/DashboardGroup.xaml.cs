/*
 * Code-behind for the dashboard's Outlook bar group, which hosts the OLAP panel and handles the
 * panel side of the dashboard events. On Save it copies the panel's view definition into the
 * OlapModel. On Load it reads the report XML, applies its C1OlapPage element to the panel and
 * extracts its xamDockManager element. Both paths then republish the model as ConfigReport.
 * ClearPivot empties the panel's fields, and UpdateDashboardData rebuilds the view model's data
 * source, then reapplies the previous field layout by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using C1.Olap;
using C1.WPF.Olap;
using Microsoft.Win32;
using Infragistics.Windows.OutlookBar;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using Prism.Events;
using RenneBex.Business.DashboardModels;
using System.Xml;

namespace RenneBex.Modules.Dashboard.Menus
{
    /// <summary>
    /// Interaction logic for DashboardGroup.xaml
    /// </summary>
    public partial class DashboardGroup : OutlookBarGroup, IOutlookBarGroup
    {
        private IEventAggregator _eventAggregator;

        public DashboardGroup(DashboardGroupViewModel viewModel, IEventAggregator eventAggregator)
        {
            InitializeComponent();
            DataContext = viewModel;
            _eventAggregator = eventAggregator;
            // Subscriptions are made in the constructor, so the group must exist before any of
            // these events is published for it to react.
            _eventAggregator.GetEvent<ConfigPivot>().Subscribe(ConfigOlapControls);
            _eventAggregator.GetEvent<ClearPivot>().Subscribe(ClearOlapPanel);
            _eventAggregator.GetEvent<UpdateDashboardData>().Subscribe(UpdateDataSource);
        }

        private void ClearOlapPanel(string action)
        {
            var olap = this.OlapPanel.OlapEngine;
            olap.ColumnFields.Clear();
            olap.FilterFields.Clear();
            olap.RowFields.Clear();
            olap.ValueFields.Clear();
        }

        #region Event Handlers
        private void ConfigOlapControls(OlapModel olapModel)
        {
            // Every ConfigReport subscriber receives the live panel reference, not only a snapshot
            // of its layout.
            olapModel.olapPanel = this.OlapPanel;
            if (olapModel.action == "Save")
            {
                olapModel.viewDefinition = this.OlapPanel.ViewDefinition;
                _eventAggregator.GetEvent<ConfigReport>().Publish(olapModel);
            }

            else if(olapModel.action == "Load")
            {
                try
                {
                    if (File.Exists(olapModel.filePath))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // With no resolver, external DTDs or entities referenced by the file are
                        // not fetched during Load.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.Load(olapModel.filePath);
                        // The root element must be the DashboardLayout element; a leading XML
                        // declaration or comment is skipped.
                        XmlNode file = xmlDoc.DocumentElement;
                        // If the root is not DashboardLayout, the panel is left unchanged but
                        // ConfigReport is still published, with viewDefinition holding the raw
                        // file text and dockLayoutData unset.
                        if (file.NodeType == XmlNodeType.Element && file.Name == DashboardParameters.LAYOUT_ROOT_ELEMENT)
                        {
                            // Only direct children are examined; if an element name repeats, the
                            // last occurrence wins.
                            foreach (XmlNode child in file.ChildNodes)
                            {
                                if (child.NodeType == XmlNodeType.Element && child.Name == DashboardParameters.OLAP_VIEW_DEFINITION_ELEMENT)
                                {
                                    this.OlapPanel.ViewDefinition = child.OuterXml;
                                }
                                else if (child.NodeType == XmlNodeType.Element && child.Name == DashboardParameters.DOCK_MANAGER_ELEMENT)
                                {
                                    olapModel.dockLayoutData = child.OuterXml;
                                }
                            }
                        }
                        _eventAggregator.GetEvent<ConfigReport>().Publish(olapModel);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in reading, parsing or applying the view definition ends in this
                    // message box, and ConfigReport is not published.
                    MsgBox.Show("Invalid report file", ex.Message, MessageBoxButtons.OK);
                }
            }
        }
        #endregion

        #region EventHandlers
        private void _dashboardTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the view model's OlapPanel reference pointing at this panel each time the panel
        /// updates.
        /// </summary>
        private void OlapPanel_Updated(object sender, EventArgs e)
        {
            DashboardGroupViewModel viewModel = this.DataContext as DashboardGroupViewModel;
            viewModel.OlapPanel = this.OlapPanel;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Must equal the name registered in DashboardModule.RegisterTypes.
        /// </summary>
        public string DefaultNavigationPath
        {
            get { return "InfraDockingDashboard"; }
        }

        #endregion

        private void UpdateDataSource(string action)
        {
            // The field lists are copied before InitializeDataSource replaces TaskCollection, so
            // the same layout can be reapplied afterwards.
            List<C1OlapField> columns = GetFields(this.OlapPanel.OlapEngine.ColumnFields);
            List<C1OlapField> filters = GetFields(this.OlapPanel.OlapEngine.FilterFields);
            List<C1OlapField> rows = GetFields(this.OlapPanel.OlapEngine.RowFields);
            List<C1OlapField> values = GetFields(this.OlapPanel.OlapEngine.ValueFields);
            DashboardGroupViewModel viewModel = this.DataContext as DashboardGroupViewModel;
            viewModel.InitializeDataSource();
            var olap = this.OlapPanel.OlapEngine;
            // BeginUpdate and EndUpdate group the field re-additions, and Update then recomputes
            // the OLAP results once.
            olap.BeginUpdate();
            SetFields(olap, OlapFieldType.Column, columns);
            SetFields(olap, OlapFieldType.Filter, filters);
            SetFields(olap, OlapFieldType.Row, rows);
            SetFields(olap, OlapFieldType.Value, values);
            olap.EndUpdate();
            this.OlapPanel.OlapEngine.Update();
        }

        /// <summary>
        /// Fields are re-added by name only. Any type other than Column, Filter or Row goes to
        /// ValueFields, so a name that no longer exists in the new data source may fail here.
        /// </summary>
        private void SetFields(C1OlapEngine olap, OlapFieldType type, List<C1OlapField> olapFields)
        {
            foreach(C1OlapField field in olapFields)
            {
                if(type == OlapFieldType.Column)
                {
                    olap.ColumnFields.Add(new string[]{field.Name});
                }
                else if(type == OlapFieldType.Filter)
                {
                    olap.FilterFields.Add(new string[] { field.Name });
                }
                else if (type == OlapFieldType.Row)
                {
                    olap.RowFields.Add(new string[] { field.Name });
                }
                else
                {
                    olap.ValueFields.Add(new string[] { field.Name });
                }
            }
        }

        /// <summary>
        /// Copies into a new list so the result does not change when the engine's own lists are
        /// later modified.
        /// </summary>
        private List<C1OlapField> GetFields(C1OlapFieldList fields)
        {
            List<C1OlapField> fieldsList = new List<C1OlapField>();
            foreach (C1OlapField field in fields)
            {
                fieldsList.Add(field);
            }
            return fieldsList;
        }
    }
}
