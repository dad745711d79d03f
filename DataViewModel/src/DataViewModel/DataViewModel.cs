/*
 * Backs course tiles on a grid. CourseModel keeps a course's size, layout slot, colour, edit and
 * delete visibility and its books, and turns size and book count into tile and cover dimensions.
 * The Size setter raises notifications for its derived dimensions itself, but after Books changes
 * a caller must call BooksChanged to refresh the book-derived properties. Setting AllowEdit or
 * AllowDelete pushes the visibility down to each current book that permits it. CoursesViewModel is
 * a lazily created shared instance whose LoadCourses rebuilds its course list from the content
 * store's activity records, and the two enum holders give fixed numbers to highlight and journal
 * annotation kinds.
 */
using System;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Runtime.Serialization.Json;
using System.Windows;
using Evvezo.DataAccess;
using Evvezo.DataAccess.ContentManager;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.IO.IsolatedStorage;

namespace DataViewModel
{
    /// <summary>
    /// Carries a course together with one of its books for bindings that need both; the
    /// BookNWithCourse properties build a fresh one on each read.
    /// </summary>
    public class CourseAndBook
    {
        public CourseModel Course { get; set; }
        public BookModel Book { get; set; }
    }

    public class CourseModel : ModelCommon
    {
        private int _layoutPosition;
        private Visibility _allowDelete = Visibility.Collapsed;
        private Visibility _allowEdit = Visibility.Collapsed;
        /// <summary>
        /// Compared against the shared colour list by plain string equality in SwitchColor, so a
        /// value that differs only in case counts as not found.
        /// </summary>
        private string _color;
        private int _size;
        public int _noofTimesAccessed;

        private ObservableCollection<BookModel> _books = new ObservableCollection<BookModel>();

        private TermModel _group;


        /// <summary>
        /// Only the id is set here; size stays 0, so Width and Height give 47, BookHeight 150 and
        /// BookWidth 230 until Size is assigned.
        /// </summary>
        public CourseModel(int uniqueId) : base(uniqueId)
        {

        }
        public CourseModel(int uniqueId, string title) : base(uniqueId, title)
        {
            
        }
        /// <summary>
        /// Layout position and size go straight into the fields, so no change notification is
        /// raised while the object is being built.
        /// </summary>
        public CourseModel(int uniqueId, string title, string imagePath, bool canEdit, bool canDelete, int layoutPosition, int size) :
            base(uniqueId, title, imagePath, canEdit, canDelete)
        {
            _layoutPosition = layoutPosition;
            _size = size;
        }


        /// <summary>
        /// Also stores the term group on its field; as in the shorter overload, the base receives
        /// only title, image path and the edit and delete flags.
        /// </summary>
        public CourseModel(int uniqueId, string title, string subtitle, string imagePath, string description, bool canEdit, bool canDelete, TermModel group,
            int layoutPosition, int size) 
            : base(uniqueId, title, imagePath, canEdit, canDelete)
        {
            _group = group;
            _layoutPosition = layoutPosition;
            _size = size;
        }
        public Visibility AllowDelete
        {
            get
            {
                return _allowDelete;
            }
            set
            {
                SetProperty<Visibility>(ref _allowDelete, value);
                // Books added to the collection after this runs keep their own visibility until
                // AllowDelete is set again.
                UpdateDeleteBookStatus(value == Visibility.Visible);
            }
        }


