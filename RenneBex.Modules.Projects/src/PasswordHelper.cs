/*
 * Lets a PasswordBox's text take part in data binding through an attached string property, because
 * PasswordBox.Password is not itself a dependency property. Setting Attach to true subscribes
 * PasswordChanged, which copies the box's text into the attached Password property. A binding that
 * writes Password reaches the box through OnPasswordPropertyChanged. The private IsUpdating flag
 * is set only around that copy, so the change is not written back into the box.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenneBex.Modules.Projects
{
    public class PasswordHelper
    {
        /// <summary>
        /// Defaults to an empty string; every change, whether from a binding or from
        /// PasswordChanged, runs OnPasswordPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
           DependencyProperty.RegisterAttached("Password",
               typeof(string), typeof(PasswordHelper),
               new FrameworkPropertyMetadata(string.Empty,
                   OnPasswordPropertyChanged));

        public static readonly DependencyProperty AttachProperty =
        DependencyProperty.RegisterAttached(
            "Attach", typeof(bool), typeof(PasswordHelper),
            new PropertyMetadata(false, Attach));

        /// <summary>
        /// Per-element flag read by OnPasswordPropertyChanged; it is true only during the copy in
        /// PasswordChanged.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty =
        DependencyProperty.RegisterAttached("IsUpdating",
            typeof(bool), typeof(PasswordHelper));

        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        private static void OnPasswordPropertyChanged(
            DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            // Unsubscribing before assigning keeps that assignment from re-entering this helper
            // through PasswordChanged, and the re-add afterwards leaves exactly one subscription
            // from this path.
            passwordBox.PasswordChanged -= PasswordChanged;

            if (!(bool)GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
            }
            passwordBox.PasswordChanged += PasswordChanged;
        }

        private static void Attach(
            DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            
            var passwordBox = sender as PasswordBox;

            if (passwordBox == null)
                return;

            // Old and new values are handled separately, so true to false unsubscribes and false
            // to true subscribes.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    }
}
