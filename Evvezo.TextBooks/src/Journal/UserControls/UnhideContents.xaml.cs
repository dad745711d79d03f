/*
 * Handles the click of each Show/Hide toggle button for several kinds of journal content:
 * bookmarks, highlights, sticky notes, important images, and text, picture and pen notes. Each
 * handler reads the clicked button's current label and flips it between "Show" and "Hide". It then
 * calls HideUnhideContent on the view model taken from OldJournalPageViewModel.SharedVM(), passing
 * the item's id, "0" on the Show path or "1" otherwise, the item's page, and a fixed number per
 * handler. The button label is the only toggle state kept. Every Show path also sets
 * Utilities.contentRectangleHideButtonCollapsed to true, and the three JournalNote handlers record
 * the new state in ContentBlockOrder.
 */
using System.Windows.Controls;
using System.Windows;
using Evvezo.TextBooks.Journal.Helper;
namespace Evvezo.TextBooks.Journal.UserControls
{
    public sealed partial class UnhideContents : UserControl
    {
        #region Variable Delcaration
        /// <summary>
        /// Starts as the SharedVM instance used as DataContext, but BtnBookmarkClicked overwrites
        /// it with whatever the clicked button's DataContext casts to, so later code sees the last
        /// clicked bookmark's view model.
        /// </summary>
        private DataViewModel.UnhideContentViewModel unHideContentViewModel;
        private DataViewModel.OldJournalPageViewModel oldJournalPageViewModel;
        /// <summary>
        /// Holds the last sender of BtnBookmarkClicked cast to Button; it is null until the first
        /// click, or if the sender is not a Button.
        /// </summary>
        private Button bookmarkButton;
        #endregion

        public UnhideContents()
        {
            this.InitializeComponent();
            unHideContentViewModel = DataViewModel.UnhideContentViewModel.SharedVM();
            oldJournalPageViewModel=DataViewModel.OldJournalPageViewModel.SharedVM();
            this.DataContext = unHideContentViewModel;
            bookmarkButton = null;
        }

        /// <summary>
        /// Unlike the other handlers, this one changes the label through
        /// ContentBlockObj.ButtonContent on the view model instead of setting the button's Content.
        /// It also ends with a popup check that runs even when the sender is not a Button.
        /// </summary>
        private void BtnBookmarkClicked(object sender, RoutedEventArgs e)
        {
            bookmarkButton = sender as Button;
            if (bookmarkButton != null)
            {
                unHideContentViewModel = bookmarkButton.DataContext as DataViewModel.UnhideContentViewModel;
                // Only the exact text "Show" takes the first branch; "Hide" or any other label
                // falls to the else branch.
                if (bookmarkButton.Content.ToString() == "Show")
                {
                    Utilities.contentRectangleHideButtonCollapsed = true;
                    unHideContentViewModel.ContentBlockObj.ButtonContent = "Hide";
                    oldJournalPageViewModel.HideUnhideContent(unHideContentViewModel.ContentBlockObj.AnnotationId, "0", unHideContentViewModel.ContentBlockObj.PageNumber, 10);
                }
                else
                {
                    unHideContentViewModel.ContentBlockObj.ButtonContent = "Show";
                    oldJournalPageViewModel.HideUnhideContent(unHideContentViewModel.ContentBlockObj.AnnotationId, "1", unHideContentViewModel.ContentBlockObj.PageNumber, 10);
                }
            }
            // When the unhide popup is closed, the label is forced back to "Show" after the
            // toggle. For example, clicking "Show" with the popup closed sets "Hide", sends "0",
            // then ends on "Show" again.
            if (!oldJournalPageViewModel.UnhidePopupObj.IsOpenPopUp)
            {
                unHideContentViewModel.ContentBlockObj.ButtonContent = "Show";
            }
        }

