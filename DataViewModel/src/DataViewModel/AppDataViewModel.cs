/*
 * Keeps an in-memory tree of terms, courses and books for the UI and mirrors each edit into
 * ContentManagerStore. LoadTerms reads the term rows and, for each term, calls LoadCourses(term).
 * That call loads the term-course links, all courses and all books on first use, attaches the
 * term's courses and fills each course with clones of the books in Books through LoadCourseBooks.
 * DoTermChange and CreateRecentTerm choose RecentTerm, make sure its last course is a blank
 * placeholder tile with id -999, and rebuild BooksWithCourse. Editing methods change the models
 * first and then write rows to the store; a book's Group lists the courses that hold it. Callers
 * set the drag fields before CopyBookFrom, which uses them once and then clears them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;
using Evvezo.DataAccess;
using Evvezo.DataAccess.ContentManager;
using Misc;
using System.Windows;
using System.Threading;
using Newtonsoft.Json;

namespace DataViewModel
{
    /// <summary>
    /// Shared through the static Instance; the protected constructors let a subclass pass in a
    /// different store.
    /// </summary>
    public class AppDataViewModel : ViewModelBase
    {
        #region Member Variables

        /// <summary>
        /// Read by CopyBookFrom, which acts only on the values "MyStuff" or "Course"; it is reset
        /// to null after every CopyBookFrom and by ClearDragAndDrop.
        /// </summary>
        public string sourcetype;
        /// <summary>
        /// Id of the blank placeholder course kept at the end of a term;
        /// AddCourseOnHubPageAtDefaultLocation finds it as the first course with a negative id and
        /// swaps in a real store key when it is named.
        /// </summary>
        private const int EmptyCourseId = -999;
        /// <summary>
        /// Pending course-to-course drag, used by CopyBookFrom only when sourcetype is "Course".
        /// </summary>
        public DragBookFromCourseToCourse objDragBookFromCourseToCourse;
        /// <summary>
        /// Pending drag from the Books list, used by CopyBookFrom only when sourcetype is
        /// "MyStuff".
        /// </summary>
        public DragBookFromMyStuffToCourse objDragBookFromMyStuffToCourse;
        protected ContentManagerStore _contentManagerStoreInstance;
        private ObservableCollection<TermModel> _terms = new ObservableCollection<TermModel>();
        private Visibility _coursePopupVisibility = Visibility.Collapsed;
        private Visibility _termPopupVisibility = Visibility.Collapsed;
        private Visibility _renameTermPopupVisibility = Visibility.Collapsed;
        private Visibility _deletePopupVisibility = Visibility.Collapsed;
        private ObservableCollection<CourseModel> _courses = new ObservableCollection<CourseModel>();
        private ObservableCollection<BookModel> _books = new ObservableCollection<BookModel>();
        private CourseModel _selectedCourse;
        private BookModel _selectedBook;
        /// <summary>
        /// Flattened list with one entry per distinct book in RecentTerm, rebuilt in full by
        /// LoadBooksWithCourses.
        /// </summary>
        private RangeObservableCollection<CourseAndBook> _booksWithCourses = new RangeObservableCollection<CourseAndBook>();
        /// <summary>
        /// Cache of term-to-course link rows, filled from the store only while it is empty, so it
        /// is read once per instance.
        /// </summary>
        private ObservableCollection<TermActivityDAO> _termActivity = new ObservableCollection<TermActivityDAO>();
        /// <summary>
        /// Cache of course-to-book link rows, filled the same way by LoadCourseBooks.
        /// </summary>
        private ObservableCollection<ActivityContentDAO> _activityContent = new ObservableCollection<ActivityContentDAO>();
        private bool _termLoaded;
        /// <summary>
        /// Starts at 1 in the constructor and is what LoadTerms passes to OnTermLoaded unless
        /// DoTermChange has changed it.
        /// </summary>
        int _recentTermID;
        TermModel _recentTerm;
        CancellationTokenSource _cancellationSourceForToastWindow;
        private Visibility _wrongClockPopupVisibility = Visibility.Collapsed;
        /// <summary>
        /// Used only by AddCourse to pick a random size and color.
        /// </summary>
        private Random randomGen = new Random();
        /// <summary>
        /// Six colors. AddEmptyCourseToTerm indexes them with LayoutPosition % 6, while AddCourse
        /// draws only from the first four, since Next(4) returns 0 to 3.
        /// </summary>
        public string[] colors = new string[] { "#1d313b", "#84ba67", "#ba4a36", "#33546e", "#1c90ba", "#6e6423" };
        #endregion

        #region Singleton
        /// <summary>
        /// Built once with ContentManagerStore.Instance through the protected parameterless
        /// constructor.
        /// </summary>
        public static readonly AppDataViewModel Instance = new AppDataViewModel();

        protected AppDataViewModel()
            : this(ContentManagerStore.Instance)
        {
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Hooks the initial Terms collection so that adding or removing terms raises
        /// LastTermIndex; the Terms setter raises it itself because a replacement collection
        /// carries no such hook.
        /// </summary>
        protected AppDataViewModel(ContentManagerStore store)
        {
            _recentTermID = 1;
            _terms.CollectionChanged += _terms_CollectionChanged;
            _contentManagerStoreInstance = store;
        }

        #endregion

        #region Handlers

        void _terms_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("LastTermIndex");
        }

        /// <summary>
        /// Receives the term's UniqueId.
        /// </summary>
        public delegate void TermChangedHandler(int termID);

        /// <summary>
        /// When anyone subscribes, DoTermChange leaves building RecentTerm to the subscribers
        /// instead of calling CreateRecentTerm.
        /// </summary>
        public event TermChangedHandler OnTermChanged;
        /// <summary>
        /// Raised at the end of LoadTerms with RecentTermID, after every loaded term is in Terms.
        /// </summary>
        public event TermChangedHandler OnTermLoaded;
        #endregion

        #region Properties
        public ObservableCollection<TermModel> Terms
        {
            get
            {
                return _terms;
            }
            set
            {
                SetProperty<ObservableCollection<TermModel>>(ref _terms, value, "Terms");
                OnPropertyChanged("LastTermIndex");
            }
        }

        public Visibility CoursePopupVisibility
        {
            get
            {
                return _coursePopupVisibility;
            }
            set
            {
                // The extra OnPropertyChanged after SetProperty raises the notification a second
                // time; the same pattern repeats in the other popup setters.
                SetProperty<Visibility>(ref _coursePopupVisibility, value, "CoursePopupVisibility");
                OnPropertyChanged("CoursePopupVisibility");
            }
        }

        public Visibility TermPopupVisibility
        {
            get
            {
                return _termPopupVisibility;
            }
            set
            {
                SetProperty<Visibility>(ref _termPopupVisibility, value, "TermPopupVisibility");
                OnPropertyChanged("TermPopupVisibility");
            }
        }

        public Visibility RenameTermPopupVisibility
        {
            get
            {
                return _renameTermPopupVisibility;
            }
            set
            {
                SetProperty<Visibility>(ref _renameTermPopupVisibility, value, "RenameTermPopupVisibility");
                OnPropertyChanged("RenameTermPopupVisibility");
            }
        }

        public Visibility DeletePopupVisibility
        {
            get
            {
                return _deletePopupVisibility;
            }
            set
            {
                SetProperty<Visibility>(ref _deletePopupVisibility, value, "DeletePopupVisibility");
                OnPropertyChanged("DeletePopupVisibility");
            }
        }

        /// <summary>
        /// Index of the last term, or 0 when Terms is null or empty; with 3 terms it returns 2.
        /// </summary>
        public int LastTermIndex
        {
            get
            {
                int lastTermIndex = 0;
                if (Terms != null && Terms.Count > 0)
                {
                    lastTermIndex = Terms.Count - 1;
                }
                return lastTermIndex;
            }
        }

        /// <summary>
        /// Scans by UniqueId and falls back to 0 when nothing matches; for example, with term ids
        /// 5, 8, 12 and RecentTerm id 8 it returns 1. RecentTerm must be set whenever Terms has
        /// items, since its UniqueId is read on every pass.
        /// </summary>
        public int RecentTermIndex
        {
            get
            {
                //try to get the location of current term by scanning each term in Terms collection and check if its UniqueId matches
                //the UniqueId of _recentTerm.
                int RecentlyUsedTermIndex = 0;
                for (int i = 0; i < _terms.Count; i++)
                {
                    if (_recentTerm.UniqueId == _terms[i].UniqueId)
                    {
                        RecentlyUsedTermIndex = i;
                        break;
                    }
                }
                return RecentlyUsedTermIndex;
            }
        }

        public ObservableCollection<CourseModel> Courses
        {
            get
            {
                return _courses;
            }
            set
            {
                SetProperty<ObservableCollection<CourseModel>>(ref _courses, value, "Courses");
            }
        }

        public CourseModel SelectedCourse
        {
            get
            {
                return _selectedCourse;
            }
            set
            {
                SetProperty<CourseModel>(ref _selectedCourse, value, "SelectedCourse");
            }
        }

        public ObservableCollection<BookModel> Books
        {
            get
            {
                return _books;
            }
            set
            {
                SetProperty<ObservableCollection<BookModel>>(ref _books, value, "Books");
            }
        }

        public BookModel SelectedBook
        {
            get
            {
                return _selectedBook;
            }
            set
            {
                SetProperty<BookModel>(ref _selectedBook, value, "SelectedBook");
            }
        }

        /// <summary>
        /// Bound as a RangeObservableCollection so LoadBooksWithCourses can replace all entries
        /// with one AddRange.
        /// </summary>
        public RangeObservableCollection<CourseAndBook> BooksWithCourse
        {
            get
            {
                return _booksWithCourses;
            }
            set
            {
                SetProperty<RangeObservableCollection<CourseAndBook>>(ref _booksWithCourses, value, "BooksWithCourse");
            }
        }

        public ObservableCollection<TermActivityDAO> TermActivity
        {
            get
            {
                return _termActivity;
            }
            set
            {
                SetProperty<ObservableCollection<TermActivityDAO>>(ref _termActivity, value, "TermActivity");
            }
        }


        public ObservableCollection<ActivityContentDAO> ActivityContent
        {
            get
            {
                return _activityContent;
            }
            set
            {
                SetProperty<ObservableCollection<ActivityContentDAO>>(ref _activityContent, value, "ActivityContent");
            }
        }

        public string ImportedPdfTitle
        {
            get;
            set;
        }
        public string ImportedPdfPath
        {
            get;
            set;
        }

        /// <summary>
        /// Plain setter with no change notification.
        /// </summary>
        public bool TermLoaded
        {
            get
            {
                return _termLoaded;
            }
            set
            {
                _termLoaded = value;
            }
        }

        /// <summary>
        /// Set by DoTermChange before the term change is handed on.
        /// </summary>
        public int RecentTermID
        {
            get
            {
                return _recentTermID;
            }
            set
            {
                SetProperty<int>(ref _recentTermID, value, "RecentTermID");
            }
        }
        public TermModel RecentTerm
        {
            get
            {
                return _recentTerm;
            }
            set
            {
                SetProperty<TermModel>(ref _recentTerm, value, "RecentTerm");
            }
        }
        public Visibility WrongClockPopupVisibility
        {
            get { return _wrongClockPopupVisibility; }
            set
            {
                SetProperty<Visibility>(ref _wrongClockPopupVisibility, value, "WrongClockPopupVisibility");
                OnPropertyChanged("WrongClockPopupVisibility");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The id is stored first, so subscribers and CreateRecentTerm both see the new
        /// RecentTermID.
        /// </summary>
        public void DoTermChange(int termID)
        {
            RecentTermID = termID;
            if (OnTermChanged != null)
                OnTermChanged(termID);
            else
                CreateRecentTerm(termID);
        }

        /// <summary>
        /// Loads terms if none are loaded, and does nothing more unless the first term has at least
        /// one course. A book already in Books is only refreshed through UpdateBook. A new non-OOBE
        /// book may be placed in its publisher term and course, and is added to Books. A new OOBE
        /// book is linked to the first course of the first term as a clone, and both the master and
        /// the clone record that course in Group. Finally each course of RecentTerm is told its
        /// books changed.
        /// </summary>
        public void AddOOBeBook(BookModel book, float downloadPercent)
        {
            if (Terms.Count == 0)
            {
                LoadTerms();
            }
            if (Terms.Count > 0 && Terms[0].Courses.Count > 0)
            {
                bool IsUpdated = false;
                // True means a book with the same ProductId was already in Books and its fields
                // were refreshed, so nothing new is added.
                IsUpdated = UpdateBook(book, downloadPercent);
                if (!IsUpdated)
                {
                    if (!book.IsOOBE)
                    {
                        // Runs before Books.Add; the same object it places in a course then also
                        // becomes the master entry in Books.
                        CreateTermAndCourseForNewBook(book);
                    }
                    Books.Add(book);
                    book.DownloadPercent = downloadPercent;
                    if (book.IsOOBE)
                    {
                        // Add first book to first term's first course
                        CourseModel course = Terms[0].Courses[0];
                        book.Group.Add(course);
                        book.IsInCourse = true;
                        BookModel newBook = null;
                        newBook = book.Clone(book);
                        newBook.DownloadPercent = downloadPercent;
                        course.Books.Add(newBook);
                        newBook.Group.Add(course);
                    }
                }
                // Refreshes bindings of every course in the shown term, since the new or updated
                // book may appear in any of them.
                if (RecentTerm != null)
                {
                    OnPropertyChanged("RecentTerm");
                    foreach (CourseModel course in RecentTerm.Courses)
                    {
                        course.BooksChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Places a book in a term and course named by its "publisherTerm" and "publisherCourse"
        /// attributes. It returns with no change when the content row is missing or either
        /// attribute is null or empty. Names are matched with an exact, case-sensitive comparison.
        /// A new term is created with a placeholder first because
        /// AddCourseOnHubPageAtDefaultLocation turns the first negative-id course into the named
        /// one. With no courses its index stays -1 and the lookup throws; with no placeholder it
        /// would rename the last real course.
        /// </summary>
        protected void CreateTermAndCourseForNewBook(BookModel bookModel)
        {
            TermModel predefinedTermInstance = null;
            CourseModel predefinedCourseInstance = null;
            ContentDAO imageInfo = _contentManagerStoreInstance.GetContentDAO(bookModel.ProductId);
            if (imageInfo != null)
            {
                int contentId = imageInfo.Id;
                string predefinedTerm = _contentManagerStoreInstance.GetBookAttribute("publisherTerm", contentId);
                string predefinedCourse = _contentManagerStoreInstance.GetBookAttribute("publisherCourse", contentId);
                if (string.IsNullOrEmpty(predefinedTerm) || string.IsNullOrEmpty(predefinedCourse))
                {
                    // If the passed book is normal book and it doesnt have predefined term or course then do nothing
                    return;
                }
                // If the passed book is a predefined book then check if the predefined term exists if it doesnt exist then create new one. 
                predefinedTermInstance = Terms.FirstOrDefault(p => p.Title.Equals(predefinedTerm));
                //If it Exists then search for the predefined course which also exists then there should at least be one empty course to which the book can be added. 
                //But if it is a new term create a new term and one empty course to it.
                if (predefinedTermInstance == null)
                {
                    predefinedTermInstance = AddTerm(predefinedTerm);
                    AddEmptyCourseToTerm(predefinedTermInstance);
                    predefinedCourseInstance = AddCourseOnHubPageAtDefaultLocation(predefinedTermInstance, predefinedCourse);
                }
                else
                {
                    // When the course already exists, the book is simply linked to it below.
                    predefinedCourseInstance = predefinedTermInstance.Courses.FirstOrDefault(p => p.Title.Equals(predefinedCourse));
                    if (predefinedCourseInstance == null)
                    {
                        //If the predefined course doesnt exist on the predefined term check if there is any empty course on the predefined term, if not then create it.
                        if (!predefinedTermInstance.Courses.Any(p => p.UniqueId == EmptyCourseId))
                        {
                            AddEmptyCourseToTerm(predefinedTermInstance);
                        }
                        predefinedCourseInstance = AddCourseOnHubPageAtDefaultLocation(predefinedTermInstance, predefinedCourse);
                    }
                }
                // Persists the link and links the passed object itself, not a clone.
                AddBookToCourse(predefinedCourseInstance, bookModel);
            }
        }

        /// <summary>
        /// Finds the master copy by ProductId and copies the new values into it and into the copy
        /// held by each course in its Group. BookPath is always overwritten. UniqueId is copied
        /// only when above 0, Status only when non-empty, and DownloadPercent only when not 0, so
        /// passing 0 percent never resets progress. Returns true only when a stored book was found.
        /// </summary>
        public bool UpdateBook(BookModel book, float downloadPercent)
        {
            bool isUpdated = false;
            if (Books.Count > 0)
            {
                BookModel storedBook = Books.Where(item => item.ProductId == book.ProductId).FirstOrDefault();
                if (storedBook != null)
                {
                    isUpdated = true;
                    storedBook.BookPath = book.BookPath;
                    if (book.UniqueId > 0)
                    {
                        storedBook.UniqueId = book.UniqueId;
                    }
                    if (!String.IsNullOrEmpty(book.Status))
                    {
                        storedBook.Status = book.Status;
                    }
                    if (downloadPercent != 0.0f)
                    {
                        storedBook.DownloadPercent = downloadPercent;
                    }
                    foreach (var course in storedBook.Group)
                    {
                        BookModel bookFromCourse = course.Books.Where(item => item.ProductId == book.ProductId).FirstOrDefault();
                        if (bookFromCourse != null)
                        {
                            bookFromCourse.BookPath = book.BookPath;
                            if (book.UniqueId > 0)
                            {
                                bookFromCourse.UniqueId = book.UniqueId;
                            }
                            if (!String.IsNullOrEmpty(book.Status))
                            {
                                bookFromCourse.Status = book.Status;
                            }
                            if (downloadPercent != 0.0f)
                            {
                                bookFromCourse.DownloadPercent = downloadPercent;
                            }
                        }
                    }
                }
            }
            return isUpdated;
        }
        /// <summary>
        /// Removes each course's copy, matched by ProductId, for the courses in the master's Group,
        /// then removes the master from Books. No store rows are deleted here, and an unknown
        /// ProductId is ignored.
        /// </summary>
        public void RemoveBook(string productId)
        {
            if (Books.Count > 0)
            {
                BookModel bookToRemove = Books.Where(item => item.ProductId == productId).FirstOrDefault();
                if (bookToRemove != null)
                {
                    foreach (var course in bookToRemove.Group)
                    {
                        BookModel bookFromCourse = course.Books.Where(item => item.ProductId == productId).FirstOrDefault();
                        if (bookFromCourse != null)
                        {
                            course.Books.Remove(bookFromCourse);
                            // Raised once per course that held the book, so the shown term
                            // refreshes even when several courses change.
                            OnPropertyChanged("RecentTerm");
                            course.BooksChanged();
                        }
                    }
                    Books.Remove(bookToRemove);
                }
            }
        }

        /// <summary>
        /// Runs only while Terms is empty, so repeated calls do not duplicate terms. Terms are
        /// built in a temporary list with their courses already loaded, and only then added to
        /// Terms. That way each CollectionChanged shows a fully populated term, and OnTermLoaded
        /// fires after all are added.
        /// </summary>
        public void LoadTerms()
        {
            if (Terms.Count > 0)
            {
                return;
            }
            ObservableCollection<TermDAO> TermRows = _contentManagerStoreInstance.LoadTermDAOs();
            List<TermModel> tempList = new List<TermModel>();
            foreach (TermDAO term in TermRows)
            {
                bool allowedOperations = false;
                // Is_deletable of 1 grants both delete and edit through the constructor;
                // Convert.ToBoolean below also grants them for any other non-zero value.
                if (term.Is_deletable == 1)
                {
                    allowedOperations = true;
                }
                TermModel tempTerm = new TermModel(term.Id, term.Term_name, "", allowedOperations, allowedOperations);
                bool isDeltextBool = Convert.ToBoolean(term.Is_deletable);
                if (isDeltextBool)
                {
                    tempTerm.CanDelete = isDeltextBool;
                    tempTerm.CanEdit = isDeltextBool;
                }
                tempList.Add(tempTerm);
                // The first call also loads the shared link, course and book caches; later terms
                // reuse them.
                LoadCourses(tempTerm);
            }
            foreach (TermModel tempTerm in tempList)
            {
                Terms.Add(tempTerm);
            }
            if (OnTermLoaded != null)
            {
                OnTermLoaded(RecentTermID);
            }
        }

        /// <summary>
        /// Looks the id up in Terms and logs a warning and returns when it is absent, leaving
        /// RecentTerm unchanged. Real courses carry store keys and the placeholder carries -999, so
        /// a last course with id &gt;= -1 means no placeholder. In that case one is added; for
        /// course ids 4 and 7 a placeholder at position 3 with GetSize(3) = 4 is appended.
        /// BooksWithCourse is then rebuilt for the new term.
        /// </summary>
        public void CreateRecentTerm(int termID)
        {
            //try to find UI model corresponding to the received data then convert it to view model as per need by setting RecentTerm
            TermModel termModel = Terms.Where(item => item.UniqueId == termID).FirstOrDefault();
            if (termModel == null)
            {
                LoggerFactory.Logger.LogWarning("No term found for ID=" + termID);
                return;
            }
            RecentTerm = termModel;
            if (RecentTerm.Courses.Count <= 0 || RecentTerm.Courses[RecentTerm.Courses.Count - 1].UniqueId >= -1)
            {
                AddEmptyCourseToTerm(RecentTerm);
            }
            LoadBooksWithCourses();
            OnPropertyChanged("RecentTerm");
        }

        /// <summary>
        /// Appends one CourseModel per activity row to Courses without clearing it;
        /// LoadCourses(term) calls it only when Courses is empty.
        /// </summary>
        public void LoadCourses()
        {
            ObservableCollection<ActivityDAO> ActivityRows = _contentManagerStoreInstance.LoadActivityDAOs();
            foreach (ActivityDAO activity in ActivityRows)
            {
                bool allowedOperations = false;
                if (activity.Is_deletable == 1)
                {
                    allowedOperations = true;
                }
                CourseModel course = new CourseModel(activity.Id, activity.Activity_name, "", allowedOperations, allowedOperations, activity.Layout_position, activity.Size);
                // As with terms, a non-zero flag other than 1 still enables delete and edit here.
                bool isDeleteableBool = Convert.ToBoolean(activity.Is_deletable);
                if (isDeleteableBool)
                {
                    course.CanDelete = isDeleteableBool;
                    course.CanEdit = isDeleteableBool;
                }
                course.Color = activity.Color;
                Courses.Add(course);
            }
        }

        /// <summary>
        /// Fills the caches on first use, then attaches every course linked to this term by
        /// Activity_id. Each attached course gets the term as its Group and its books loaded and
        /// sorted. A term with no link rows keeps an empty course list.
        /// </summary>
        public void LoadCourses(TermModel term)
        {
            if (_termActivity.Count == 0)
            {
                ObservableCollection<TermActivityDAO> temp = _contentManagerStoreInstance.LoadTermActivityDAOs();
                foreach (TermActivityDAO item in temp)
                {
                    TermActivity.Add(item);
                }
            }

            if (_courses.Count == 0)
            {
                LoadCourses();
            }
            if (_books.Count == 0)
            {
                LoadBooks();
            }
            List<TermActivityDAO> temp1 = TermActivity.Where(item => item.Term_id == term.UniqueId).ToList();
            if (temp1.Any())
            {
                foreach (TermActivityDAO temp2 in temp1)
                {
                    foreach (CourseModel course in Courses)
                    {
                        if (course.UniqueId == temp2.Activity_id)
                        {
                            // Group is overwritten, so a course linked to more than one term keeps
                            // the last term processed.
                            course.Group = term;
                            term.Courses.Add(course);
                            LoadCourseBooks(course);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a 1-based course position to a tile size through count % 6: 1→1, 2→3, 3→4, 4→4,
        /// 5→2, 0→4. For example 8 gives 8 % 6 = 2 and size 3. A remainder with no case, such as
        /// from a negative count, keeps the default 1.
        /// </summary>
        public int GetSize(int count)
        {
            int size = 1;
            int i = count % 6;
            switch (i)
            {
                case 1: size = 1;
                    break;
                case 2: size = 3;
                    break;
                case 3: size = 4;
                    break;
                case 4: size = 4;
                    break;
                case 5: size = 2;
                    break;
                case 0: size = 4;
                    break;
            }
            return size;
        }

        /// <summary>
        /// Builds one master BookModel per content row and appends it to Books, prefixing thumbnail
        /// and file paths with the app data path. The path task is waited on synchronously through
        /// Result. Every book gets CanDelete and CanEdit set to true.
        /// </summary>
        public void LoadBooks()
        {
            ObservableCollection<ContentDAO> temp1 = new ObservableCollection<ContentDAO>(_contentManagerStoreInstance.LoadContentDAOs());
            foreach (ContentDAO temp in temp1)
            {
                BookModel book = new BookModel(temp.Id, temp.Name, WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath().Result + temp.Thumbnail_file_path, WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath().Result + temp.File_path, temp.Product_id, temp.Status, true, true, Enumerations.GetBookKindForValue(temp.Kind));
                book.Modified_ts = temp.Modified_ts;
                book.ProductId = temp.Product_id;
                book.Last_opened_ts = temp.Last_opened_ts;
                bool allowedOperations = true;
                if (allowedOperations)
                {
                    book.CanDelete = allowedOperations;
                    book.CanEdit = allowedOperations;
                }
                // Books still in the CheckingDevice state are queued for thumbnail generation by
                // ProductId.
                if (temp.Status == EnumStringValue.GetStringValue(BookState.CheckingDevice))
                {
                    ThumbnailsGenerator.Instance.AddBookToQueue(temp.Product_id);
                }
                Books.Add(book);
            }
        }

        /// <summary>
        /// Loads the books and the course-book link cache on first use, and returns before sorting
        /// if Books is still empty. For each link row of this course, the matching master, found by
        /// UniqueId, is cloned into course.Books. Both clone and master are marked IsInCourse, and
        /// the master's Group gains the course once. The course is then sorted by last-opened time.
        /// </summary>
        public void LoadCourseBooks(CourseModel course)
        {
            if (_books.Count == 0)
            {
                LoadBooks();

            }
            if (_activityContent.Count == 0)
            {
                ObservableCollection<ActivityContentDAO> temp = _contentManagerStoreInstance.LoadActivityContentDAOs();
                foreach (ActivityContentDAO item in temp)
                {
                    ActivityContent.Add(item);
                }
            }
            if (_books.Count == 0)
            {
                return;
            }
            List<ActivityContentDAO> activityContent = ActivityContent.Where(item => item.Activity_id == course.UniqueId).ToList();
            if (activityContent.Any())
            {
                foreach (ActivityContentDAO temp2 in activityContent)
                {
                    foreach (BookModel book in Books)
                    {
                        if (book.UniqueId == temp2.Content_id)
                        {
                            BookModel tempBook = book.Clone(book);
                            tempBook.Group.Add(course);
                            tempBook.IsInCourse = true;
                            book.IsInCourse = true;
                            if (!book.Group.Contains(course))
                            {
                                book.Group.Add(course);
                            }
                            course.Books.Add(tempBook);
                        }
                    }
                }
            }
            SortBooksInCourse(course);
        }

        /// <summary>
        /// RecentTerm must be non-null. Builds (book, course) pairs in course order, groups them by
        /// book UniqueId and keeps the first pair of each group. A book in courses A and C thus
        /// yields one entry tied to A. The entry holds a fresh clone, and the list is replaced with
        /// Clear then one AddRange.
        /// </summary>
        public void LoadBooksWithCourses()
        {
            var books = from b in RecentTerm.Courses.SelectMany(c => c.Books.Select(b => new { Book = b, Course = c })) group b by b.Book.UniqueId into g select g.First();
            var toAdd = from g in books select new CourseAndBook { Book = g.Book.Clone(g.Book), Course = g.Course };
            BooksWithCourse.Clear();
            BooksWithCourse.AddRange(toAdd);
        }

        /// <summary>
        /// Writes the term row first, then appends a model with the returned key and full rights.
        /// No placeholder course is added; callers such as CreateTermAndCourseForNewBook add one.
        /// </summary>
        public TermModel AddTerm(string termName)
        {
            int TermPrimaryKey = _contentManagerStoreInstance.CreateTermDAO(termName, "active", 0, 0, 1);
            TermModel term = new TermModel(TermPrimaryKey, termName, "", true, true);
            Terms.Add(term);
            return term;
        }

        /// <summary>
        /// Picks a random size from 0 to 3 and a color from the first four entries. Position is the
        /// current course count plus 1, and both timestamps are the current Unix time cast to int.
        /// The activity row and its term link are written before the model is appended to the end
        /// of term.Courses.
        /// </summary>
        public CourseModel AddCourse(TermModel term, string courseName)
        {
            int size = randomGen.Next(4);
            string color = colors[(randomGen.Next(4))];
            int ActivityPrimaryKey = _contentManagerStoreInstance.CreateActivityDAO(courseName, color, (int)DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now), (int)DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now), 1, term.Courses.Count + 1, size);
            CourseModel course = new CourseModel(ActivityPrimaryKey, courseName, "", true, true, term.Courses.Count + 1, size);
            course.Color = color;
            _contentManagerStoreInstance.CreateTermActivityDAO(ActivityPrimaryKey, term.UniqueId);
            term.Courses.Add(course);
            return course;
        }

        /// <summary>
        /// Turns destCourse, normally the placeholder tile a book was dropped on, into a real
        /// course in place. The store row reuses its color, position and size, and the model takes
        /// the new name and key. A new placeholder is then appended. First throws when no term in
        /// Terms has the given id.
        /// </summary>
        public CourseModel AddCourseOnHubPageAtDropLocation(TermModel Recentterm, string courseName, CourseModel destCourse)
        {
            IEnumerable<TermModel> term = Terms.Where(item => item.UniqueId == Recentterm.UniqueId);
            TermModel termModel = term.First();
            int ActivityPrimaryKey = _contentManagerStoreInstance.CreateActivityDAO(courseName, destCourse.Color, (int)DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now), (int)DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now), 1, destCourse.LayoutPosition, destCourse.Size);
            _contentManagerStoreInstance.CreateTermActivityDAO(ActivityPrimaryKey, termModel.UniqueId);
            destCourse.Title = courseName;
            destCourse.UniqueId = ActivityPrimaryKey;
            AddEmptyCourseToTerm(Recentterm);
            return destCourse;
        }

        /// <summary>
        /// Position and size follow the current count; for a term with 3 courses the placeholder
        /// gets position 4, size GetSize(4) = 4 and colors[4 % 6]. It is not written to the store.
        /// </summary>
        private void AddEmptyCourseToTerm(TermModel Recentterm)
        {
            CourseModel blankCourse = new CourseModel(EmptyCourseId, "");
            blankCourse.Size = GetSize(Recentterm.Courses.Count + 1);
            blankCourse.LayoutPosition = Recentterm.Courses.Count + 1;
            blankCourse.Color = colors[blankCourse.LayoutPosition % 6];
            blankCourse.Group = Recentterm;
            Recentterm.Courses.Add(blankCourse);
        }

        /// <summary>
        /// Finds the first course with a negative id, which is the placeholder, and converts it as
        /// AddCourseOnHubPageAtDropLocation does, then appends a fresh placeholder. The term needs
        /// at least one course: an empty list leaves the index at -1 and the indexer throws.
        /// </summary>
        public CourseModel AddCourseOnHubPageAtDefaultLocation(TermModel currentTerm, string courseName)
        {
            int i = -1;
            foreach (CourseModel course in currentTerm.Courses)
            {
                i++;
                if (course.UniqueId < 0)
                {
                    break;
                }
            }
            CourseModel emptyCourse = currentTerm.Courses[i];
            IEnumerable<TermModel> term = Terms.Where(item => item.UniqueId == currentTerm.UniqueId);
            TermModel termModel = term.First();
            int ActivityPrimaryKey = _contentManagerStoreInstance.CreateActivityDAO(courseName, emptyCourse.Color, (int)DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now), (int)DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now), 1, emptyCourse.LayoutPosition, emptyCourse.Size);
            _contentManagerStoreInstance.CreateTermActivityDAO(ActivityPrimaryKey, termModel.UniqueId);
            emptyCourse.Title = courseName;
            emptyCourse.UniqueId = ActivityPrimaryKey;
            AddEmptyCourseToTerm(currentTerm);
            return emptyCourse;
        }

        /// <summary>
        /// Model title changes first, then the store row keyed by the course's UniqueId.
        /// </summary>
        public void UpdateCourse(TermModel term, CourseModel course, string newCourseName)
        {
            course.Title = newCourseName;
            _contentManagerStoreInstance.UpdateActivityNameDAO(newCourseName, course.UniqueId);
        }

        /// <summary>
        /// Same order as UpdateCourse: model title, then the term row by UniqueId.
        /// </summary>
        public void UpdateTerm(TermModel term, string newTermName)
        {
            term.Title = newTermName;
            _contentManagerStoreInstance.UpdateTermNameDAO(newTermName, term.UniqueId);
        }

        public void UpdateImportedPfdTitle(string importedPdfTitle)
        {
            ImportedPdfTitle = importedPdfTitle;
        }

        /// <summary>
        /// Only terms flagged CanDelete or CanEdit change visibility; the rest keep their current
        /// AllowDelete and AllowEdit values.
        /// </summary>
        public void ShowModifyOptions(bool show)
        {
            foreach (TermModel term in Terms)
            {
                if (term.CanDelete)
                {
                    term.AllowDelete = show ? Visibility.Visible : Visibility.Collapsed;
                }
                if (term.CanEdit)
                {
                    term.AllowEdit = show ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// For each course it detaches it from the master books' Group lists, empties it, drops it
        /// from Courses and deletes its activity and book link rows. The term is then removed from
        /// Terms and its rows deleted. If it was RecentTerm, Terms[0] becomes current, which needs
        /// another term to remain and RecentTerm to be non-null.
        /// </summary>
        public void DeleteTerm(TermModel term)
        {
            foreach (CourseModel course in term.Courses)
            {
                // Must run before Books.Clear, because it walks course.Books to find the masters
                // to update.
                RemoveCourseFromBookGroup(course);
                course.Books.Clear();
                Courses.Remove(course);
                _contentManagerStoreInstance.DeleteActivityDAO(course.UniqueId);
                _contentManagerStoreInstance.DeleteActivityContentDAOByActivityId(course.UniqueId);
            }
            term.Courses.Clear();
            int deletedTermId = term.UniqueId;
            Terms.Remove(term);
            _contentManagerStoreInstance.DeleteTermDAO(term.UniqueId);
            _contentManagerStoreInstance.DeleteTermActivityDAOByTermId(term.UniqueId);
            if (RecentTerm.UniqueId == deletedTermId)
            {
                DoTermChange(Terms[0].UniqueId);
            }
        }

        /// <summary>
        /// Same order as in DeleteTerm: detach books from Group lists while course.Books still
        /// lists them, then clear. The store rows are deleted in the order book links, term link,
        /// then the activity row.
        /// </summary>
        public void DeleteCourse(TermModel term, CourseModel course)
        {
            RemoveCourseFromBookGroup(course);
            course.Books.Clear();
            term.Courses.Remove(course);
            _contentManagerStoreInstance.DeleteActivityContentDAOByActivityId(course.UniqueId);
            _contentManagerStoreInstance.DeleteTermActivityDAOByActivityId(course.UniqueId);
            _contentManagerStoreInstance.DeleteActivityDAO(course.UniqueId);
        }

        /// <summary>
        /// Finds each master in Books by ProductId and removes the course from its Group;
        /// IsInCourse goes false once no course is left. Books whose master is no longer in Books
        /// are skipped.
        /// </summary>
        private void RemoveCourseFromBookGroup(CourseModel course)
        {
            foreach (BookModel bookInCourse in course.Books)
            {
                BookModel book = Books.FirstOrDefault(p => p.ProductId == bookInCourse.ProductId);
                if (book != null)
                {
                    book.Group.Remove(course);
                    if (book.Group.Count == 0)
                    {
                        book.IsInCourse = false;
                    }
                }
            }

        }
        /// <summary>
        /// Each lookup uses First, so an unknown term, course or book id throws
        /// InvalidOperationException. The book is always removed from the source course, including
        /// its link row. It is added, as the same object, to the destination only when no copy with
        /// that UniqueId is already there. In that case its timestamp is refreshed and the
        /// destination is resorted.
        /// </summary>
        public void PerformDragAndDrop(int termId, int srcCourseId, int destCourseId, int bookId)
        {
            TermModel term = Terms.Where(t => t.UniqueId == termId).First();
            CourseModel srcCourse = term.Courses.Where(c1 => c1.UniqueId == srcCourseId).First();
            CourseModel destCourse = term.Courses.Where(c2 => c2.UniqueId == destCourseId).First();
            BookModel bookInSrcCourse = srcCourse.Books.Where(b => b.UniqueId == bookId).First();

            DeleteBookFromCourse(srcCourse, bookInSrcCourse);

            //resurned null if count is zero
            BookModel bookInDestCourse = destCourse.Books.Where(b => b.UniqueId == bookId).FirstOrDefault();

            if (bookInDestCourse == null)
            {
                AddBookToCourse(destCourse, bookInSrcCourse);
                if (!bookInSrcCourse.Group.Contains(destCourse))
                {
                    bookInSrcCourse.Group.Add(destCourse);
                }
                UpdateLastOpenedTS(bookInSrcCourse, destCourse);
                destCourse.BooksChanged();
            }
        }

        /// <summary>
        /// Stamps the current Unix time on the given book and on its copy in the course, saves it
        /// by UniqueId and resorts the course. First throws if the course has no copy with that
        /// UniqueId.
        /// </summary>
        public void UpdateLastOpenedTS(BookModel book, CourseModel course)
        {
            long changetime = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            book.Last_opened_ts = changetime;
            BookModel storedBook = course.Books.Where(item => item.UniqueId == book.UniqueId).First();
            if (storedBook != null)
            {
                storedBook.Last_opened_ts = changetime;
            }
            _contentManagerStoreInstance.UpdateContentLastOpenedTSDAO(book.UniqueId, book.Last_opened_ts);
            SortBooksInCourse(course);
        }
        /// <summary>
        /// Same stamping as the single-course overload, but courses without a copy are skipped.
        /// Each listed course is resorted after the one store write.
        /// </summary>
        public void UpdateLastOpenedTS(BookModel book, List<CourseModel> courses)
        {
            long changetime = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            book.Last_opened_ts = changetime;
            foreach (var course in courses)
            {
                BookModel storedBook = course.Books.Where(item => item.UniqueId == book.UniqueId).FirstOrDefault();
                if (storedBook != null)
                {
                    storedBook.Last_opened_ts = changetime;
                }
            }
            _contentManagerStoreInstance.UpdateContentLastOpenedTSDAO(book.UniqueId, book.Last_opened_ts);
            foreach (var course in courses)
            {
                SortBooksInCourse(course);
            }
        }

        /// <summary>
        /// Bubble sort by Last_opened_ts, newest first; a strict &lt; keeps equal stamps in their
        /// current order. Each swap is a Remove then Insert at j, so observers see every move.
        /// Example: stamps 5, 9, 7 become 9, 5, 7, then 9, 7, 5 in the first pass.
        /// </summary>
        public void SortBooksInCourse(CourseModel course)
        {
            for (int i = course.Books.Count - 1; i >= 0; i--)
            {
                for (int j = 1; j <= i; j++)
                {
                    BookModel bookFirst = course.Books[j - 1];
                    BookModel bookSecond = course.Books[j];
                    if (bookFirst.Last_opened_ts < bookSecond.Last_opened_ts)
                    {
                        course.Books.Remove(bookFirst);
                        course.Books.Insert(j, bookFirst);
                    }
                }
            }
            course.BooksChanged();
        }

        /// <summary>
        /// Uses the pending drag to create a course named destcoursename from RecentTerm's
        /// placeholder, then copies or moves the book into it. Exceptions are logged and not
        /// rethrown, and the drag state is always cleared. The result is true whenever the course
        /// was created, even if copying the book then threw.
        /// </summary>
        public bool CopyBookFrom(string destcoursename)
        {
            CourseModel course = null;
            try
            {
                if (sourcetype == "MyStuff" && objDragBookFromMyStuffToCourse != null)
                {
                    course = AddCourseOnHubPageAtDefaultLocation(this.RecentTerm, destcoursename);
                    CopyBookFromMyStuff(objDragBookFromMyStuffToCourse.TermID, course.UniqueId, objDragBookFromMyStuffToCourse.bookID);
                }
                else if (sourcetype == "Course" && objDragBookFromCourseToCourse != null)
                {
                    course = AddCourseOnHubPageAtDefaultLocation(this.RecentTerm, destcoursename);
                    PerformDragAndDrop(objDragBookFromCourseToCourse.TermID, objDragBookFromCourseToCourse.srcCourseID, course.UniqueId, objDragBookFromCourseToCourse.bookID);
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(String.Format("Error while creating new course by dragging book:{0}", ex));
            }
            finally
            {
                sourcetype = null;
                objDragBookFromMyStuffToCourse = null;
                objDragBookFromCourseToCourse = null;
            }
            return course != null;
        }

        /// <summary>
        /// Looks up the term, course and master book by id with First, which throws when any is
        /// missing. A clone goes into the course, while the master is marked IsInCourse, gains the
        /// course in its Group and gets the timestamp. If the course already holds the book nothing
        /// changes.
        /// </summary>
        public void CopyBookFromMyStuff(int termId, int destCourseId, int bookId)
        {
            TermModel term = Terms.Where(t => t.UniqueId == termId).First();
            CourseModel destCourse = term.Courses.Where(c2 => c2.UniqueId == destCourseId).First();
            BookModel book = Books.Where(b => b.UniqueId == bookId).First();
            BookModel bookInDestCourse = destCourse.Books.Where(b => b.UniqueId == bookId).FirstOrDefault();

            if (bookInDestCourse == null)
            {
                AddBookToCourse(destCourse, book.Clone(book));
                book.IsInCourse = true;
                if (!book.Group.Contains(destCourse))
                {
                    book.Group.Add(destCourse);
                }
                UpdateLastOpenedTS(book, destCourse);
                destCourse.BooksChanged();
            }
        }
        /// <summary>
        /// Removes this exact instance from the course and the course from that instance's Group,
        /// then deletes the link row keyed by course and book UniqueId.
        /// </summary>
        public void DeleteBookFromCourse(CourseModel course, BookModel book)
        {
            course.Books.Remove(book);
            book.Group.Remove(course);
            _contentManagerStoreInstance.DeleteActivityContentDAO(course.UniqueId, book.UniqueId);
            course.BooksChanged();
        }

        /// <summary>
        /// Links the passed instance itself, adding the course to its Group only once, and writes
        /// the link row. BooksWithCourse is then rebuilt, so RecentTerm must be non-null.
        /// </summary>
        public void AddBookToCourse(CourseModel course, BookModel book)
        {
            book.IsInCourse = true;
            if (!book.Group.Contains(course))
            {
                book.Group.Add(course);
            }
            course.Books.Add(book);
            _contentManagerStoreInstance.CreateActivityContentDAO(course.UniqueId, book.UniqueId);
            course.BooksChanged();
            LoadBooksWithCourses();
        }

        /// <summary>
        /// Drops any pending drag without acting on it; clears the same three fields as the finally
        /// block of CopyBookFrom.
        /// </summary>
        public void ClearDragAndDrop()
        {
            sourcetype = null;
            objDragBookFromMyStuffToCourse = null;
            objDragBookFromCourseToCourse = null;
        }
        #endregion

    }
}
