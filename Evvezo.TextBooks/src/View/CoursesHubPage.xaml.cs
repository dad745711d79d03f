/*
 * Drives the courses list bound to the shared AppDataViewModel singleton. A list selection is
 * written to the view model's SelectedCourse, and a null SelectedCourse clears the list selection.
 * Selecting the last list item toggles the main window's app bars instead of choosing a course. A
 * book dropped on a course is copied into it, or, for a course with a negative id, staged in the
 * view model while a popup is shown. A selection timestamp lets the MouseUp handler tell the click
 * that made a selection from a later click that clears it.
 */
using System;
using DataViewModel;
using Evvezo.TextBooks.Common;
using Evvezo.TextBooks.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evvezo.Analytics;


namespace Evvezo.TextBooks.View
{
    public partial class CoursesHubPage : Page
    {
        /// <summary>
        /// The same singleton serves as DataContext and event source; the page creates no view
        /// model of its own.
        /// </summary>
        private AppDataViewModel _viewModel = AppDataViewModel.Instance;
        /// <summary>
        /// Starting at 1970 puts the first MouseUp well outside the 500 ms window.
        /// </summary>
        private DateTime _selectionMadeAt = new DateTime(1970, 1, 1);
        /// <summary>
        /// Read once when the page is built; the cast requires the application's main window to be
        /// a MainWindow.
        /// </summary>
        private MainWindow _mainWindow = (MainWindow)Application.Current.MainWindow;

        public CoursesHubPage()
        {
            this.InitializeComponent();
            this.DataContext = _viewModel;

            // The singleton holds this handler, so it is removed in Unloaded.
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            this.Unloaded += CoursesHubPage_Unloaded;

        }

        void CoursesHubPage_Unloaded(object sender, RoutedEventArgs e)
        {
            _viewModel.PropertyChanged -= _viewModel_PropertyChanged;
        }

        void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //Clear Current selection if selected course is null
            if (e.PropertyName == "SelectedCourse")
            {
                // Only null is mirrored into the list; a non-null course does not change the
                // selection here.
                if (_viewModel.SelectedCourse == null)
                    CoursesList.SelectedIndex = -1;
            }
        }

         private void Book_Dropped(object sender, DragEventArgs e)
        {

            Border b = sender as Border;
            CourseModel model = b.DataContext as CourseModel;
            int bookid =-1;

            // Used when the payload is a BookModel; a string payload supplies its own source type
            // below.
            string sourceType = "MyStuff";

            BookModel bm = e.Data.GetData(typeof(BookModel)) as BookModel;
            if (bm != null)
            {
                bookid = bm.UniqueId;
            }

            else
            {
                // A drop with neither a BookModel nor a numeric "book_id" string is ignored and
                // left unhandled.
                if (!int.TryParse(e.Data.GetData("book_id") as string, out bookid))
                    return;
                sourceType = e.Data.GetData("source_type") as string;

            }

             // Only the "MyStuff" source type acts on the drop; other sources just mark it
             // handled.
             if(sourceType == "MyStuff")
            {
                // A course with a negative id is not copied into directly: the term, book and
                // target course are stored and the course popup is shown.
                if (model.UniqueId < 0 )
                {
                    
                    _viewModel.sourcetype = "MyStuff";
                    _viewModel.objDragBookFromMyStuffToCourse = new DragBookFromMyStuffToCourse{TermID = model.Group.UniqueId, 
                      bookID = bookid, targetCourse = (CourseModel)model};
                      _viewModel.CoursePopupVisibility = Visibility.Visible;

                }

            else
            _viewModel.CopyBookFromMyStuff(model.Group.UniqueId, model.UniqueId, bookid);
            }
            e.Handled = true;
        }
    


        async private void Book1_Clicked(object sender, RoutedEventArgs e)
        {

            var button = sender as Button;

            // The button stays disabled while GoToBook runs and is re-enabled after.
            button.IsEnabled = false;
            if (button != null)
            {
                var item1 = ((CourseModel)button.DataContext).Book1;

                // The cast requires the running Application to be an ApplicationShell.
                var host = new Common.Win7BookJacketActions((Evvezo.TextBooks.ApplicationShell)Application.Current);

               host.GoToBook(item1);

            }
            button.IsEnabled = true;
            e.Handled = true;

        }