         /// <summary>
         /// Toggles the button's own Content and sends the highlight's HighlightGUID and PageIndex
         /// with the number 8.
         /// </summary>
         private void BtnHighlightClicked(object sender, RoutedEventArgs e)
        {
            Button highlightButton = sender as Button;
            if (highlightButton != null)
            {
                DataViewModel.Model.Highlight highlight = highlightButton.DataContext as DataViewModel.Model.Highlight;
                if (highlightButton.Content.ToString() == "Show")
                {
                    Utilities.contentRectangleHideButtonCollapsed = true;
                    highlightButton.Content = "Hide";
                    oldJournalPageViewModel.HideUnhideContent(highlight.HighlightGUID, "0", highlight.PageIndex, 8);
                }
                else
                {
                    highlightButton.Content = "Show";
                    oldJournalPageViewModel.HideUnhideContent(highlight.HighlightGUID, "1", highlight.PageIndex, 8);
                }
            }
        }

        /// <summary>
        /// Same toggle as the highlight handler, keyed by the sticky note's EntityGUID with the
        /// number 9.
        /// </summary>
        private void BtnStickyClicked(object sender, RoutedEventArgs e)
        {
            Button stickyNoteButton = sender as Button;
            if (stickyNoteButton != null)
            {
                DataViewModel.Model.StickyNote note = stickyNoteButton.DataContext as DataViewModel.Model.StickyNote;
                if (stickyNoteButton.Content.ToString() == "Show")
                {
                    Utilities.contentRectangleHideButtonCollapsed = true;
                    stickyNoteButton.Content = "Hide";
                    oldJournalPageViewModel.HideUnhideContent(note.EntityGUID, "0", note.PageIndex, 9);
                }
                else
                {
                    stickyNoteButton.Content = "Show";
                    oldJournalPageViewModel.HideUnhideContent(note.EntityGUID, "1", note.PageIndex, 9);
                }
            }
        }

        /// <summary>
        /// AnnotationId is turned into a string because HideUnhideContent receives ids as strings
        /// here, as it does for the Id values in the note handlers below.
        /// </summary>
        private void BtnImportantImagesClicked(object sender, RoutedEventArgs e)
        {
            Button importantImage = sender as Button;
            if (importantImage != null)
            {
                DataViewModel.Model.ImportantImages importantImageModel = importantImage.DataContext as DataViewModel.Model.ImportantImages;
                if (importantImage.Content.ToString() == "Show")
                {
                    Utilities.contentRectangleHideButtonCollapsed = true;
                    importantImage.Content = "Hide";
                    oldJournalPageViewModel.HideUnhideContent(importantImageModel.AnnotationId.ToString(), "0", importantImageModel.PageIndex, 6);
                }
                else
                {
                    importantImage.Content = "Show";
                    oldJournalPageViewModel.HideUnhideContent(importantImageModel.AnnotationId.ToString(), "1", importantImageModel.PageIndex, 6);
                }
            }
        }

        /// <summary>
        /// Uses the same Highlight model as BtnHighlightClicked, but it sends StickyNoteGUID with
        /// 9. That is the same number BtnStickyClicked uses, so the highlight's attached note goes
        /// through the sticky-note route.
        /// </summary>
        private void BtnHighlightStickyNoteClicked(object sender, RoutedEventArgs e)
        {
            Button highlightButton = sender as Button;
            if (highlightButton != null)
            {
                DataViewModel.Model.Highlight highlight = highlightButton.DataContext as DataViewModel.Model.Highlight;
                if (highlightButton.Content.ToString() == "Show")
                {
                    Utilities.contentRectangleHideButtonCollapsed = true;
                    highlightButton.Content = "Hide";
                    oldJournalPageViewModel.HideUnhideContent(highlight.StickyNoteGUID, "0", highlight.PageIndex, 9);
                }
                else
                {
                    highlightButton.Content = "Show";
                    oldJournalPageViewModel.HideUnhideContent(highlight.StickyNoteGUID, "1", highlight.PageIndex, 9);
                }
            }
        }
       
