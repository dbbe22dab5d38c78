/*
 * A ribbon-styled window exposed through IDialog; its explicit members forward Left, Top, Close
 * and Show straight to the window.
 */
using Infragistics.Windows.Ribbon;

namespace RenneBex.Infrastructure.Dialogs
{
    public partial class RibbonLessMessageBox : XamRibbonWindow, IDialog
    {
        public RibbonLessMessageBox()
        {
            InitializeComponent();
        }

        #region IDialog members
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

        /// <summary>
        /// This is Window's plain Show, with none of the view model hook-up or repositioning done
        /// by RibbonLessDialog.
        /// </summary>
        void IDialog.Show()
        {
            this.Show();
        }
        #endregion
    }
}
