/*
 * A bindable bookshelf entry that adds book path, product id, status, kind, download progress and
 * timestamps to ModelCommon. The full constructors flag a book as OOBE when its product id starts
 * with a fixed prefix. For those books they rewrite Title through a localized format and keep the
 * raw title in OriginalTitle. A BookModelInstance wrapper, exposed as Myself, points back at the
 * book. Status and ProductId changes also raise a change for Myself. Clone builds a separate
 * object that shares the source's Group list.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;

namespace DataViewModel
{
	public class BookModel : ModelCommon
	{
        private bool _isincourse = false;
        private string _bookPath = string.Empty;
        private Misc.BookKind _kind = Misc.BookKind.CoursePackage;
        private string _status = string.Empty;
        /// <summary>
        /// Download progress starts at 10 rather than 0 until it is set.
        /// </summary>
        private double _downloadPercent = 10;
        private Visibility _allowDelete = Visibility.Collapsed;
        private Visibility _allowEdit = Visibility.Collapsed;
        private string _productId;
        public string OriginalTitle { get; private set; }
        private List<CourseModel> _group = new List<CourseModel>();
        //this element should be self referencing so that the final inheritance from viewmodelbase works
        private BookModelInstance _myself = new BookModelInstance();
        private long _modified_ts;
        private long _last_opened_ts;
        private bool _is_OOBE;
        /// <summary>
        /// Product ids starting with this prefix mark a book as OOBE (see IsProdIdAnOOBE).
        /// </summary>
        private static string OOBE_Prefix_879 = "txt879";

        /// <summary>
        /// Used by Clone; this constructor leaves the OOBE flag false, Kind at CoursePackage and
        /// OriginalTitle null.
        /// </summary>
        public BookModel( int uniqueId ) : base(uniqueId) 
        {
            _myself.Instance = this;
        }

        public BookModel(int uniqueId, string title, string imagePath, string bookPath, string ProductID, string status, bool canEdit, bool canDelete, Misc.BookKind kind) : base(uniqueId, title, imagePath, canEdit, canDelete)
        {
            _bookPath = bookPath;
            _productId = ProductID;
            _status = status;
            _myself.Instance = this;
            // IsProdIdAnOOBE calls StartsWith on the id, so ProductID must be non-null here or
            // this throws NullReferenceException.
            _is_OOBE = IsProdIdAnOOBE(ProductID);
            _kind = kind;
            // Must run after _is_OOBE is set, because SetSampleTitle reads it to decide whether to
            // reformat Title.
            SetSampleTitle();
        }

        void SetSampleTitle()
        {
            OriginalTitle = this.Title;
            //for 879, we want to modify the Title a little bit so it has info
            if (_is_OOBE)
            {
                // Title becomes the localized format applied to the raw title; OriginalTitle keeps
                // the raw one.
                this.Title = string.Format(
                    AppResources.Localized.Strings.Book_OobeBook_TitleFormat,
                    this.Title
                );
            }
        }

        //here for 879 starter book
        public BookModel(int uniqueId, string title, string imagePath, string bookPath, string ProductID, string status, bool canEdit, bool canDelete, List<CourseModel> group, Misc.BookKind kind) : base(uniqueId, title, imagePath, canEdit, canDelete)
        {
            // Unlike the other full constructor, this one leaves _bookPath empty and keeps the
            // passed group list by reference.
            _group = group;
            _productId = ProductID;
            _status = status;
            _myself.Instance = this;
            _is_OOBE = IsProdIdAnOOBE(ProductID);
            _kind = kind;
            SetSampleTitle();
        }

        /// <summary>
        /// Copies from the argument, not from this instance. Public setters run first and raise
        /// change events, then backing fields are overwritten directly.
        /// </summary>
        public BookModel Clone(BookModel book)
        {
            BookModel newBook = new BookModel(book.UniqueId);

            newBook.UniqueId = book.UniqueId;
            // Copying the already formatted Title avoids applying the OOBE format a second time;
            // OriginalTitle is copied separately below.
            newBook.Title = book.Title;
            newBook.ImagePath = book.ImagePath;
            newBook.BookPath = book.BookPath;
            newBook.Status = book.Status;
            newBook.CanEdit = book.CanEdit;
            newBook.CanDelete = book.CanDelete;
            newBook.Group = book.Group;
            newBook.IsInCourse = book.IsInCourse;
            newBook.Kind = book.Kind;

            newBook._allowDelete = book.AllowDelete;
            newBook._allowEdit = book._allowEdit;
            newBook._basePath = book._basePath;
            newBook._bookPath = book._bookPath;
            newBook._downloadPercent = book._downloadPercent;
            // The group list is shared, not copied, so adding a course through either book changes
            // both.
            newBook._group = book._group;
            newBook._isincourse = book._isincourse;
            newBook._last_opened_ts = book._last_opened_ts;
            newBook._modified_ts = book._modified_ts;
            newBook._productId = book._productId;
            newBook._status = book._status;
            newBook._is_OOBE = book._is_OOBE;
            // Points the clone's Myself wrapper at the clone rather than at the source book.
            newBook._myself.Instance = newBook;
            newBook.OriginalTitle = book.OriginalTitle;

            return newBook;
        }

        public string BookPath
        {
            get { return _bookPath; }
            set { SetProperty(ref _bookPath, value); }
        }
        public Misc.BookKind Kind
        {
            get { return _kind; }
            set { SetProperty(ref _kind, value); }
        }
        public string Status
        {
            get { return _status; }
            set
            {
                SetProperty(ref _status, value);
                OnPropertyChanged("Myself");// notify that the whole book has changed
            }
        }
        public double DownloadPercent
        {
            get { return _downloadPercent; }
            set { SetProperty(ref _downloadPercent, value); }
        }
        public Visibility AllowDelete
        {
            get { return _allowDelete; }
            set { SetProperty(ref _allowDelete, value); }
        }
        public Visibility AllowEdit
        {
            get { return _allowEdit; }
            set { SetProperty(ref _allowEdit, value); }
        }
        public bool IsInCourse
        {
            get { return _isincourse; }
            set { SetProperty(ref _isincourse, value); }
        }
        public List<CourseModel> Group
        {
            get { return _group; }
            set { SetProperty(ref _group, value); }
        }
      
        public string ProductId
        {
            get { return _productId; }
            set 
            { 
                SetProperty(ref _productId, value); 
                OnPropertyChanged("Myself"); // notify that the whole book has changed
            }
        }

        public long Modified_ts
        {
            get { return _modified_ts; }
            set { SetProperty(ref _modified_ts, value); }
        }

        public long Last_opened_ts
        {
            get { return this._last_opened_ts; }
            set { SetProperty(ref _last_opened_ts, value); }
        }

        public bool IsOOBE
        {
            get { return _is_OOBE; }
            // Writes the field without SetProperty, so no change is raised and Title is not
            // reformatted.
            set { this._is_OOBE = value; }
        }

        private bool IsProdIdAnOOBE(string productId)
        {
            // StartsWith(string) compares culture-sensitively and is case-sensitive.
            if (productId.StartsWith(OOBE_Prefix_879))
            {
                return true;
            }
            return false;
        }
       
        public bool IsSyncable
        {
            // True only when the book is not OOBE, Kind is CoursePackage, and Status equals the
            // string value of BookState.OpenAvailable; any other Status string gives false.
            get { return (!IsOOBE 
                && this.Kind == Misc.BookKind.CoursePackage 
                && string.Equals(Status, Misc.EnumStringValue.GetStringValue(Misc.BookState.OpenAvailable))); } // OOBE Books are not syncable
        }

        public BookModelInstance Myself
        {
            get { return _myself; }
            set { SetProperty(ref _myself, value); }
        }
    }

    /// <summary>
    /// A reference wrapper around a BookModel; the parameterless constructor leaves Instance null
    /// until it is assigned.
    /// </summary>
    public class BookModelInstance
    {
        public BookModelInstance( BookModel bookModel )
        {
            Instance = bookModel;
        }

        public BookModelInstance()
        {

        }

        public BookModel Instance { get; set; }
    }
}
