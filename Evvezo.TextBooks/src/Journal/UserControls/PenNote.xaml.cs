/*
 * Handles an ink note panel on a journal page: picking pen colour, pen thickness and eraser mode
 * from three popups, resizing the canvas by dragging a border, and saving or cancelling the note.
 * The popups are mutually exclusive, and the open one is recorded in Common.popupOpened so shared
 * code can find and close it. Strokes of an existing note are loaded from an .isf file that sits
 * beside the note's image. Save and Cancel pass the result to the shared PenNoteViewModel, which
 * inserts, updates, deletes or closes the note. Both of them reset the shared edit flags and put
 * the pen back to black.
 */
namespace Evvezo.TextBooks.Journal.UserControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using DataViewModel;
    using DataViewModel.Model;
    using Content.ViewModel;
    using System.IO;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Interaction logic for PenNote.xaml
    /// </summary>
    public partial class PenNote : UserControl
    {
        PenNoteViewModel penNoteViewModel;
        /// <summary>
        /// Scales the scroll offset when the canvas is resized from any handle other than UpDelta:
        /// a 20-unit drag scrolls only 2 units.
        /// </summary>
        const double AdjustmentDistance = 0.1;
        /// <summary>
        /// The drag start point is in main window coordinates and moves forward after each resize
        /// step, so each step uses only the movement since the previous one.
        /// </summary>
        private Point pointerStart;
        private Point pointerEnd;
        /// <summary>
        /// True only while the mouse button is down on a resize handle. It is cleared on mouse up
        /// or when the mouse leaves the handle.
        /// </summary>
        bool start = false;

        public PenNote()
        {
            InitializeComponent();
            penNoteViewModel = PenNoteViewModel.SharedVM();
        }
        
        private void BtnEditClick(object sender, RoutedEventArgs e)
        {
            // Picking the pen also leaves eraser mode, and curve fitting smooths the strokes drawn
            // after this.
            PenNoteCanvas.EditingMode = InkCanvasEditingMode.Ink;
            PenNoteCanvas.DefaultDrawingAttributes.FitToCurve = true;
            // The other popups close first, so at most one is open; this button toggles its own
            // popup.
            InputBrushThicknessPopup.IsOpen = false;
            EraserSizePopup.IsOpen = false;
            InputPenColourPopup.IsOpen = !InputPenColourPopup.IsOpen;
            if (InputPenColourPopup.IsOpen == true)
            {
                Common.popupOpened = InputPenColourPopup;
            }
        }

        private void BtnBrushClick(object sender, RoutedEventArgs e)
        {
            PenNoteCanvas.EditingMode = InkCanvasEditingMode.Ink;
            InputPenColourPopup.IsOpen = false;
            EraserSizePopup.IsOpen = false;
            InputBrushThicknessPopup.IsOpen = !InputBrushThicknessPopup.IsOpen;
            if (InputBrushThicknessPopup.IsOpen == true)
            {
                Common.popupOpened = InputBrushThicknessPopup;
            }
        }

        private void BtnEraserClick(object sender, RoutedEventArgs e)
        {
            InputBrushThicknessPopup.IsOpen = false;
            InputPenColourPopup.IsOpen = false;
            EraserSizePopup.IsOpen = !EraserSizePopup.IsOpen;
            if (EraserSizePopup.IsOpen == true)
            {
                Common.popupOpened = EraserSizePopup;
            }
        }

        private void ChangePenColorClick(object sender, RoutedEventArgs e)
        {
            Button s = sender as Button;
            // The colour comes from the clicked button's Name, and any unknown name falls back to
            // blue. The preview icon changes together with the ink colour.
            switch (s.Name)
            {
                case "Black":
                    PenNoteCanvas.DefaultDrawingAttributes.Color = Colors.Black;
                    ImgSelectedPenColour.Source = new BitmapImage(new Uri(@"/Journal/Images/EditBlack.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Blue":
                    PenNoteCanvas.DefaultDrawingAttributes.Color = Colors.Blue;
                    ImgSelectedPenColour.Source = new BitmapImage(new Uri(@"/Journal/Images/EditBlue.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Red":
                    PenNoteCanvas.DefaultDrawingAttributes.Color = Colors.Red;
                    ImgSelectedPenColour.Source = new BitmapImage(new Uri(@"/Journal/Images/EditRed.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Green":
                    PenNoteCanvas.DefaultDrawingAttributes.Color = Colors.Green;
                    ImgSelectedPenColour.Source = new BitmapImage(new Uri(@"/Journal/Images/EditGreen.png", UriKind.RelativeOrAbsolute));
                    break;
                default:
                    PenNoteCanvas.DefaultDrawingAttributes.Color = Colors.Blue;
                    ImgSelectedPenColour.Source = new BitmapImage(new Uri(@"/Journal/Images/EditBlue.png", UriKind.RelativeOrAbsolute));
                    break;
            }
            InputPenColourPopup.IsOpen = false;
            Common.popupOpened = null;
        }

        private void Thickness_Clicked(object sender, RoutedEventArgs e)
        {
            Button s = sender as Button;
            // Width and height are set to the same value, so the pen tip stays round: Thin 4,
            // Medium 6, Thick 8. Any other name falls back to 4.
            switch (s.Name)
            {
                case "Thin":
                    PenNoteCanvas.DefaultDrawingAttributes.Width = 4;
                    PenNoteCanvas.DefaultDrawingAttributes.Height = 4;
                    ImgSelectedBrushSize.Source = new BitmapImage(new Uri(@"/Journal/Images/BrushSmall.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Medium":
                    PenNoteCanvas.DefaultDrawingAttributes.Width = 6;
                    PenNoteCanvas.DefaultDrawingAttributes.Height = 6;
                    ImgSelectedBrushSize.Source = new BitmapImage(new Uri(@"/Journal/Images/BrushMedium.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Thick":
                    PenNoteCanvas.DefaultDrawingAttributes.Width = 8;
                    PenNoteCanvas.DefaultDrawingAttributes.Height = 8;
                    ImgSelectedBrushSize.Source = new BitmapImage(new Uri(@"/Journal/Images/BrushLarge.png", UriKind.RelativeOrAbsolute));
                    break;
                default:
                    PenNoteCanvas.DefaultDrawingAttributes.Width = 4;
                    PenNoteCanvas.DefaultDrawingAttributes.Height = 4;
                    ImgSelectedBrushSize.Source = new BitmapImage(new Uri(@"/Journal/Images/BrushSmall.png", UriKind.RelativeOrAbsolute));
                    break;
            }
            InputBrushThicknessPopup.IsOpen = false;
            Common.popupOpened = null;
        }

        private void Erase_Clicked(object sender, RoutedEventArgs e)
        {
            Button s = sender as Button;
            // "Small" erases the points under the cursor and "Large" erases whole strokes. Any
            // other button name clears the page after the user agrees.
            if (s.Name == "Small")
            {
                PenNoteCanvas.EditingMode = InkCanvasEditingMode.EraseByPoint;
            }
            else if (s.Name == "Large")
            {
                PenNoteCanvas.EditingMode = InkCanvasEditingMode.EraseByStroke;
            }
            else
            {
                // On an empty canvas the clear-all button only closes the popup.
                if (PenNoteCanvas.Strokes.Count > 0)
                {
                    // The popup is closed and forgotten before the modal question is shown.
                    EraserSizePopup.IsOpen = false;
                    Common.popupOpened = null;
                    MessageBoxResult deleteConfirmation = MessageBox.Show("Erase all writing on this page?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (deleteConfirmation == MessageBoxResult.Yes)
                    {
                        PenNoteCanvas.Strokes.Clear();
                    }
                }
            }
            EraserSizePopup.IsOpen = false;
            Common.popupOpened = null;
        }

        private void UpDelta_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CollapsePopup();
            start = true;
            // Taken relative to the main window, so the position stays the same while the canvas
            // itself changes size under the pointer.
            pointerStart = Mouse.GetPosition(Application.Current.MainWindow);
        }

        private void UpDelta_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Makes one last resize for any movement since the last MouseMove, then ends the drag.
            if (start)
            {
                ResizeCanvas(sender);
                start = false;
            }
        }

        private void UpDelta_MouseMove(object sender, MouseEventArgs e)
        {
            pointerEnd = Mouse.GetPosition(Application.Current.MainWindow);
            // Resizes only during a drag and only when the pointer has actually moved. Moving
            // pointerStart forward keeps the steps from adding up twice.
            if ((start) && (pointerStart != pointerEnd))
            {
                ResizeCanvas(sender);
                pointerStart = pointerEnd;
            }
        }

        private void UpDelta_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the handle ends the drag, so a button released elsewhere cannot resize the
            // canvas later.
            start = false;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            JournalNote existingJournalNote = this.DataContext as JournalNote;
            CollapsePopup();
            // An existing note is updated when it has strokes and deleted when all of its strokes
            // were erased. Common.EmptyPenNote forces the new-note path even when the DataContext
            // is a JournalNote.
            if (existingJournalNote != null && !Common.EmptyPenNote)
            {
                if (PenNoteCanvas.Strokes.Count != 0)
                {
                    penNoteViewModel.UpdatePenNote(PenNoteCanvas, existingJournalNote);
                }
                else
                {
                    penNoteViewModel.DeletePenNote(existingJournalNote);
                }
            }
            else if (PenNoteCanvas.Strokes.Count != 0)
            {
                int isAddingNoteSuccessful;
                var contentBlock = this.DataContext as ContentBlock;
                if (contentBlock != null)
                {
                    isAddingNoteSuccessful = penNoteViewModel.InsertPenNote(PenNoteCanvas, contentBlock.PageIndex);
                }
                else
                {
                    isAddingNoteSuccessful = penNoteViewModel.InsertPenNote(PenNoteCanvas, Common.ActivePageIndex);
                }
                // A non-zero result counts as a successful insert. Only then is the canvas cleared
                // and shrunk back to MinHeight, ready for another note; on failure the strokes
                // stay.
                if (isAddingNoteSuccessful != 0)
                {
                    PenNoteCanvas.Strokes.Clear();
                    PenNoteCanvas.Height = PenNoteCanvas.MinHeight;
                }
            }
            else
            {
                // With nothing to save and no existing note, saving behaves exactly like
                // cancelling.
                BtnCancel_Click(btnCancel, new RoutedEventArgs());
            }
            // Both paths end by leaving edit mode, putting the pen back to black and clearing the
            // edited flag.
            Common.EditMode = false;
            PenNoteCanvas.DefaultDrawingAttributes.Color = Colors.Black;
            ImgSelectedPenColour.Source = new BitmapImage(new Uri(@"/Journal/Images/EditBlack.png", UriKind.RelativeOrAbsolute));
            Common.AnnotationEdited = false;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Common.AnnotationEdited = false;
            CollapsePopup();
            JournalNote existingJournalNote = this.DataContext as JournalNote;
            penNoteViewModel.ClosePenNote(existingJournalNote);
            penNoteViewModel.CollapsePennote();
            // Removes any child elements as well as the ink, so the canvas shows only strokes
            // after a cancel.
            PenNoteCanvas.Children.Clear();
            // A new note is discarded. An existing note gets its saved strokes back from disk,
            // which throws away unsaved edits.
            if (existingJournalNote == null)
            {
                PenNoteCanvas.Strokes.Clear();
                PenNoteCanvas.UpdateLayout();
                PenNoteCanvas.Height = PenNoteCanvas.MinHeight;
            }
            else if (!string.IsNullOrEmpty(existingJournalNote.PenNoteImagePath))
            {
                string penNotePath = existingJournalNote.PenNoteImagePath;
                // The .isf path is the image path with slashes turned into backslashes and the
                // last four characters removed. For example, "notes/p1.png" becomes "notes\p1" and
                // then "notes\p1.isf". The image path must therefore end in a four-character
                // extension.
                penNotePath = penNotePath.Replace("/", "\\");
                penNotePath = penNotePath.Substring(0, penNotePath.Length - 4);

                FileStream fs = new FileStream(penNotePath + ".isf", FileMode.Open, FileAccess.Read);
                StrokeCollection img = new StrokeCollection(fs);
                PenNoteCanvas.Strokes = img;
                fs.Close();

                PenNoteCanvas.UpdateLayout();
            }
            Common.EditMode = false;
            PenNoteCanvas.DefaultDrawingAttributes.Color = Colors.Black;
            ImgSelectedPenColour.Source = new BitmapImage(new Uri(@"/Journal/Images/EditBlack.png", UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Must run once the DataContext is set: only then does an existing JournalNote load its
        /// strokes. The pen is reset to black in every case.
        /// </summary>
        public void PenNote_Loaded()
        {
            JournalNote existingJournalNote = this.DataContext as JournalNote;

            if (existingJournalNote != null && !string.IsNullOrEmpty(existingJournalNote.PenNoteImagePath))
            {
                string penNotePath = existingJournalNote.PenNoteImagePath;
                penNotePath = penNotePath.Replace("/", "\\");
                penNotePath = penNotePath.Substring(0, penNotePath.Length - 4);

                FileStream fs = new FileStream(penNotePath + ".isf", FileMode.Open, FileAccess.Read);
                StrokeCollection img = new StrokeCollection(fs);
                PenNoteCanvas.Strokes = img;
                fs.Close();
            }
            PenNoteCanvas.DefaultDrawingAttributes.Color = Colors.Black;
            ImgSelectedPenColour.Source = new BitmapImage(new Uri(@"/Journal/Images/EditBlack.png", UriKind.RelativeOrAbsolute));

        }

        private void ResizeCanvas(object sender)
        {
            Border border = sender as Border;
            pointerEnd = Mouse.GetPosition(Application.Current.MainWindow);
            // Straight-line distance covers both axes: moving from (0,100) to (3,96) gives
            // sqrt(9+16) = 5. The direction is decided by Y alone.
            double distance = Math.Sqrt(Math.Pow(pointerEnd.X - pointerStart.X, 2) + Math.Pow(pointerEnd.Y - pointerStart.Y, 2));
            // A sender that is not a Border changes nothing, apart from updating pointerEnd.
            if (border != null)
            {
                // On the UpDelta handle, dragging up grows the canvas and scrolls down by the same
                // distance. Dragging down shrinks it and scrolls up the same amount.
                if (border.Name == "UpDelta")
                {
                    if (pointerStart.Y > pointerEnd.Y)
                    {
                        // The new height is based on ActualHeight, the rendered size, rather than
                        // on any earlier Height value.
                        PenNoteCanvas.Height = PenNoteCanvas.ActualHeight + distance;
                        Common.scrollViewer.ScrollToVerticalOffset(Common.scrollViewer.VerticalOffset + distance);
                    }
                    else
                    {
                        PenNoteCanvas.Height = PenNoteCanvas.ActualHeight - distance;
                        Common.scrollViewer.ScrollToVerticalOffset(Common.scrollViewer.VerticalOffset - distance);
                    }
                }
                else
                {
                    // On any other handle the direction is reversed: dragging up shrinks the
                    // canvas. The scroll moves only a tenth of the distance.
                    if (pointerStart.Y > pointerEnd.Y)
                    {
                        PenNoteCanvas.Height = PenNoteCanvas.ActualHeight - distance;
                        Common.scrollViewer.ScrollToVerticalOffset(Common.scrollViewer.VerticalOffset + distance * AdjustmentDistance);
                    }
                    else
                    {
                        PenNoteCanvas.Height = PenNoteCanvas.ActualHeight + distance;
                        Common.scrollViewer.ScrollToVerticalOffset(Common.scrollViewer.VerticalOffset - distance * AdjustmentDistance);
                    }
                }
            }
        }

        /// <summary>
        /// Closes all three popups and clears the shared record, so no popup of this note is left
        /// marked as open.
        /// </summary>
        void CollapsePopup()
        {
            InputBrushThicknessPopup.IsOpen = false;
            EraserSizePopup.IsOpen = false;
            InputPenColourPopup.IsOpen = false;
            Common.popupOpened = null;
        }
    }
}
