using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Evvezo.DataAccess;
using DataViewModel.Model;
using Evvezo.DataAccess.BookReader;
using Misc;

namespace DataViewModel
{
	public class BookViewModel : ViewModelBase
	{
		const int PAGE_IMAGE_WIDTH = 176;
		const int PAGE_IMAGE_HEIGHT = 200;
		const int HIGH_RES_IMAGE_WIDTH = 352;
		const int HIGH_RES_IMAGE_HEIGHT = 400;

		static BookViewModel _instance;

		public static BookViewModel Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new BookViewModel();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Content id for the book
		/// </summary>
		int _contentId;

		ObservableCollection<ChapterModel> _chapters = new ObservableCollection<ChapterModel>();

		/// <summary>
		/// The chapters of the book
		/// </summary>
		public ObservableCollection<ChapterModel> Chapters
		{
			get { return _chapters; }
			set { _chapters = value; OnPropertyChanged("Chapters"); }
		}

		private string _lastChapterTitle;
		/// <summary>
		/// The title of the chapter that was being displayed before the user last closed
		/// the book reader.
		/// </summary>
		public string LastChapterTitle
		{
			get { return _lastChapterTitle; }
			set { _lastChapterTitle = value; OnPropertyChanged("LastChapterTitle"); }
		}

		BookModel _book;
		private int _lastPageNumber;

		/// <summary>
		/// The page that was open before the user chose exit the book reader
		/// </summary>
		public int LastPageNumber
		{
			get { return _lastPageNumber; }
			set { _lastPageNumber = value; OnPropertyChanged("LastPageNumber"); }
		}

		/// <summary>
		/// The current book with it's chapters loaded
		/// </summary>
		public BookModel Book
		{
			get { return _book; }
			set 
			{ 
				// Runs only when the new book differs, and always empties Chapters so pages from
				// the old book are not shown. When the value is null, _contentId keeps the
				// previous book's id.
				if (_book == null || !_book.Equals(value))
				{
					_book = value;
					_chapters.Clear();

					if (_book != null)
					{
						_contentId = BookReaderStore.Instance.SelectContentIdByProductId(_book.ProductId);
					}

					OnPropertyChanged("Book"); 
				}
			}
		}

		public BookViewModel()
		{
			// Starts with a placeholder book whose product id is -1, so _book.ProductId can be
			// read before a real book is set.
			_book = new BookModel(-1);
		}

		/// <summary>
		/// Save the "bookmark" of the page where the user left off in the book.
		/// </summary>
		public async Task SetLastOpenedPage(PageModel page)
		{
			var bookInstance = await BookBroker.Instance.BookModelForProductId(_book.ProductId);
			bookInstance.SetLastOpenedPage(page.AbsolutePageNumber);
		}

		/// <summary>
		/// Get the "book mark" of the page where the user left off when they last opened the book.
		/// </summary>
		public int GetLastOpenedPage()
		{
			var last_page = BookReaderStore.Instance.GetBookAttribute("CurrentLeftPageNo", _contentId);
			// A missing or empty attribute means page 0. Text that is not numeric makes
			// Convert.ToInt32 throw.
			if (!string.IsNullOrEmpty(last_page))
				return Convert.ToInt32(last_page);
			else
				return 0;
		}

		/// <summary>
		/// Load all chapters
		/// </summary>
		public async Task LoadChapters()
		{
			string thumbnailsFolder = await WindowsStorageWrapperFactory.GetWrapper().GetThumbnailsFolderNameAsync(_book.ProductId);

			// The bookmark is read before the chapters are built so that SetCurrentChapterWithPage
			// can match it against each chapter.
			LastPageNumber = GetLastOpenedPage();
			LastChapterTitle = null;
			_chapters.Clear();

			int totalPages = 0;

			List<EnhancedContentSectionDAOView> sections = CustomDataStore.Instance.LoadContentSectionDAOsForContentId(_contentId).ToList();
			foreach (var section in sections)
			{
				var chapter = new ChapterModel
				{
					Id = section.Id, 
					Title = section.LongLabel,
					ShortTitle = section.ShortLabel,
					SectionTypeNumber = section.SectionTypeNumber, 
					ContentId = _contentId
				};

				var pages = BookReaderStore.Instance.LoadContentPageDAOsForSectionId(chapter.Id);
				chapter.Pages = new ObservableCollection<PageModel>();
				foreach (ContentPageDAO page in pages)
				{
					totalPages++;
					// A chapter's opening page gets a thumbnail at twice the normal size. For
					// example, page 12 opening a chapter gives page12_352x400.png, while page 13
					// gives page13_176x200.png.
					var isFirstPageInChapter = page.Absolute_page_number == section.FirstAbsPageForSection;
					var thumbnailWidth = isFirstPageInChapter ? HIGH_RES_IMAGE_WIDTH : PAGE_IMAGE_WIDTH;
					var thumbnailHeight = isFirstPageInChapter ? HIGH_RES_IMAGE_HEIGHT : PAGE_IMAGE_HEIGHT;

					// ThumbnailFileName is the bare name; ThumbnailFullFileName puts the
					// thumbnails folder and a backslash in front of it.
					var vm = new PageModel
					{
						AbsolutePageNumber = page.Absolute_page_number,
						ContentSectionId = page.Content_section_id,
						Id = page.Id,
						PageLabel = page.Page_label,
						BookProductId = _book.ProductId,
						IsFirstPageInChapter = isFirstPageInChapter,
						ThumbnailFullFileName = thumbnailsFolder + "\\" + string.Format("page{0}_{1}x{2}.png", page.Absolute_page_number, thumbnailWidth, thumbnailHeight),
						ThumbnailFileName = string.Format("page{0}_{1}x{2}.png", page.Absolute_page_number, thumbnailWidth, thumbnailHeight)
					};
					chapter.Pages.Add(vm);
				}

				Chapters.Add(chapter);

				//Find the current chapter
				SetCurrentChapterWithPage(LastPageNumber);
			}
		}

		public void SetCurrentChapterWithPage(int pageNumber)
		{
			LastPageNumber = pageNumber;
			foreach (var chapter in Chapters)
			{
				// The page range is inclusive at both ends. If several chapters match, the last
				// one wins. If none matches, LastChapterTitle keeps its earlier value.
				if (chapter.FirstPage.AbsolutePageNumber <= LastPageNumber && chapter.LastPage.AbsolutePageNumber >= LastPageNumber)
				{
					LastChapterTitle = chapter.Title;
				}
			}
		}

		public void CleanUp()
		{
			foreach (var chapter in Chapters)
			{
				foreach (var page in chapter.Pages)
				{
					page.CleanUp();
				}
			}
		}

	}
}
