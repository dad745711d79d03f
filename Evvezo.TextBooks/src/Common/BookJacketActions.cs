using Evvezo.Analytics;
using Evvezo.Content.ViewModel;
using Evvezo.ContentDelivery.ToDo;
using Evvezo.DataAccess;
using DataViewModel;
using Misc;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Evvezo.TextBooks.Common
{
    public abstract class BookJacketActions
    {
        private readonly ICommonApplication _currentApplication;

        public BookJacketActions(ICommonApplication currentApplication)
        {
            _currentApplication = currentApplication;
        }

        public async Task GoToBook(BookModel book)
        {
            // Clears the forced-update flag before downloading, so a later GoToBook acts on the
            // status instead of showing the dialog again. Exceptions are logged inside the
            // delegate because nothing awaits it.
            Action onTapAction = async delegate
            {
                try
                {
                    DeviceUtils.SetBookExtendedState(book.ProductId, NotificationType.DownloadBookForceUpdate.ToString(), false);
                    await DownloadBook(book);
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError(ex);
                }
            };

            try
            {
                // The delegate above reads the book only when it runs, so building it before this
                // check does not touch a null book.
                if (book == null)
                {
                    return;
                }

                // if there is an update in the queue, pop up a dialog box telling the user the book license could not be verified
                if (DeviceUtils.IsBookExtendedStateSet(book.ProductId, NotificationType.DownloadBookForceUpdate.ToString()))
                {
                    // onTapAction goes to the confirmation together with the OK label.
                    await (Application.Current as ApplicationShell).MainWindow.DisplayConfirmation(AppResources.AppResourceManager.Instance.LicenseFailTitle, AppResources.AppResourceManager.Instance.LicenseFailMessage,
                                                                                                    AppResources.Localized.Strings.ConfirmationPopup_OK, onTapAction);
                }
                else if (book.Status.Equals(BookState.Complete.GetStringValue()))
                {
                    await OpenBook(book);
                }
                else if (book.Status.Equals(BookState.Failed.GetStringValue()))
                {
                    // A failed download is started again from the tile.
                    await DownloadBook(book);
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }
        }

        public async Task DownloadBook(BookModel book)
        {
            // When offline, a toast is shown and the book's status stays as it was.
            if (!_currentApplication.InternetConnectionAvailable)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(AppResources.AppResourceManager.Instance.ErrorTitle_InternetRequired,
                                                              AppResources.AppResourceManager.Instance.ErrorMessage_InternetRequired);
                return;
            }

            var result = (_currentApplication.ToDoManager != null) && await _currentApplication.ToDoManager.TapToDownloadBook(book);
            if (result)
            {
                // The new status goes to the model, then to both stores under the "status" key,
                // and finally the app view model is refreshed.
                book.Status = BookState.Downloading.GetStringValue();
                ContentManagerStore.Instance.UpdateContentDAOByProductID(book.ProductId, "status", BookState.Downloading.GetStringValue());
                BookReaderStore.Instance.UpdateContentDAOByProductID(book.ProductId, "status", BookState.Downloading.GetStringValue());

                AppDataViewModel.Instance.UpdateBook(book, 0);
            }

        }

        public async Task PauseDownload(BookModel book)
        {
            // The status changes only if the manager reports a successful pause.
            var result = await _currentApplication.ToDoManager.PauseBookDownload(book);
            if (result)
            {
                book.Status = BookState.Paused.GetStringValue();
                ContentManagerStore.Instance.UpdateContentDAOByProductID(book.ProductId, "status", BookState.Paused.GetStringValue());
                BookReaderStore.Instance.UpdateContentDAOByProductID(book.ProductId, "status", BookState.Paused.GetStringValue());

                AppDataViewModel.Instance.UpdateBook(book, 0);
            }
        }

        public async Task ResumeDownload(BookModel book)
        {
            if (!_currentApplication.InternetConnectionAvailable)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(AppResources.AppResourceManager.Instance.ErrorTitle_InternetRequired,
                                                              AppResources.AppResourceManager.Instance.ErrorMessage_InternetRequired);
                return;
            }

            await _currentApplication.ToDoManager.ResumeBookDownload(book);
            // The status becomes Queued once the resume call completes. The app view model is not
            // refreshed here, unlike in DownloadBook and PauseDownload.
            book.Status = BookState.Queued.GetStringValue();
            ContentManagerStore.Instance.UpdateContentDAOByProductID(book.ProductId, "status", BookState.Queued.GetStringValue());
            BookReaderStore.Instance.UpdateContentDAOByProductID(book.ProductId, "status", BookState.Queued.GetStringValue());
        }

        public async virtual Task OpenBook(BookModel book)
        {
            // The shared Book is set first, so the gallery or reader reads this book.
            BookViewModel.Instance.Book = book;
            // A Last_opened_ts of 0 or below marks a book never opened. Updating the timestamp
            // next means the following OpenBook goes to the reader.
            if (_currentApplication.FeaturesContainer.IsGalleryViewFeatureEnabled
                && book.Last_opened_ts <= 0)
            {
                AppDataViewModel.Instance.UpdateLastOpenedTS(book, book.Group);
                NavigateToBookGallery(book);
                await AnalyticsLogger.PushGallerySession();
                // Chapters are loaded only when none are loaded yet, so an existing list is
                // reused.
                if (BookViewModel.Instance.Chapters.Count == 0)
                {
                    BookViewModel.Instance.LoadChapters();
                }
            }
            else
            {
                GoToBookReader(book);
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, so its exceptions are logged here.
        /// The analytics push happens before navigation, with true, whereas OpenBook pushes
        /// afterwards.
        /// </summary>
        public virtual async void GoToBookGallery(BookModel book)
        {
            try
            {
                // Only fully downloaded books reach the gallery. A null or unfinished book is
                // ignored without a message.
                if (book != null && book.Status == BookState.Complete.GetStringValue())
                {
                    await AnalyticsLogger.PushGallerySession(true);
                    BookViewModel.Instance.Book = book;
                    AppDataViewModel.Instance.UpdateLastOpenedTS(book, book.Group);
                    NavigateToBookGallery(book);
                    if (BookViewModel.Instance.Chapters.Count == 0)
                    {
                        BookViewModel.Instance.LoadChapters();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }
        }

        public virtual void GoToBookReader(BookModel book)
        {
            try
            {
                // The same Complete check as the gallery path, so OpenBook's else branch still
                // skips books that are not finished.
                if (book != null && book.Status == BookState.Complete.GetStringValue())
                {
                    BookViewModel.Instance.Book = book;
                    AppDataViewModel.Instance.UpdateLastOpenedTS(book, book.Group);
                    OpenBookInReader(book);
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Called after the shared Book and last-opened timestamp are set, so implementations can
        /// read them.
        /// </summary>
        protected abstract void NavigateToBookGallery(BookModel book);

        protected abstract void OpenBookInReader(BookModel book);
    }
}
