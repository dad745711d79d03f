/*
 * Shows one sticky note in a draggable WPF popup, lets the user edit or delete it when it is
 * editable, and writes changes back through the StickyNoteManager. Show sets and records the
 * starting offsets. Dragging moves the offsets and marks the note as moved. SaveSticky, reached on
 * minimize, on close or directly, compares the text and the drag flag to decide whether to
 * persist. Deletion goes through a confirmation dialog and marks the note as deleted, so later
 * saves stop before writing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using DataViewModel;
using Evvezo.TextBooks.Controls;
using Evvezo.Analytics;
using Evvezo.DataAccess.BookReader;

namespace Evvezo.TextBooks.Reader.StickyNotes
{
    public sealed partial class StickyNotePopup
    {
        #region Public Members
        /// <summary>
        /// The width ResetPositionToCenter uses to center the popup horizontally.
        /// </summary>
        public static readonly int PopupWidth = 310;
        public static readonly int PopupHeight = 270;
        public string DeleteStickyButtonForeground { get; private set; }
        public string StickyHeaderBackground { get; private set; }
        public string StickyBodyBackground { get; private set; }
        #endregion
        #region Constructor
        public StickyNotePopup(EnhancedStickyNoteDAO note, StickyNoteManager stickyManager, Func<double, double, Tuple<int, int>> coordinatesTransformer, StickyColor color, bool isEditable)
        {
            InitializeComponent();

            //hack snippet for missing dragging support
            var hackThumb = new Thumb { Width = 0, Height = 0 };
            // Left-button presses on the popup are re-raised on this zero-size Thumb so its drag
            // tracking follows the mouse; DragDelta then moves the popup.
            StickyStackPanel.Children.Add( hackThumb );
            MouseDown += ( sender, e ) =>
            {
                if ( e.ChangedButton == MouseButton.Left
                    && e.ButtonState == MouseButtonState.Pressed )
                {
                    hackThumb.RaiseEvent( e );
                }
            };


            hackThumb.DragDelta += ( sender, e ) =>
            {
                // Marks the note as moved, so SaveSticky saves it and recomputes its stored
                // position.
                m_isDragged = true;
                this.HorizontalOffset += e.HorizontalChange;
                this.VerticalOffset += e.VerticalChange;
            };

            m_stickyNote = note;
            m_stickyNoteManager = stickyManager;
            _coordinatesTransformer = coordinatesTransformer;
            m_isEditable = isEditable;
            StickyText.Text = m_stickyNote.TextBoxText ?? string.Empty;
            StickyBodyBackground = color.BackgroundColor;
            StickyHeaderBackground = color.ForegroundColor;

            // The color strings are set before the popup becomes its own DataContext, because
            // their setters raise no change notification.
            DataContext = this;
            Placement = PlacementMode.Relative;
            StickyText.IsReadOnly = !isEditable;
            DeleteStickyButton.IsEnabled = isEditable;
            HookUpEvents();
        }
        #endregion
        #region Private Members
        private readonly EnhancedStickyNoteDAO m_stickyNote;
        private readonly StickyNoteManager m_stickyNoteManager;
        private readonly Func<double, double, Tuple<int, int>> _coordinatesTransformer;
        private readonly bool m_isEditable;
        #endregion
        #region Private Variables

        private bool m_isDirty;
        private bool m_isDeleted;
        private bool m_isDragged;

        private int _initialX;
        private int _initialY;
        #endregion
        #region Events
        public event ClosedHandler StickyClosed;
        /// <summary>
        /// Compares the current offset with the one passed to Show; a move of more than 0.1 counts
        /// as a change.
        /// </summary>
        public bool HorizontalOffsetChanged { get { return Math.Abs(_initialX - HorizontalOffset) > 0.1; } }
        public bool VerticalOffsetChanged { get { return Math.Abs(_initialY - VerticalOffset) > 0.1; } }
        #endregion
        #region Event Handlers

        private void HookUpEvents()
        {
            UnhookEvents();

        }

        private void UnhookEvents()
        {

        }
        #endregion
        #region Methods

        /// <summary>
        /// The initial values are recorded before AccomodateKeyboard clamps the offsets to zero, so
        /// Show(-20, 50) opens at 0, 50 and HorizontalOffsetChanged then reports true.
        /// </summary>
        internal void Show(int x, int y)
        {
            _initialX = x;
            _initialY = y;


            VerticalOffset = y;
            HorizontalOffset = x;

            AccomodateKeyboard(0);

            IsOpen = true;
            StickyText.Focus();
        }

      

        internal void Hide()
        {
            UnhookEvents();
            IsOpen = false;
        }

        internal void SaveAndHide()
        {
            UnhookEvents();
            SaveSticky();
            IsOpen = false;
        }

        public void SaveSticky()
        {
            if (!m_isEditable)
            {
                // A read-only note only gets its dock state set and the manager refreshed; its
                // text and position are never saved.
                m_stickyNote.Dock_state = 1; //snapshot
                m_stickyNoteManager.Refresh();
                return;
            }
            // The note is dirty when its text differs ordinally from the stored text, or when the
            // popup was dragged.
            m_isDirty = !string.Equals(m_stickyNote.TextBoxText, StickyText.Text, StringComparison.Ordinal);
            m_isDirty = m_isDirty || m_isDragged;

            m_stickyNote.Dock_state = 1; //snapshot

            // A deleted note is never written back, even if it changed.
            if (!m_isDirty || m_isDeleted)
            {
                m_stickyNoteManager.Refresh();
                return;
            }

            m_isDeleted = false;

            // The position is recomputed only after a drag or for a note not yet saved (an Id of
            // zero or less). The transformer turns the popup offsets into integer coordinates,
            // which are stored as strings.
            if (m_isDragged || m_stickyNote.Id <= 0)
            {
                var leftRight = _coordinatesTransformer(HorizontalOffset, VerticalOffset);
                m_stickyNote.Left_position = leftRight.Item1.ToString();
                m_stickyNote.Top_position = leftRight.Item2.ToString();
            }

            m_stickyNote.TextBoxText = StickyText.Text;

            m_stickyNoteManager.SaveOrUpdateStickyNote( m_stickyNote );

            // With the flags cleared and the stored text now matching, a repeated call finds
            // nothing dirty and only refreshes.
            m_isDirty = false;
            m_isDragged = false;
        }

        public event Action StickyDeleted;
        private async void DeleteStickyButtonClick(object sender, RoutedEventArgs e)
        {
            var title = AppResources.Localized.Strings.StickyNotePopup_DeleteStickyConfirmation_Title;
            var content = AppResources.Localized.Strings.StickyNotePopup_DeleteStickyConfirmation_Content;

            // The popup is closed while the confirmation shows; Cancel reopens it, and Delete runs
            // DeleteSticky.
            IsOpen = false;

            await ApplicationShell.Instance.MainWindow.DisplayConfirmation(title, content,
                                                                          AppResources.Localized.Strings.DeleteButtonLabel, DeleteSticky,
                                                                          AppResources.Localized.Strings.CancelButtonLabel, () => IsOpen = true);
        }

        private void DeleteSticky()
        {
            // An Id of zero marks a note that was never saved, so it is only hidden.
            if (m_stickyNote.Id == 0)
            {
                //delete call can not be made on a unsaved sticky, lets simply hide it.
                m_isDirty = false;
                IsOpen = false;
                return;
            }
            if(m_stickyNoteManager.DeleteStickyNote(m_stickyNote))
            {
                m_isDirty = false;   
                IsOpen = false;
                if (StickyDeleted != null)
                {
                    StickyDeleted();
                }
            }
            // This is set whether or not the manager reported success, so SaveSticky skips writing
            // this note afterwards.
            m_isDeleted = true;
        }
        private async void OnStickyPopupClosed(object sender, EventArgs e)
        {
            SaveSticky();
         
            if (StickyClosed != null)
            {
                StickyClosed(this, e);
            }
        }

        public void ResetPositionToCenter(Size newSize)
        {
            // Uses the integer half of PopupWidth, which is 155; for a width of 1000 the popup is
            // placed at 500 - 155 = 345. Only the horizontal offset changes.
            var horizontalOffset = (newSize.Width / 2) - (PopupWidth / 2);

            HorizontalOffset = horizontalOffset;

            this.UpdateLayout();
        }

        public void AccomodateKeyboard(double keyboardHeight)
        {
            // Clamps each offset to zero so the popup never opens at a negative position.
            VerticalOffset = Math.Max(VerticalOffset, 0);
            HorizontalOffset = Math.Max(HorizontalOffset, 0);
        }

        private void MinimizeSticky_OnClick(object sender, RoutedEventArgs e)
        {
            SaveAndHide();
        }
        #endregion
        #region Delegate definitions

        public delegate void ClosedHandler(object sender, EventArgs e);

        #endregion
    }
}