        /// <summary>
        /// Before calling HideUnhideContent, this writes the new state into
        /// ContentBlockOrder[PageIndex][ContentOrder]: true on the Show path, false otherwise. A
        /// ContentOrder of 0 skips the write. For example, PageIndex 3 and ContentOrder 2 with
        /// label "Show" set ContentBlockOrder[3][2] = true, then call HideUnhideContent(id, "0", 3,
        /// 1).
        /// </summary>
        private void BtnRichTextNotesClicked(object sender, RoutedEventArgs e)
        {
            Button richTextButton = sender as Button;
            if (richTextButton != null)
            {
                DataViewModel.Model.JournalNote highlight = richTextButton.DataContext as DataViewModel.Model.JournalNote;
                if (richTextButton.Content.ToString() == "Show")
                {
                    Utilities.contentRectangleHideButtonCollapsed = true;
                    richTextButton.Content = "Hide";
                    // The null check here guards only the ContentBlockOrder write, not the
                    // HideUnhideContent call that follows.
                    if (highlight != null && highlight.ContentOrder != 0)
                        oldJournalPageViewModel.ContentBlockOrder[highlight.PageIndex][highlight.ContentOrder] = true;
                    oldJournalPageViewModel.HideUnhideContent(highlight.Id.ToString(), "0", highlight.PageIndex, 1);
                }
                else
                {
                    richTextButton.Content = "Show";
                    if (highlight != null && highlight.ContentOrder != 0)
                        oldJournalPageViewModel.ContentBlockOrder[highlight.PageIndex][highlight.ContentOrder] = false;
                    oldJournalPageViewModel.HideUnhideContent(highlight.Id.ToString(), "1", highlight.PageIndex, 1);
                }
            }
        }

        /// <summary>
        /// Same steps as BtnRichTextNotesClicked, with the number 2 and no null check before
        /// reading ContentOrder.
        /// </summary>
        private void BtnPictureNotesClicked(object sender, RoutedEventArgs e)
        {
            Button pictureImageButton = sender as Button;
            if (pictureImageButton != null)
            {
                DataViewModel.Model.JournalNote highlight = pictureImageButton.DataContext as DataViewModel.Model.JournalNote;
                if (pictureImageButton.Content.ToString() == "Show")
                {
                    Utilities.contentRectangleHideButtonCollapsed = true;
                    pictureImageButton.Content = "Hide";
                    if (highlight.ContentOrder != 0)
                        oldJournalPageViewModel.ContentBlockOrder[highlight.PageIndex][highlight.ContentOrder] = true;
                    oldJournalPageViewModel.HideUnhideContent(highlight.Id.ToString(), "0", highlight.PageIndex, 2);
                }
                else
                {
                    pictureImageButton.Content = "Show";
                    if (highlight.ContentOrder != 0)
                        oldJournalPageViewModel.ContentBlockOrder[highlight.PageIndex][highlight.ContentOrder] = false;
                    oldJournalPageViewModel.HideUnhideContent(highlight.Id.ToString(), "1", highlight.PageIndex, 2);
                }
            }
        }

        /// <summary>
        /// Same steps as BtnPictureNotesClicked, with the number 5.
        /// </summary>
        private void BtnPenNoteImagesClick(object sender, RoutedEventArgs e)
        {
            Button penNoteImage = sender as Button;
            if (penNoteImage != null)
            {
                DataViewModel.Model.JournalNote highlight = penNoteImage.DataContext as DataViewModel.Model.JournalNote;
                if (penNoteImage.Content.ToString() == "Show")
                {
                    Utilities.contentRectangleHideButtonCollapsed = true;
                    penNoteImage.Content = "Hide";
                    if (highlight.ContentOrder != 0)
                        oldJournalPageViewModel.ContentBlockOrder[highlight.PageIndex][highlight.ContentOrder] = true;
                    oldJournalPageViewModel.HideUnhideContent(highlight.Id.ToString(), "0", highlight.PageIndex, 5);
                }
                else
                {
                    penNoteImage.Content = "Show";
                    if (highlight.ContentOrder != 0)
                        oldJournalPageViewModel.ContentBlockOrder[highlight.PageIndex][highlight.ContentOrder] = false;
                    oldJournalPageViewModel.HideUnhideContent(highlight.Id.ToString(), "1", highlight.PageIndex, 5);
                }
            }
        }
    }
}
