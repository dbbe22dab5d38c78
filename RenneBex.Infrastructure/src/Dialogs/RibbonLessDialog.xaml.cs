/*
 * A ribbon-styled window that hosts navigated content in a region and ties the content's view
 * model to the window's lifetime. Its own Show, which hides Window.Show, expects content to have
 * been navigated in already. It finds the IDialogAware view model behind that content, subscribes
 * to its close request, applies its icon and follows its Title, then offsets the window from the
 * previous dialog. Closing is cancelled whenever the view model's CanCloseDialog refuses, and
 * Closed removes the close-request subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Infragistics.Windows.Ribbon;
using RenneBex.Infrastructure.Resources;

namespace RenneBex.Infrastructure.Dialogs
{
    public partial class RibbonLessDialog : XamRibbonWindow, IDialog
    {
        /// <summary>
        /// Set in Show, or in Closing for the database configuration title; read by Closing and
        /// Closed. Stays null when no IDialogAware data context was found.
        /// </summary>
        IDialogAware _viewModel;

        public RibbonLessDialog()
        {
            InitializeComponent();
            this.Closed += RibbonLessDialog_Closed;
            this.Closing += RibbonLessDialog_Closing;

            // We force the dialog to be 'SizeToContent', because the DialogService always requires dialogs to be of this type
            this.SizeToContent = SizeToContent.WidthAndHeight;
        }

        // IDialog
        public void Show()
        {
            base.Show();

            // Only a view already placed in the content region is inspected; with no content, only
            // positioning runs.
            FrameworkElement uiElement = _contentRegion.Content as FrameworkElement;

            if (uiElement != null)
            {
                // hook up close event if the IDialogAware is implemented
                _viewModel = uiElement.DataContext as IDialogAware;


                if(_viewModel != null)
                {
                    _viewModel.RequestClose += this.ViewModel_RequestClose;
                    // Hard cast: an IDialogAware data context must also derive from ViewModelBase,
                    // otherwise this throws InvalidCastException.
                    ViewModelBase vmBase = (ViewModelBase)uiElement.DataContext;

                    if(!string.IsNullOrEmpty(vmBase.IconSource))
                    {
                        // RelativeOrAbsolute accepts both absolute pack URIs and relative paths
                        // supplied by the view model.
                        var aUri = new Uri(vmBase.IconSource, UriKind.RelativeOrAbsolute);
                        this.Icon = BitmapFrame.Create(aUri);
                    }

                    // Only Title changes with a non-null value update the window caption.
                    vmBase.PropertyChanged +=((s, a)  =>
                        {
                        if(a.PropertyName == "Title" && vmBase.Title != null)
                        {
                            this.Title =  vmBase.Title;
                        }
                        
                        });

                    // Called after the handler above is attached, so any Title change it raises
                    // reaches the window.
                    vmBase.RefreshTitle();
                }                
            }

            CalculateDialogWindowsPosition();
        }

         /// <summary>
         /// Lets the view model close the window by raising RequestClose; the close still goes
         /// through the CanCloseDialog check in Closing.
         /// </summary>
         private void ViewModel_RequestClose()
        {
            this.Close();
        }

        private void RibbonLessDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RibbonLessDialog win = sender as RibbonLessDialog;

            // For the database configuration title (case-sensitive match), the view model is
            // looked up again from the region content. This lets the CanCloseDialog check work
            // even when Show never ran, as with ShowDialog.
            if (win.Title.Equals(ResourceStrings.DatabaseConfigDialog_Dialog_Title_Text))
            {
                FrameworkElement uiElement = _contentRegion.Content as FrameworkElement;

                if (uiElement != null)
                {
                    _viewModel = uiElement.DataContext as IDialogAware;


                    if (_viewModel != null && !_viewModel.CanCloseDialog())
                    {
                        e.Cancel = true;
                        return;
                    }                   
                }
            }


        
            // For all other titles, the check relies on the view model captured in Show. If that
            // is null, closing is always allowed.
            if (_viewModel != null && !_viewModel.CanCloseDialog())
            {
                e.Cancel = true;
            }
            

            
        }

        /// <summary>
        /// Detaches the RequestClose handler so the view model stops calling into this closed
        /// window.
        /// </summary>
        private void RibbonLessDialog_Closed(object sender, EventArgs e)
        {
            if (_viewModel != null)
            _viewModel.RequestClose -= this.ViewModel_RequestClose;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Windows positioning logic
        /// </summary>
        void CalculateDialogWindowsPosition()
        {
            // Finds this window's index i in the application's window list and, if i is greater
            // than 1, anchors it to the nearest earlier IDialog.
            var mainWdw = System.Windows.Application.Current.Windows;

            int i = 0;

            foreach (var w in mainWdw)
            {
                if (w is RenneBex.Infrastructure.Dialogs.IDialog && w == this)
                {
                    // Example: main window at index 0, a dialog at index 1 with Left 300 and Top
                    // 200, this window at index 2. The scan picks index 1 and places this window
                    // at Left 260, Top 240. At index 0 or 1, the position is left unchanged.
                    if (i > 1)
                    {
                        // j stops above 0, so the window at index 0 is never used as the anchor.
                        for (int j = i - 1; j > 0; j--)
                        {
                            if (mainWdw[j] is RenneBex.Infrastructure.Dialogs.IDialog)
                            {
                                var popupWdw = mainWdw[j];

                                this.Left = popupWdw.Left - 40;
                                this.Top = popupWdw.Top + 40;

                                break;
                            }
                        }

                        return;
                    }

                    break;
                }

                i++;
            }
        }

        #region IDialog members
        /// <summary>
        /// Explicit IDialog members forward to the Window's own Left, Top and Close.
        /// </summary>
        double IDialog.Left
        {
            get
            {
                return this.Left;
            }

            set
            {
                this.Left = value;
            }
        }

        double IDialog.Top
        {
            get
            {
                return this.Top;
            }

            set
            {
                this.Top = value;
            }
        }

        void IDialog.Close()
        {
            this.Close();
        }
        #endregion
    }
}