         async private void Book2_Clicked(object sender, RoutedEventArgs e)
        {

            var button = sender as Button;

            button.IsEnabled = false;
            if (button != null)
            {
                var item1 = ((CourseModel)button.DataContext).Book2;

                var host = new Common.Win7BookJacketActions((Evvezo.TextBooks.ApplicationShell)Application.Current);

               host.GoToBook(item1);
            }
             button.IsEnabled = true;
            e.Handled = true;
        }

         async private void Book3_Clicked(object sender, RoutedEventArgs e)
        {

            var button = sender as Button;

            button.IsEnabled = false;
            if (button != null)
            {
                var item1 = ((CourseModel)button.DataContext).Book3;

                var host = new Common.Win7BookJacketActions((Evvezo.TextBooks.ApplicationShell)Application.Current);

                host.GoToBook(item1);
            }
            button.IsEnabled = true;
            e.Handled = true;
        }

         async private void Book4_Clicked(object sender, RoutedEventArgs e)
        {

            var button = sender as Button;

            button.IsEnabled = false;
            if (button != null)
            {
                var item1 = ((CourseModel)button.DataContext).Book4;

                var host = new Common.Win7BookJacketActions((Evvezo.TextBooks.ApplicationShell)Application.Current);

                host.GoToBook(item1);
            }
            button.IsEnabled = true;
            e.Handled = true;
        }

        private void CourseView_ItemClick(object sender, RoutedEventArgs e)
        {
            CourseClick(sender);
        }

        /// <summary>
        /// Shared by the item click and the MouseUp path; a negative course id shows the popup, any
        /// other id navigates to the Courses page.
        /// </summary>
        private void CourseClick(object sender)
        {
            var element = sender as FrameworkElement;
            CourseModel model = element.DataContext as CourseModel;


            if (model != null)
            {
                if (model.UniqueId < 0)
                {
                    _viewModel.CoursePopupVisibility = Visibility.Visible;
                }
                else
                {
                    NavigationController.Instance.NavigateTo(PageType.Courses, null);
                }
            }
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears the selection when the grid loads, so no course starts out selected.
            CoursesList.SelectedIndex = -1;
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With 5 items, selecting index 4 toggles the app bars and selects no course.
            if (CoursesList.SelectedIndex == CoursesList.Items.Count - 1) // last element 
            {
                // Detaching the handler while resetting to -1 stops this method from re-entering
                // and setting SelectedCourse to null.
                CoursesList.SelectionChanged -= ListView_SelectionChanged;
                CoursesList.SelectedIndex = -1;
                CoursesList.SelectionChanged += ListView_SelectionChanged;

                if (_mainWindow.AreAppBarsOpen)
                {
                    _mainWindow.HideAppBars();
                }
                else
                {
                    _mainWindow.ShowAppBars();
                }
            }
            else
            {
                // Index -1 results from a deselection, such as Grid_Loaded or a MouseUp, and
                // clears SelectedCourse.
                if (CoursesList.SelectedIndex >= 0)
                {
                    ((MainWindow) Application.Current.MainWindow).ShowAppBars();
                    AppDataViewModel.Instance.SelectedCourse = CoursesList.SelectedValue as CourseModel;
                }
                else
                {
                    AppDataViewModel.Instance.SelectedCourse = null;
                }
                // Read by SelectedBorder_MouseUp to skip the MouseUp of this same click.
                _selectionMadeAt = DateTime.Now;
                e.Handled = true;
            }



        }

        /// <summary>
        /// With a selection change at time t, a MouseUp at t+120 ms is only marked handled; one at
        /// t+800 ms clears the selection and, for the left button, opens the course.
        /// </summary>
        private void SelectedBorder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Skip MouseUp for SelectionChanged
            if ((DateTime.Now - _selectionMadeAt).TotalMilliseconds > 500)
            {
                // Unselect on click
                CoursesList.SelectedIndex = -1;

                if (e.ChangedButton == MouseButton.Left)
                {
                    CourseClick(sender);
                }
            }
            else
            {

                // Process SelectionChanged MouseUp only
                e.Handled = true;
            }
        }
    }
}
