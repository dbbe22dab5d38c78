/*
 * Offers a fixed list of twelve outline choices and publishes the chosen one as an integer on
 * OutlineEvent. SelectedLevel drives OkCommand's can-execute, so Ok is enabled only once a choice
 * exists. Ok publishes and then closes the dialog, while Cancel only closes it. The view's
 * double-click handler calls SetOutlineLevelToGantt directly, after its own null check.
 */
using System.Collections.Generic;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;

namespace RenneBex.Modules.Activities.Views
{
    public class OutLineViewModel : ActivitiesViewModelBase
    {
        #region Fileds

        protected IProjectReaderService _projectReader;
        private List<OutlineLevel> _outLineItems;
        private OutlineLevel _selectedLevel;

        #endregion

        #region Commands

        public DelegateCommand<RibbonLessDialog> OkCommand { get; private set; }

        public DelegateCommand<RibbonLessDialog> CancelCommand { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Private copy of the aggregator, used only to publish OutlineEvent.
        /// </summary>
        private IEventAggregator _eventAggregatorObj { get; set; }

        public List<OutlineLevel> OutlineItems
        {
            get { return _outLineItems; }
            set
            {
                if (_outLineItems != value)
                {
                    _outLineItems = value;
                    OnPropertyChanged("OutlineItems");
                }
            }
        }

        public OutlineLevel SelectedLevel
        {
            get { return _selectedLevel; }
            set
            {
                if (_selectedLevel != value)
                {
                    _selectedLevel = value;
                    OnPropertyChanged("SelectedLevel");
                    // This makes bound Ok buttons re-query CanExecuteOkCommand, enabling or
                    // disabling them as the selection changes.
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #endregion

        #region Constructor

        public OutLineViewModel(IEventAggregator eventAggregator, IDialogService dialogService, ILoggerFacade logger, IProjectsService projectsService,
   IProjectReaderService projectReader, IMessageBoxService messageBoxService)
            : base(eventAggregator, dialogService, logger, projectsService, projectReader, messageBoxService)
        {
            _eventAggregatorObj = eventAggregator;
            OkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);
            FillOutlineListView();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The order is three subtask actions followed by levels 1 to 9. Each OutlineItemText must
        /// match a case label in SetOutlineLevelToGantt exactly, because the text is the only key
        /// for the mapping.
        /// </summary>
        private void FillOutlineListView()
        {
            OutlineItems = new List<OutlineLevel>();
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Show Subtasks", ImagePath = "/RenneBex.Modules.Activities;component/Images/outLine_add-16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Hide Subtasks", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_minus16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "All SubTasks", ImagePath = "/RenneBex.Modules.Activities;component/Images/outLine_plus-16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Level 1", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_level_16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Level 2", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_level_16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Level 3", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_level_16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Level 4", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_level_16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Level 5", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_level_16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Level 6", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_level_16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Level 7", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_level_16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Level 8", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_level_16x16.png" });
            OutlineItems.Add(new OutlineLevel() { OutlineItemText = "Level 9", ImagePath = "/RenneBex.Modules.Activities;component/Images/outline_level_16x16.png" });
        }

        #endregion

        #region OutlineLevel Class

        /// <summary>
        /// A list entry. ImagePath is a pack-style resource path for the icon, and OutlineItemText
        /// is both the label and the lookup key.
        /// </summary>
        public class OutlineLevel
        {
            public string ImagePath { get; set; }

            public string OutlineItemText { get; set; }

        }

        #endregion

        #region Private Methods


        private bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            return true;
        }

        private void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            dialog.Close();
        }

        /// <summary>
        /// Ok stays disabled until an item is selected. This guards SetOutlineLevelToGantt, which
        /// dereferences SelectedLevel.
        /// </summary>
        private bool CanExecuteOkCommand(RibbonLessDialog dialog)
        {
            if (SelectedLevel != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Publishes before closing, so subscribers handle the level while the dialog is still
        /// open.
        /// </summary>
        private void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            SetOutlineLevelToGantt();
            dialog.Close();
        }

        /// <summary>
        /// Maps the selected text to a number. "Level n" becomes n, so "Level 4" becomes 4. "Show
        /// Subtasks" becomes 10, "Hide Subtasks" 11 and "All SubTasks" 12. Text matching no case
        /// publishes 0. SelectedLevel must not be null.
        /// </summary>
        public void SetOutlineLevelToGantt()
        {
            int level = 0;
            switch (SelectedLevel.OutlineItemText)
            {
                case "Level 1":
                    level = 1;
                    break;
                case "Level 2":
                    level = 2;
                    break;
                case "Level 3":
                    level = 3;
                    break;
                case "Level 4":
                    level = 4;
                    break;
                case "Level 5":
                    level = 5;
                    break;
                case "Level 6":
                    level = 6;
                    break;
                case "Level 7":
                    level = 7;
                    break;
                case "Level 8":
                    level = 8;
                    break;
                case "Level 9":
                    level = 9;
                    break;
                case "Show Subtasks":
                    level = 10;
                    break;
                case "Hide Subtasks":
                    level = 11;
                    break;
                case "All SubTasks":
                    level = 12;
                    break;
            }
            // The level is published even when it is 0.
            _eventAggregatorObj.GetEvent<OutlineEvent>().Publish(level);
        }
        #endregion
    }
}
