/*
 * Shows one of two messages for a journal: one when it has no content and one when the book rental
 * has expired, with a button back to the book. Dependency properties carry the mode flag and the
 * two texts so markup can bind them. The control does no navigation of its own: a click is
 * re-raised as an event for the hosting view to handle.
 */
using System;
using System.Windows;

namespace Evvezo.TextBooks.Journal.UserControls
{
    /// <summary>
    /// Interaction logic for EmptyOrRentalExpiredJournal.xaml
    /// </summary>
    public partial class EmptyOrRentalExpiredJournal
    {
        /// <summary>
        /// Defaults to false, so the rental expired content shows unless the host sets this to
        /// true.
        /// </summary>
        public static readonly DependencyProperty EmptyJournalModeProperty =
            DependencyProperty.Register("EmptyJournalMode", typeof(bool), typeof(EmptyOrRentalExpiredJournal),
                new PropertyMetadata(false));

        /// <summary>
        /// Subheading and Info default to null, which leaves their bound text empty until the host
        /// supplies values.
        /// </summary>
        public static readonly DependencyProperty SubheadingProperty =
            DependencyProperty.Register("Subheading", typeof(string), typeof(EmptyOrRentalExpiredJournal), new PropertyMetadata(null));

        public static readonly DependencyProperty InfoProperty =
            DependencyProperty.Register("Info", typeof(string), typeof(EmptyOrRentalExpiredJournal), new PropertyMetadata(null));

        /// <summary>
        /// Determines if the empty journal content should be used or the rental expired journal content
        /// </summary>
        public bool EmptyJournalMode
        {
            get { return (bool)GetValue(EmptyJournalModeProperty); }
            set { SetValue(EmptyJournalModeProperty, value); }
        }

        public string Subheading
        {
            get { return (string)GetValue(SubheadingProperty); }
            set { SetValue(SubheadingProperty, value); }
        }

        public string Info
        {
            get { return (string)GetValue(InfoProperty); }
            set { SetValue(InfoProperty, value); }
        }

        /// <summary>
        /// Raised with the button's own sender and event args, so handlers see the button rather
        /// than this control.
        /// </summary>
        public event EventHandler ReturnToBookButtonClicked;

        public EmptyOrRentalExpiredJournal()
        {
            InitializeComponent();
        }

        private void ReturnToBookButton_OnClick(object sender, RoutedEventArgs e)
        {
            // With no subscribers the click has no effect.
            if (ReturnToBookButtonClicked != null)
            {
                ReturnToBookButtonClicked(sender, e);
            }
        }
    }
}
