/*
 * Code-behind for a page that shows courses side by side, each with its own list of books. It
 * binds to the shared AppDataViewModel singleton. When the grid loads, it sets up horizontal
 * mouse-wheel scrolling and a property-change subscription, and each book list gets a
 * drag-and-drop manager as it loads; unloading removes the subscription and cleans up every
 * manager. A book dropped on a course is passed to the view model's copy or move method, except
 * for courses with negative ids, where the drag details are stored and a course popup is shown.
 * Selection changes push the chosen course to the view model, and the last list item acts as a
 * placeholder.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Evvezo.TextBooks.Controls.DragAndDropManager;
using Evvezo.TextBooks.Helpers;
using Microsoft.Win32;
using Misc;

namespace Evvezo.TextBooks.View
{
    /// <summary>
    /// Page that displays courses. Supports free scrolling and course picking
    /// </summary>
    public partial class CoursesPage : Page
    {
        readonly DataViewModel.AppDataViewModel _viewmodel = DataViewModel.AppDataViewModel.Instance;
        /// <summary>
        /// One manager per book ListView, added in BookListView_Loaded and kept so each can be
        /// cleaned up when the page unloads.
        /// </summary>
        readonly ObservableCollection<ListViewDragDropManager<DataViewModel.BookModel>> _ddManagers = new ObservableCollection<ListViewDragDropManager<DataViewModel.BookModel>>();
        /// <summary>
        /// Starts far in the past, so the first right-click check in SelectedBorder_MouseUp always
        /// sees more than 500 ms elapsed.
        /// </summary>
        DateTime _selectionMadeAt = new DateTime(1970, 1, 1);
        /// <summary>
        /// Cast while the field is initialized, so Application.Current.MainWindow must already be a
        /// MainWindow when the page is constructed.
        /// </summary>
        MainWindow _mainWindow = (MainWindow)Application.Current.MainWindow;

        public CoursesPage()
        {
            this.InitializeComponent();
            this.DataContext = _viewmodel;
            this.Unloaded += CoursesPage_Unloaded;
        }

        private void CoursesPage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removes the handler added in Grid_Loaded, so the singleton view model stops calling
            // into this page after it unloads.
            _viewmodel.PropertyChanged -= _viewModel_PropertyChanged;
            foreach (var ddManager in _ddManagers)
            {
                ddManager.CleanUp();
            }
        }

        private void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            NavigationController.Instance.GoBack();
        }

        void Book_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Copy is checked first, so a drag allowing both Copy and Move shows the cross; Move
            // alone shows the pen, anything else the "No" cursor.
            if (e.Effects.HasFlag(DragDropEffects.Copy))
                Mouse.SetCursor(Cursors.Cross);
            else if (e.Effects.HasFlag(DragDropEffects.Move))
                Mouse.SetCursor(Cursors.Pen);
            else
                Mouse.SetCursor(Cursors.No);

            e.Handled = true;
        }

        void Book_Dropped(object sender, DragEventArgs e)
        {
            //This event is fired on course that receives the book
            try
            {
                // The sender must be a Border whose DataContext is a CourseModel; anything else
                // throws here or below, and the exception is only logged.
                var border = sender as Border;
                var targetCourse = border.DataContext as DataViewModel.CourseModel;

                // Drag data carries ids as strings; a missing or non-numeric "book_id" makes
                // int.Parse throw into the catch below.
                int bookId = int.Parse(e.Data.GetData("book_id") as string);
                string nSourceType = e.Data.GetData("source_type") as string;

                //Dont Process book if already exists in the target course
                foreach (var existingBook in targetCourse.Books)
                {
                    // A book already in the target course ends the drop early, and Handled is left
                    // unset.
                    if (existingBook.UniqueId == bookId)
                        return;
                }

                // Any source type other than "MyStuff" or "Course" does nothing, but the event is
                // still marked handled.
                if (nSourceType == "MyStuff")
                {
                    //User dragged a book from MyStuff
                    if (targetCourse.UniqueId < 0)
                    {
                        // For a course with a negative id, the drop is not applied here: the
                        // source type and drag details go on the view model for later, and the
                        // course popup is made visible.
                        _viewmodel.sourcetype = "MyStuff";
                        _viewmodel.objDragBookFromMyStuffToCourse = new DataViewModel.DragBookFromMyStuffToCourse
                        {
                            TermID = targetCourse.Group.UniqueId,
                            bookID = bookId,
                            targetCourse = targetCourse
                        };
                        //OpenPopupCourses
                        _viewmodel.CoursePopupVisibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        _viewmodel.CopyBookFromMyStuff(targetCourse.Group.UniqueId, targetCourse.UniqueId, bookId);
                    }
                }
                else if (nSourceType == "Course")
                {
                    // Read only for course-to-course drags, because both branches below need the
                    // source course id.
                    int nSourceCourseId = int.Parse(e.Data.GetData("source_course_id") as string);
                    //User dragged a book from my course to another course
                    if (targetCourse.UniqueId < 0)
                    {
                        _viewmodel.sourcetype = "Course";
                        _viewmodel.objDragBookFromCourseToCourse = new DataViewModel.DragBookFromCourseToCourse
                        {
                            TermID = targetCourse.Group.UniqueId,
                            bookID = bookId,
                            targetCourse = targetCourse,
                            srcCourseID = nSourceCourseId
                        };
                        //OpenPopupCourses
                        _viewmodel.CoursePopupVisibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        // Argument order is term id, source course, target course, book.
                        _viewmodel.PerformDragAndDrop(targetCourse.Group.UniqueId, nSourceCourseId, targetCourse.UniqueId, bookId);
                    }
                }
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // After an exception the event is not marked handled.
                Misc.LoggerFactory.Logger.LogError("Error while droping dragged book:" + ex);
            }
        }

        private async void ListViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Look up the BookModel attached to the ListViewItem clicked
            ListViewItem item = sender as ListViewItem;
            // Detaching the handler while GoToBook runs and reattaching it afterwards keeps a
            // nested mouse-up on this item from running the navigation again.
            item.MouseLeftButtonUp -= ListViewItem_MouseLeftButtonUp;
            // If the item's DataContext is not a BookModel, navigation is skipped.
            DataViewModel.BookModel book = (sender as ListViewItem).DataContext as DataViewModel.BookModel;
            if (book != null)
            {
                //Send it to GoToBook Action
                ApplicationShell app = (ApplicationShell)Application.Current;
                Common.Win7BookJacketActions action = new Common.Win7BookJacketActions(app);
                action.GoToBook(book);
            }
            item.MouseLeftButtonUp += ListViewItem_MouseLeftButtonUp;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            //Reset book details
            DataViewModel.BookViewModel.Instance.Book = null;

            //Init scrolling with mouse wheel
            this.ContainerListView.AddHandler(MouseWheelEvent, new RoutedEventHandler(ContainerListView_MouseWheel), true); // I can't use MouseWheel="ContainerListView_MouseWheel" because it's "Tunnel", so "Preview"

            //Clear the course list selection whenever the selected course is reset
            _viewmodel.PropertyChanged += _viewModel_PropertyChanged;
        }

        /// <summary>
        /// Looks for the ScrollViewer child, of the given dependency object
        /// </summary>
        /// <param name="o">DependencyObject to look into</param>
        /// <returns></returns>
        static DependencyObject GetScrollViewer(DependencyObject o)
        {
            // Return the DependencyObject if it is a ScrollViewer
            if (o is ScrollViewer)
            { return o; }

            // Depth-first search that returns the first ScrollViewer found in child order, or null
            // when the subtree has none.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(o); i++)
            {
                var child = VisualTreeHelper.GetChild(o, i);

                var result = GetScrollViewer(child);
                if (result == null)
                {
                    continue;
                }
                else
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Performes horizontal mouse wheel scroll of the list of courses
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="eargs">Event args</param>
        private void ContainerListView_MouseWheel(object sender, RoutedEventArgs eargs)
        {
            MouseWheelEventArgs e = (MouseWheelEventArgs)eargs;

            ScrollViewer sc = GetScrollViewer(ContainerListView) as ScrollViewer;
            // Subtracting Delta scrolls right when the wheel turns toward the user: a Delta of
            // -120 raises the offset by 120.
            sc.ScrollToHorizontalOffset(sc.HorizontalOffset - e.Delta);
        }

        private void BookListView_Loaded(object sender, RoutedEventArgs e)
        {
            var listView = sender as ListView;
            var course = listView.DataContext as DataViewModel.CourseModel;

            var ddMgr = new ListViewDragDropManager<DataViewModel.BookModel>();
            // Drag visuals are hosted in the main window's grid, not in this page.
            ddMgr.Container = ((MainWindow)Application.Current.MainWindow).MainGrid;
            ddMgr.ListView = listView;
            ddMgr.SourceType = "Course";
            // Uses the same "Course" source type and string course id that Book_Dropped reads back
            // from the drag data.
            ddMgr.SourceCourseId = course.UniqueId.ToString();

            _ddManagers.Add(ddMgr);
        }

        private void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a reset to null clears the list selection; setting a new course leaves the
            // selection alone.
            if (e.PropertyName == "SelectedCourse" &&
                DataViewModel.AppDataViewModel.Instance.SelectedCourse == null)
            {
                this.ContainerListView.SelectedIndex = -1;
            }
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            /*
             * There are 2 types of items in this ListView:
             * 1. Courses
             * 2. "Click for more" placeholder at the end
             * 
             * We want to react to changes of type 1 & 2.
             * We want #2 only open AppBar and never set _viewmodel.SelectedCourse = null or ListView's SelectedIndex
             * */
            if (this.ContainerListView.SelectedIndex == this.ContainerListView.Items.Count - 1)
            {
                // The handler is detached while SelectedIndex goes back to -1, so the reset does
                // not re-enter this method. With 5 items, index 4 is the placeholder.
                this.ContainerListView.SelectionChanged -= ListView_SelectionChanged;
                this.ContainerListView.SelectedIndex = -1;
                this.ContainerListView.SelectionChanged += ListView_SelectionChanged;

                if (!_mainWindow.AreAppBarsOpen)
                {
                    _mainWindow.ShowAppBars();
                }

                DataViewModel.AppDataViewModel.Instance.SelectedCourse = null;
                return;
            }


            // In real selection is -1, everything should go back to normal
            if (this.ContainerListView.SelectedIndex >= 0)
            {
                ((MainWindow)Application.Current.MainWindow).ShowAppBars();
                // If SelectedValue is not a CourseModel, SelectedCourse becomes null.
                DataViewModel.AppDataViewModel.Instance.SelectedCourse = this.ContainerListView.SelectedValue as DataViewModel.CourseModel;
            }
            else
            {
                DataViewModel.AppDataViewModel.Instance.SelectedCourse = null;
            }

            // SelectedBorder_MouseUp compares right-clicks against this time.
            this._selectionMadeAt = DateTime.Now;
            e.Handled = true;
        }

        /// <summary>
        /// A right-click more than 500 ms after the last selection change clears the selection. A
        /// quicker one is marked handled, so the click that just selected an item keeps it: a
        /// selection at t=0 survives a right-up at 300 ms but is cleared by one at 800 ms. Other
        /// buttons are ignored.
        /// </summary>
        private void SelectedBorder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // check that right click happened on a selected item
            if (e.ChangedButton == MouseButton.Right)
            {
                // 500 is a threshold deducted empirically
                if ((DateTime.Now - this._selectionMadeAt).TotalMilliseconds > 500)
                {
                    this.ContainerListView.SelectedIndex = -1;
                    return;
                }
                e.Handled = true;
            }
        }
    }
}
