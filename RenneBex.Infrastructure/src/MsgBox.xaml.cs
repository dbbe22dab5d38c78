/*
 * Shows a modal message window in several layouts and reports which button closed it. Each static
 * Show variant builds a fresh window into the shared static _msgBox. It fills in the message text,
 * chooses which optional text elements appear, and sets the icon and owner before calling
 * InitButtons. InitButtons resets the shared _buttonResult, reveals one button panel and wires its
 * buttons to ButtonClick. ShowDialog blocks until ButtonClick or logintxtUser_Click writes
 * _buttonResult and closes the window, after which the returning variants hand that value back.
 * When an email must be confirmed, the OK button checks the typed address first and keeps the
 * window open if it is missing or malformed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Input;
using System.Text.RegularExpressions;

using RenneBex.Infrastructure.Dialogs;

using Infragistics.Controls.Schedules.Primitives;

using Infragistics.Windows.Ribbon;

namespace RenneBex.Infrastructure {
	/// <summary>
	/// Interaction logic for MsgBox.xaml
	/// </summary>
	public partial class MsgBox : XamRibbonWindow, IDialog {

		#region Fields

		/// <summary>
		/// Holds the window currently being built or shown. Every Show call overwrites it, and the
		/// static handlers reach controls only through it, so it must point at the open dialog when
		/// a button is clicked.
		/// </summary>
		private static MsgBox _msgBox;
		/// <summary>
		/// This is shared across calls and is reset when a dialog sets up its buttons. If a dialog
		/// closes without any button, such as by the title bar close box, None is returned.
		/// </summary>
		private static InteractionResult _buttonResult = InteractionResult.None;

		#endregion // Fields

		#region Constructor

		public MsgBox() {
			InitializeComponent();
		}

		#endregion // Constructor

		#region Event Handlers

		/// <summary>
		/// Sets the starting keyboard focus from the panel InitButtons made visible. It focuses the
		/// OK button of whichever OK panel is shown, then also asks for focus on both Yes buttons.
		/// </summary>
		private void XamRibbonWindow_Loaded(object sender, RoutedEventArgs e) {
			if(_oKStackPanel.Visibility == Visibility.Visible) {
				_msgBoxOkButton_1.Focus();
			}

			if(_oKCancelStackPanel.Visibility == Visibility.Visible) {
				_msgBoxOkButton_2.Focus();
			}

			_msgBoxYesButton_1.Focus();
			_msgBoxYesButton_2.Focus();
		}
		#endregion // Event Handlers

		#region Public Methods

		/// <summary>
		/// Message-only form with a single OK button and no returned result. The title is left as
		/// the window defines it.
		/// </summary>
		public static void Show(string message) {
			_msgBox = new MsgBox();
			_msgBox._txtblMessage.Text = message;
			_msgBox._txtboxMessage.Visibility = Visibility.Collapsed;
			_msgBox.mailToText.Visibility = Visibility.Collapsed;
			_msgBox._txtblBuyMessage.Visibility = Visibility.Collapsed;
			_msgBox._txtblBuyMessageUser.Visibility = Visibility.Hidden;
			_msgBox.pathToText.Visibility = Visibility.Collapsed;

            Uri iconUri = new Uri("pack://application:,,,/RenneBex.Infrastructure;component/Images/dah-logo-16.ico");
			_msgBox.Icon = BitmapFrame.Create(iconUri);

			InitButtons(MessageBoxButtons.Ok);
			_msgBox.ResizeMode = ResizeMode.NoResize;
			// Making the main window the owner ties this modal dialog to the main window.
			_msgBox.Owner = Application.Current.MainWindow;
			// Blocks until the window closes.
			_msgBox.ShowDialog();
		}

		/// <summary>
		/// Same as the message-only form, but with a caller-supplied title.
		/// </summary>
		public static void Show(string title, string message) {
			_msgBox = new MsgBox();
            _msgBox.Title = title;
			_msgBox._txtblMessage.Text = message;
			_msgBox._txtboxMessage.Visibility = Visibility.Collapsed;
			_msgBox.mailToText.Visibility = Visibility.Collapsed;
			_msgBox._txtblBuyMessage.Visibility = Visibility.Collapsed;
			_msgBox._txtblBuyMessageUser.Visibility = Visibility.Hidden;
			_msgBox.pathToText.Visibility = Visibility.Collapsed;

            Uri iconUri = new Uri("pack://application:,,,/RenneBex.Infrastructure;component/Images/dah-logo-16.ico");
			_msgBox.Icon = BitmapFrame.Create(iconUri);
			_msgBox.ResizeMode = ResizeMode.NoResize;
			_msgBox.Owner = Application.Current.MainWindow;

			InitButtons(MessageBoxButtons.Ok);
			_msgBox.ShowDialog();
		}

		/// <summary>
		/// Returns the result that ButtonClick stored. It returns None if the window was closed
		/// without a handled button.
		/// </summary>
		public static InteractionResult Show(string title, string message, MessageBoxButtons buttons) {
			_msgBox = new MsgBox();
			_msgBox._txtblMessage.Text = message;
			_msgBox._txtboxMessage.Visibility = Visibility.Collapsed;
			_msgBox.mailToText.Visibility = Visibility.Collapsed;
			_msgBox._txtblBuyMessage.Visibility = Visibility.Collapsed;
			_msgBox._txtblBuyMessageUser.Visibility = Visibility.Hidden;
			_msgBox.pathToText.Visibility = Visibility.Collapsed;
			_msgBox.Title = title;

            Uri iconUri = new Uri("pack://application:,,,/RenneBex.Infrastructure;component/Images/dah-logo-16.ico");
			_msgBox.Icon = BitmapFrame.Create(iconUri);
			_msgBox.ResizeMode = ResizeMode.NoResize;
			_msgBox.Owner = Application.Current.MainWindow;

			InitButtons(buttons);

			_msgBox.ShowDialog();

			return _buttonResult;
		}

        /// <summary>
        /// Email-entry layout. The optional text elements are Hidden rather than Collapsed, so they
        /// still take up layout space. The email box is shown and focused, and the error line stays
        /// collapsed until ButtonClick rejects the input.
        /// </summary>
        public static InteractionResult ShowEmailView(string title, string message, MessageBoxButtons buttons)
        {
            _msgBox = new MsgBox();
            _msgBox._txtblMessage.Text = message;
            _msgBox._txtboxMessage.Visibility = Visibility.Hidden;
            _msgBox.mailToText.Visibility = Visibility.Hidden;
            _msgBox._txtblBuyMessage.Visibility = Visibility.Hidden;
            _msgBox._txtblBuyMessageUser.Visibility = Visibility.Hidden;
            _msgBox.pathToText.Visibility = Visibility.Hidden; ;
            _msgBox._txtblEmailId.Visibility = Visibility.Collapsed;
            _msgBox._txtEmail.Visibility = Visibility.Visible;
            _msgBox._txtEmail.Focus();
            _msgBox._txtblErrorMessage.Visibility = Visibility.Collapsed;
            _msgBox.Title = title;

            Uri iconUri = new Uri("pack://application:,,,/RenneBex.Infrastructure;component/Images/dah-logo-16.ico");
            _msgBox.Icon = BitmapFrame.Create(iconUri);
            _msgBox.ResizeMode = ResizeMode.NoResize;
            _msgBox.Owner = Application.Current.MainWindow;

            InitButtons(buttons);

            _msgBox.ShowDialog();

            return _buttonResult;
        }

		/// <summary>
		/// Adds a clickable path line under the message. Clicking it opens Explorer on that path
		/// through pathToText_MouseLeftButtonDown.
		/// </summary>
		public static InteractionResult Show(string title, string message, string pathMessage, MessageBoxButtons buttons) {
			_msgBox = new MsgBox();
			_msgBox._txtblMessage.Text = message;
			_msgBox.pathToText.Text = pathMessage;
			_msgBox._txtboxMessage.Visibility = Visibility.Collapsed;
			_msgBox.mailToText.Visibility = Visibility.Collapsed;
			_msgBox._txtblBuyMessage.Visibility = Visibility.Collapsed;
			_msgBox._txtblBuyMessageUser.Visibility = Visibility.Hidden;
			_msgBox.pathToText.Visibility = Visibility.Visible;
			_msgBox.Title = title;

            Uri iconUri = new Uri("pack://application:,,,/RenneBex.Infrastructure;component/Images/dah-logo-16.ico");
			_msgBox.Icon = BitmapFrame.Create(iconUri);
			_msgBox.ResizeMode = ResizeMode.NoResize;
			_msgBox.Owner = Application.Current.MainWindow;

			InitButtons(buttons);

			_msgBox.ShowDialog();

			return _buttonResult;
		}

		/// <summary>
		/// Shows the editable text box, the mail link and _txtblBuyMessage, and hides
		/// _txtblBuyMessageUser.
		/// </summary>
		public static InteractionResult Show(string title, string message, string message1, string textMessage, MessageBoxButtons buttons, bool isShowTextboxFlag) {
			_msgBox = new MsgBox();
			_msgBox._txtblMessage.Text = message;
			_msgBox._txtblMessage1.Text = message1;
			_msgBox._txtboxMessage.Text = textMessage;
			_msgBox.mailToText.Visibility = System.Windows.Visibility.Visible;
			_msgBox._txtblBuyMessage.Visibility = Visibility.Visible;
			_msgBox._txtblBuyMessageUser.Visibility = System.Windows.Visibility.Hidden;
			_msgBox._txtboxMessage.Visibility = System.Windows.Visibility.Visible;
			_msgBox.pathToText.Visibility = Visibility.Collapsed;
			_msgBox.Title = title;

            Uri iconUri = new Uri("pack://application:,,,/RenneBex.Infrastructure;component/Images/dah-logo-16.ico");
			_msgBox.Icon = BitmapFrame.Create(iconUri);
			_msgBox.ResizeMode = ResizeMode.NoResize;
			_msgBox.Owner = Application.Current.MainWindow;

			InitButtons(buttons);

			_msgBox.ShowDialog();

			return _buttonResult;
		}

		/// <summary>
		/// Same layout as the six-argument form, but it swaps which text is shown:
		/// _txtblBuyMessageUser is visible and _txtblBuyMessage is hidden.
		/// </summary>
		public static InteractionResult Show(string title, string message, string message1, string textMessage, MessageBoxButtons buttons) {
			_msgBox = new MsgBox();
			_msgBox._txtblMessage.Text = message;
			_msgBox._txtblMessage1.Text = message1;
			_msgBox._txtboxMessage.Text = textMessage;
			_msgBox.mailToText.Visibility = System.Windows.Visibility.Visible;
			_msgBox._txtblBuyMessage.Visibility = Visibility.Hidden;
			_msgBox._txtblBuyMessageUser.Visibility = System.Windows.Visibility.Visible;
			_msgBox._txtboxMessage.Visibility = System.Windows.Visibility.Visible;
			_msgBox.pathToText.Visibility = Visibility.Collapsed;
			_msgBox.Title = title;

            Uri iconUri = new Uri("pack://application:,,,/RenneBex.Infrastructure;component/Images/dah-logo-16.ico");
			_msgBox.Icon = BitmapFrame.Create(iconUri);
			_msgBox.ResizeMode = ResizeMode.NoResize;
			_msgBox.Owner = Application.Current.MainWindow;

			InitButtons(buttons);

			_msgBox.ShowDialog();

			return _buttonResult;
		}

		/// <summary>
		/// Opens the link's address through the shell. Marking the event handled stops the
		/// hyperlink from trying to navigate itself.
		/// </summary>
		private void OnNavigate(object sender, RequestNavigateEventArgs e) {
			Process.Start(e.Uri.AbsoluteUri);
			e.Handled = true;
		}

		#endregion // Public Methods

		#region Private Methods

		/// <summary>
		/// Must run before ShowDialog, because ShowDialog blocks. Each case shows exactly one of
		/// the five panels and collapses the other four. A value outside these cases leaves the
		/// panels as the markup defines them and wires no handler.
		/// </summary>
		private static void InitButtons(MessageBoxButtons buttons) {
			_buttonResult = InteractionResult.None;
			switch(buttons) {
				case MessageBoxButtons.Ok:
					_msgBox._oKStackPanel.Visibility = System.Windows.Visibility.Visible;
					_msgBox._oKCancelStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._yesNoStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._yesNoCancelPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._continueReloadPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox.InitOKButton();
					break;
				case MessageBoxButtons.OkCancel:
					_msgBox._oKStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._oKCancelStackPanel.Visibility = System.Windows.Visibility.Visible;
					_msgBox._yesNoStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._yesNoCancelPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._continueReloadPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox.InitOKCancelButtons();
					break;
				case MessageBoxButtons.YesNo:
					_msgBox._oKStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._oKCancelStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._yesNoStackPanel.Visibility = System.Windows.Visibility.Visible;
					_msgBox._yesNoCancelPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._continueReloadPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox.InitYesNoButtons();
					break;
				case MessageBoxButtons.YesNoCancel:
					_msgBox._oKStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._oKCancelStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._yesNoStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._yesNoCancelPanel.Visibility = System.Windows.Visibility.Visible;
					_msgBox._continueReloadPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox.InitYesNoCancelButtons();
					break;
				case MessageBoxButtons.ContinueReload:
					_msgBox._oKStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._oKCancelStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._yesNoStackPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._yesNoCancelPanel.Visibility = System.Windows.Visibility.Collapsed;
					_msgBox._continueReloadPanel.Visibility = System.Windows.Visibility.Visible;
					_msgBox.InitContinueReloadButtons();
					break;
			}
		}

		/// <summary>
		/// Each Init method attaches ButtonClick only to the buttons of its own panel. Because
		/// every Show creates a new window, each handler is attached once per window.
		/// </summary>
		private void InitContinueReloadButtons() {
			_msgBoxContinueButton.Click += new RoutedEventHandler(ButtonClick);
			_msgBoxReloadButton.Click += new RoutedEventHandler(ButtonClick);
		}

		private void InitOKButton() {
			_msgBoxOkButton_1.Click += new RoutedEventHandler(ButtonClick);
		}

		private void InitOKCancelButtons() {
			_msgBoxOkButton_2.Click += new RoutedEventHandler(ButtonClick);
			_msgBoxCancelButton_1.Click += new RoutedEventHandler(ButtonClick);
		}

		private void InitYesNoButtons() {
			_msgBoxYesButton_1.Click += new RoutedEventHandler(ButtonClick);
			_msgBoxNoButton_1.Click += new RoutedEventHandler(ButtonClick);
		}

		private void InitYesNoCancelButtons() {
			_msgBoxYesButton_2.Click += new RoutedEventHandler(ButtonClick);
			_msgBoxNoButton_2.Click += new RoutedEventHandler(ButtonClick);
			_msgBoxCancelButton.Click += new RoutedEventHandler(ButtonClick);
		}

		/// <summary>
		/// Event fired when a button on the MessageBox is clicked
		/// </summary>
		private static void ButtonClick(object sender, EventArgs e) {
            // The cast assumes every wired sender is a Button. Its Tag string selects the result.
            Button b = (Button)sender;
            // A Tag matching no case leaves _buttonResult at None, and the window still closes.
            switch (b.Tag.ToString())
            {
                case "Yes":
                    _buttonResult = InteractionResult.Yes;
                    break;
                case "No":
                    _buttonResult = InteractionResult.No;
                    break;
                case "Cancel":
                    _buttonResult = InteractionResult.Cancel;
                    break;
                case "Continue":
                    _buttonResult = InteractionResult.Continue;
                    break;
                case "Reload":
                    _buttonResult = InteractionResult.Reload;
                    break;
                case "Ok":
                    // The email check runs only when three things hold:
                    // LicenseUpdater.TrialUserEmail equals the fixed value, the title is Confirm
                    // Email in any letter case, and hasClickedToUpgradeLicense is true. That flag
                    // is set by logintxtUser_Click. Otherwise OK simply records Ok and closes.
                    if (LicenseUpdater.TrialUserEmail == "trial@vendor.example" && _msgBox.Title.Equals("Confirm Email", StringComparison.OrdinalIgnoreCase) && LicenseUpdater.hasClickedToUpgradeLicense)
                    {
                        if (!string.IsNullOrEmpty(_msgBox._txtEmail.Text))
                        {
                            if (Regex.IsMatch(_msgBox._txtEmail.Text, @"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$"))
                            {
                                // Only a valid address is copied to LicenseUpdater.Email.
                                LicenseUpdater.Email = _msgBox._txtEmail.Text;
                            }
                            else
                            {
                                // On a malformed address the method returns before setting the
                                // result and before Close, so the window stays open for
                                // correction.
                                _msgBox._txtblErrorMessage.Visibility = Visibility.Visible;
                                _msgBox._txtblErrorMessage.Text = "Enter a valid email.";
                                // Selecting the whole entry means the next keystroke replaces it.
                                _msgBox._txtEmail.Select(0, _msgBox._txtEmail.Text.Length);
                                _msgBox._txtEmail.Focus();
                                return;
                            }
                        }
                        else
                        {
                            // Empty input also returns early and keeps the dialog open.
                            _msgBox._txtblErrorMessage.Visibility = Visibility.Visible;
                            _msgBox._txtblErrorMessage.Text = "Enter an email.";
                            _msgBox._txtEmail.Focus();
                            return;
                        }
                    }
                    _buttonResult = InteractionResult.Ok;
                    break;

            }

            // We close the form and the interaction is over...
			_msgBox.Close();
		}

		#endregion // Private Methods

		/// <summary>
		/// Double-clicking the message box selects its whole text.
		/// </summary>
		private void _txtboxMessage_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
			_txtboxMessage.SelectAll();
		}

		/// <summary>
		/// Quotes are stripped from the path and one pair is put around it, so a path with spaces
		/// stays one argument. For example, C:\a b\f.txt becomes /select, "C:\a b\f.txt", which
		/// opens Explorer with that item selected. A null path becomes an empty quoted argument.
		/// </summary>
		private void pathToText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			string windowsPath = "/select, \"" + (pathToText.Text ?? string.Empty).Replace("\"", string.Empty) + "\"";
			System.Diagnostics.Process.Start("explorer.exe",windowsPath);
		}

        /// <summary>
        /// Closes with Ok directly and skips ButtonClick's email check. It also sets the upgrade
        /// flag that makes a later Confirm Email dialog validate its input.
        /// </summary>
        private void logintxtUser_Click(object sender, RoutedEventArgs e)
        {
            LicenseUpdater.hasClickedToUpgradeLicense = true;
            _buttonResult = InteractionResult.Ok;
            _msgBox.Close();
        }
	}
}