        public int LayoutPosition
        {
            get { return _layoutPosition; }
            set
            {
                SetProperty<int>(ref _layoutPosition, value);
            }
        }
        public string Color
        {
            get
            {
                return _color;
            }
            set
            {
                SetProperty<string>(ref _color, value);
            }
        }
        public void SwitchColor()
        {
            // Cycles to the next colour in the shared list. The last colour, or one not in the
            // list, including null, wraps round to the first. An empty list throws.
            string[] colors = AppDataViewModel.Instance.colors;
            bool colorFound = false;
            for (int i = 0; i < colors.Length; i++)
            {
                // Example with three colours: the second moves to the third, while the third fails
                // the bounds check and falls through to the reset below.
                if (_color == colors[i] && (i + 1) < colors.Length)
                {
                    Color = colors[i + 1];
                    colorFound = true;
                    break;
                }
            }
            if (colorFound == false) Color = colors[0];
        }
        public int Size
        {
            get
            {
                return _size;
            }
            set
            {
                // Width, Height, BookHeight and BookWidth are derived from Size, so bindings on
                // them must be told it changed.
                SetProperty<int>(ref _size, value);
                OnPropertyChanged("Width");
                OnPropertyChanged("Height");
                OnPropertyChanged("BookHeight");
                OnPropertyChanged("BookWidth");
            }
        }
        /// <summary>
        /// Tile width in grid units: size 2 or any unlisted size gives 47, sizes 3 to 6 give 23.
        /// </summary>
        public int Width
        {
            get
            {
                int w = 47;
                switch (Size)
                {
                    case 2: w = 47;
                        break;
                    case 3: w = 23;
                        break;
                    case 4: w = 23;
                        break;
                    case 5: w = 23;
                        break;
                    case 6: w = 23;
                        break;
                }
                return w;
            }
        }
        /// <summary>
        /// Tile height in grid units: 31 for sizes 2 and 6, 15 for sizes 3 to 5, and 47 for any
        /// other size.
        /// </summary>
        public int Height
        {
            get
            {
                int w = 47;
                switch (Size)
                {
                    case 2: w = 31;
                        break;
                    case 3: w = 15;
                        break;
                    case 4: w = 15;
                        break;
                    case 5: w = 15;
                        break;
                    case 6: w = 31;
                        break;
                }
                return w;
            }
        }
        /// <summary>
        /// Unlike writing the public field behind it, assigning through this property raises a
        /// change notification.
        /// </summary>
        public int NoofTimesAccessed
        {
            get { return _noofTimesAccessed; }
            set { SetProperty<int>(ref _noofTimesAccessed, value); }
        }
        public Visibility AllowEdit
        {
            get
            {
                return _allowEdit;
            }
            set
            {
                SetProperty<Visibility>(ref _allowEdit, value);
                // Same rule as AllowDelete: only books whose CanEdit is true follow, and only the
                // books present at this moment.
                UpdateEditCourseStatus(value == Visibility.Visible);
            }
        }
        private void UpdateDeleteBookStatus(bool canDelete)
        {
            foreach (BookModel book in Books)
            {
                if (book.CanDelete)
                {
                    // Only books that allow deletion themselves follow the course setting; the
                    // others keep their current visibility.
                    book.AllowDelete = (canDelete) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
        private void UpdateEditCourseStatus(bool canEdit)
        {
            foreach (BookModel book in Books)
            {
                if (book.CanEdit)
                {
                    book.AllowEdit = (canEdit) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// The Book1–4, size and empty properties all read Books, so call this after changing the
        /// collection, or the tiles stay stale.
        /// </summary>
        public void BooksChanged()
        {
            OnPropertyChanged("Book1");
            OnPropertyChanged("Book2");
            OnPropertyChanged("Book3");
            OnPropertyChanged("Book4");
            OnPropertyChanged("Book1WithCourse");
            OnPropertyChanged("Book2WithCourse");
            OnPropertyChanged("Book3WithCourse");
            OnPropertyChanged("Book4WithCourse");
            OnPropertyChanged("BookHeight");
            OnPropertyChanged("BookWidth");
            OnPropertyChanged("CourseIsEmpty");
        }
        /// <summary>
        /// Always the same collection instance with no setter, so callers add and remove in place
        /// and then call BooksChanged.
        /// </summary>
        public ObservableCollection<BookModel> Books
        {
            get
            {
                return _books;
            }
        }
        /// <summary>
        /// Book cover height: sizes 1 and 2 use 390 for up to two books and 190 for three or more;
        /// every other size uses 150.
        /// </summary>
        public int BookHeight
        {
            get
            {
                int h = 150;
                switch (Size)
                {
                    case 4: h = 150;
                        break;
                    case 3: h = 150;
                        break;
                    case 2: h = 390;
                        if (Books.Count > 2) h = 190;
                        break;
                    case 1: h = 390;
                        if (Books.Count > 2) h = 190;
                        break;
                }
                return h;
            }
        }
        /// <summary>
        /// Book cover width: size 3 uses 350 for a single book and 170 for more; sizes 1, 2 and 4
        /// use 170; any other size uses 230.
        /// </summary>
        public int BookWidth
        {
            get
            {
                int w = 230;
                switch (Size)
                {
                    case 4: w = 170;
                        break;
                    case 3: w = 350;
                        if (Books.Count > 1) w = 170;
                        break;
                    case 2: w = 170;
                        break;
                    case 1: w = 170;
                        break;
                }
                return w;
            }
        }

        public TermModel Group
        {
            get { return _group; }
            // Raises a change notification through SetProperty like the other setters.
            set { SetProperty<TermModel>(ref _group, value); }
        }
        
        public bool CourseIsEmpty
        {
            get
            {
                // Placeholder courses with an id of zero or below are never reported as empty.
                return (Books.Count == 0 && UniqueId > 0);
            }
        }


        /// <summary>
        /// Pairs a slot's book with its course so a single binding gets both; Book is null when
        /// that slot is empty.
        /// </summary>
        public CourseAndBook Book1WithCourse
        {
            // A new pair is built on every read, so two reads never return the same object even
            // when the book is unchanged.
            get
            {
                BookModel book = Book1;
                CourseAndBook cb = new CourseAndBook() { Book = book, Course = this };
                return cb;
            }
        }
        public CourseAndBook Book2WithCourse
        {
            get
            {
                BookModel book = Book2;
                CourseAndBook cb = new CourseAndBook() { Book = book, Course = this };
                return cb;
            }
        }
        public CourseAndBook Book3WithCourse
        {
            get
            {
                BookModel book = Book3;
                CourseAndBook cb = new CourseAndBook() { Book = book, Course = this };
                return cb;
            }
        }
        public CourseAndBook Book4WithCourse
        {
            get
            {
                BookModel book = Book4;
                CourseAndBook cb = new CourseAndBook() { Book = book, Course = this };
                return cb;
            }
        }
        /// <summary>
        /// Slots 1–4 return null when the course has fewer books, so the tile shows at most four
        /// books.
        /// </summary>
        public BookModel Book1
        {
            get
            {
                BookModel book = null;
                if (Books.Count > 0)
                {
                    book = Books[0];
                    return book;
                }
                return null;

            }
        }
        public BookModel Book2
        {
            get {
                BookModel book = null;
                if (Books.Count > 1)
                {
                    book = Books[1];
                    return book;
                }
                return null;
           }
        }
        public BookModel Book3
        {
            get
            {
                BookModel book = null;
                if (Books.Count > 2)
                {
                    book = Books[2];
                    return book;
                }
                return null;
            }
        }
        public BookModel Book4
        {
            get
            {
                BookModel book = null;
                if (Books.Count > 3)
                {
                    book = Books[3];
                    return book;
                }
                return null;
            }
        }
    }



    /// <summary>
    /// Reached through Instance as a shared object, though the public constructor still lets
    /// separate instances be created.
    /// </summary>
    class CoursesViewModel : ViewModelBase
    {
        static CoursesViewModel _instance;
        private TermModel _term;
        private ObservableCollection<CourseModel> _courses;

        public static CoursesViewModel Instance
        {
            get
            {
                // Created lazily without locking, so it should be first reached from one thread
                // only.
                if (_instance == null) _instance = new CoursesViewModel();
                return _instance;
            }
        }
        public CoursesViewModel()
        {
            // Starts with a placeholder term of id -1 so the Term setter has a non-null current
            // value to call Equals on.
            _term = new TermModel(-1);
            _courses = new ObservableCollection<CourseModel>();
        }
        public TermModel Term
        {
            get { return _term; }
            set {
                // Throws if the current term is null, because Equals is called on it.
                if (_term.Equals(value) == false) {
                    _term = value;
                    OnPropertyChanged("Term");
                }
            }
        }
        public ObservableCollection<CourseModel> Courses
        {
            get { return _courses; }
            set
            {
                // Replaces the whole collection; bindings on Courses follow through the
                // notification, while handlers attached to the old collection stay on it.
                _courses = value;
                OnPropertyChanged("Courses");
            }
        }
        /// <summary>
        /// Rebuilds Courses from the stored activity records on each call; books are not loaded
        /// here and each course's Group stays null.
        /// </summary>
        public void LoadCourses()
        {

            // Clearing in place keeps the same collection instance, so existing bindings see a
            // reset followed by one add per course.
            Courses.Clear();

            // Each returned record becomes one course, added in the order the store returns them.
            ObservableCollection<ActivityDAO> courseDAOs = ContentManagerStore.Instance.LoadActivityDAOs();
            foreach (ActivityDAO course in courseDAOs)
            {
                // A single flag from storage controls both edit and delete rights.
                bool editable = course.Is_deletable == 1;
                // The image path is passed as an empty string; layout position and size come
                // straight from the record, so the stored size drives the tile dimensions above.
                CourseModel c = new CourseModel(course.Id, course.Activity_name, "", editable, editable, course.Layout_position, course.Size);
                // Only CanDelete and CanEdit are set, so AllowDelete and AllowEdit keep their
                // Collapsed default until a caller switches them.
                c.CanDelete = editable;
                c.CanEdit = editable;
                // The stored colour is copied as is; if it is not in the shared list, the next
                // SwitchColor moves to the first entry.
                c.Color = course.Color;
                Courses.Add(c);
            }

            
            
        }

    }


    public class HighlightTypeEnum
    {
        /// <summary>
        /// Numbering starts at 1, so the enum's default value 0 matches no named member.
        /// </summary>
        public enum HighlightType
        {
            HIGHLIGHT_GENERAL = 1,
            HIGHLIGHT_VOCAB = 2,
            HIGHLIGHT_TEST = 3,
            HIGHLIGHT_STUDY = 4
        }
    }
    public class JournalAnnotationEnum
    {
        /// <summary>
        /// Explicit numbers run from 1 to 11, so reordering members keeps their values, and the
        /// default 0 names no annotation type.
        /// </summary>
        public enum JournalAnnotationType
        {
            text = 1,
            image = 2,
            video = 3,
            audio = 4,
            pennote = 5,
            important = 6,
            threeD = 7,
            highlight = 8,
            sticky = 9,
            bookmark = 10,
            highlightWithSticky = 11
        }

    }
}
