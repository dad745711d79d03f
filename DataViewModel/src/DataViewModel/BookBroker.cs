/*
 * Holds at most one open BookInstance for the whole process and hands it out by product id. A
 * single broker, created in the static constructor, owns the current book. BookModelForProductId
 * reuses that book when the id matches; otherwise it disposes it through Clean and creates and
 * initializes a replacement. CurrentOpenBookId reads the same field.
 */
using DataViewModel.Model;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DataViewModel
{
    public sealed class BookBroker
    {

        private static readonly BookBroker _instance;
        BookInstance _bInstance;

        static BookBroker()
        {
            _instance = new BookBroker();
        }

        private BookBroker() { }

        public static BookBroker Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// IMPORTANT: Use only from the bookshelf page to clean-up the open book when we navigate away.  You should NEVER call this
        /// Anywhere else
        /// </summary>
        public void Clean()
        {
            if (_bInstance != null)
            {
                _bInstance.Dispose();
                _bInstance = null;
            }
        }

        public async Task<BookInstance> BookModelForProductId( string aProdId )
        {
            BookInstance retInstance;

            if (_bInstance != null)
            {
                // A repeat request for the open id returns the same object without initializing it
                // again.
                if (_bInstance.ProductId.Equals(aProdId))
                {
                    retInstance = _bInstance;
                }
                else
                {

                    // The old instance is disposed and the field is nulled before the replacement
                    // is built, so two books are never held at once.
                    Clean();

                    _bInstance = new BookInstance(aProdId);
                    // The field is assigned before Initialize finishes, so CurrentOpenBookId
                    // already reports the new id while this await is pending.
                    await _bInstance.Initialize();
                    retInstance = _bInstance;

                }
            }
            else
            {

                _bInstance = new BookInstance(aProdId);
                await _bInstance.Initialize();
                retInstance = _bInstance;

            }

            return retInstance;
        }

        public string CurrentOpenBookId
        {
            get
            {
                // An empty string, not null, means no book is open.
                string bookId = string.Empty;
                if (_bInstance != null)
                {
                    bookId = _bInstance.ProductId;
                }

                return bookId;
            }
        }

    }
}
